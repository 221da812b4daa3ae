/*
 * Shows or hides a source in a scene by sending a "SetSceneItemRender" request with a render flag.
 * Mode 0 shows, mode 2 toggles the state read through FindAsync, and any other mode hides.
 * ChangeSceneItemVisibility builds its own payload and skips the request when a toggle target is
 * not found.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

public partial class ObsWebsocketClient : IRequestClient
{
    public async Task<bool> SetSourceVisibility(string sceneName, string name, bool visible)
    {
        var response = await FetchJsonAsync2("SetSceneItemRender", new JObject
        {
            { "scene-name", sceneName },
            { "source", name },
            { "render", visible }
        }).ConfigureAwait(false);
        return response.ResponseData.ContainsKey("")
               && string.Equals("", response.ResponseData.Value<string>(""), StringComparison.OrdinalIgnoreCase);
    }

    public async Task<bool> ChangeSourceVisibility(string sceneName, string name, int mode)
    {
        // Only 0 yields true, so mode 1 or 5 both hide.
        var visible = mode == 0;
        if (mode == 2)
        {
            // For a toggle, the requested state is the opposite of what FindAsync reads, so
            // the lookup must finish before the set request goes out.
            visible = !(await FindAsync(sceneName, name).ConfigureAwait(false)).Enabled;
        }

        return await SetSourceVisibility(sceneName, name, visible).ConfigureAwait(false);
    }

    public async Task<bool> ChangeSceneItemVisibility(string sceneName, string name, int mode)
    {
        var payload = new JObject
        {
            { "source", name }
        };

        // A null or empty scene name leaves the key out entirely.
        if (!string.IsNullOrEmpty(sceneName))
        {
            payload.Add("scene-name", sceneName);
        }

        if (mode == 2)
        {
            var item = await FindAsync(sceneName, name);
            // A missing item means nothing to toggle, so false is returned without sending a
            // request.
            if (item == null)
            {
                return false;
            }

            payload.Add("render", !item.Enabled);
        }
        else
        {
            // Same mapping as ChangeSourceVisibility: only 0 shows.
            payload.Add("render", mode == 0);
        }

        var response = await FetchJsonAsync2("SetSceneItemRender", payload).ConfigureAwait(false);
        return response.ResponseData.ContainsKey("")
               && string.Equals("", response.ResponseData.Value<string>(""), StringComparison.OrdinalIgnoreCase);
    }
}
