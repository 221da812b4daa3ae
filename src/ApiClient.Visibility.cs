using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

public partial class ApiClient : IRequestClient
{
    public async Task<bool> TryUpdateState(string Endpoint, long Offset, bool Force)
    {
        JObject payload = new JObject()
        {
            [Module.q<string>(-570654965)] = Endpoint,
            [Module.p<string>(1293843481)] = Offset,
            [Module.s<string>(-1476421933)] = Force
        };
        await RequestAsync(Module.r<string>(-1826427192), payload).ConfigureAwait(false);
        // This always returns true once the request completes, so it is not a success signal.
        return true;
    }

    public async Task<bool> TryRemoveState(string Label, string Tag, bool IsEnabled)
    {
        SceneItem item = await FindSceneItemAsync(Label, Tag).ConfigureAwait(false);
        // When no item matches, nothing is sent and false is returned.
        if (item == null)
        {
            return false;
        }

        JObject payload = new JObject()
        {
            [Module.o<string>(962755308)] = item.HasSourceNameValue ? item.SourceNameValue : Label,
            [Module.q<string>(710605071)] = item.ItemId,
            [Module.o<string>(-2042136872)] = IsEnabled
        };
        await RequestAsync(Module.s<string>(-982971734), payload).ConfigureAwait(false);
        return true;
    }

    /// <summary>
    /// Mode 0 means visible, Mode 2 means hidden when TrySaveAsync succeeds and visible when it
    /// fails, and any other Mode means hidden. Returns false only when no scene item is found.
    /// </summary>
    public async Task<bool> TryAddState(string Source, string Destination, int Mode)
    {
        SceneItem item = await FindSceneItemAsync(Source, Destination).ConfigureAwait(false);
        if (item == null)
        {
            return false;
        }

        bool visible = Mode == 0;
        JObject Payload = new JObject()
        {
            [Module.r<string>(1456538391)] = item.HasSourceNameValue ? item.SourceNameValue : Source,
            [Module.q<string>(710605071)] = item.ItemId
        };
        // The visibility key is added after the save check so that the request is built with the
        // final value.
        if (Mode == 2)
        {
            visible = !await TrySaveAsync(Source, Destination).ConfigureAwait(false);
        }

        Payload[Module.p<string>(-757574967)] = visible;
        await RequestAsync(Module.r<string>(-1826427192), Payload).ConfigureAwait(false);
        return true;
    }
}
