/*
 * Mirrors a scene item vertically, reads a source's six boolean flags and caches session state,
 * all through the shared RequestAsync call. FlipVerticalAsync reads the item's current transform,
 * negates its vertical scale and shifts its vertical position by an offset that depends on
 * alignment. GetSessionStateAsync reuses cached sessionState unless a reload is asked for.
 */
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

public partial class ApiClient : IRequestClient
{
    public async Task FlipVerticalAsync(string sceneName, string itemName)
    {
        SceneItem item = await FindSceneItemAsync(sceneName, itemName).ConfigureAwait(false);

        var alignment = (Alignment)item.SceneItemTransform.Alignment.Value;
        double height = item.SceneItemTransform.Height.GetValueOrDefault();
        // A missing scale counts as 1, so the request then sends -1.
        double scaleY = item.SceneItemTransform.ScaleY.GetValueOrDefault(1d);
        double? positionY = item.SceneItemTransform.PositionY;

        var transform = new JObject();
        transform[""] = -scaleY;
        // A null PositionY makes this sum null, because double? arithmetic lifts null.
        transform[""] = positionY + GetVerticalOffset(alignment, height);

        var request = new JObject();
        // Targets the item's own source name when it has one, otherwise the scene name.
        request.Add("", item.HasSourceNameValue ? item.SourceNameValue : sceneName);
        request.Add("", item.ItemId);
        request.Add("", transform);

        await RequestAsync("", request).ConfigureAwait(false);
    }

    public async Task<ApiResponse2> GetFlagsAsync(string sourceName)
    {
        var request = new JObject();
        request.Add("", sourceName);

        ApiResponse response = await RequestAsync("", request).ConfigureAwait(false);

        var result = new ApiResponse2 { SourceName = sourceName };
        JToken values = response.ResponseData[""];
        // Reads flags 1 through 6 inclusive, keyed by their index.
        for (int index = 1; index <= 6; index++)
        {
            result.Flags.Add(index, values[string.Format("", index)].Value<bool>());
        }

        return result;
    }

    private async Task<SessionState> GetSessionStateAsync(bool reload)
    {
        if (!reload && sessionState != null)
        {
            return sessionState;
        }

        string message = await GetCurrentProgramSceneAsync().ConfigureAwait(false);
        SessionState state = await LoadSessionAsync(message).ConfigureAwait(false);
        // The cache changes only after both awaits succeed, so a failure leaves the previous state
        // in place.
        sessionState = state;
        return state;
    }
}
