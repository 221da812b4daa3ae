using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

public partial class ApiClient : IRequestClient
{
    public async Task<bool> TryUpdateState(string sceneName, long itemId, bool enabled)
    {
        JObject payload = new JObject()
        {
            [Module.q<string>(-570654965)] = sceneName,
            [Module.p<string>(1293843481)] = itemId,
            [Module.s<string>(-1476421933)] = enabled
        };
        await RequestAsync(Module.r<string>(-1826427192), payload).ConfigureAwait(false);
        // This always returns true once the request completes, so it is not a success signal.
        return true;
    }

    public async Task<bool> TryRemoveState(string sceneName, string sourceName, bool enabled)
    {
        SceneItem item = await FindSceneItemAsync(sceneName, sourceName).ConfigureAwait(false);
        // When no item matches, nothing is sent and false is returned.
        if (item == null)
        {
            return false;
        }

        JObject payload = new JObject()
        {
            [Module.o<string>(962755308)] = item.HasSourceNameValue ? item.SourceNameValue : sceneName,
            [Module.q<string>(710605071)] = item.ItemId,
            [Module.o<string>(-2042136872)] = enabled
        };
        await RequestAsync(Module.s<string>(-982971734), payload).ConfigureAwait(false);
        return true;
    }

    /// <summary>
    /// Mode 0 means visible, mode 2 means hidden when the item is enabled now and visible when it
    /// is not, and any other mode means hidden. Returns false only when no scene item is found.
    /// </summary>
    public async Task<bool> TryAddState(string sceneName, string sourceName, int mode)
    {
        SceneItem item = await FindSceneItemAsync(sceneName, sourceName).ConfigureAwait(false);
        if (item == null)
        {
            return false;
        }

        bool visible = mode == 0;
        JObject payload = new JObject()
        {
            [Module.r<string>(1456538391)] = item.HasSourceNameValue ? item.SourceNameValue : sceneName,
            [Module.q<string>(710605071)] = item.ItemId
        };
        // The visibility key is added after the enabled check so that the request is built with the
        // final value.
        if (mode == 2)
        {
            visible = !await IsItemEnabledAsync(sceneName, sourceName).ConfigureAwait(false);
        }

        payload[Module.p<string>(-757574967)] = visible;
        await RequestAsync(Module.r<string>(-1826427192), payload).ConfigureAwait(false);
        return true;
    }
}
