using Newtonsoft.Json.Linq;
using Serilog;
using Serilog.Core;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using WebSocketSharp;

public partial class ApiClient : IRequestClient
{
    private async Task CompleteRequestAsync(JObject payload)
    {
        string requestId = (string)payload["requestId"];
        // TryRemove both finds and detaches the waiting request, so a duplicate or unknown reply
        // id completes nothing and is dropped silently.
        if (this.pendingReplies.TryRemove(requestId, out TaskCompletionSource<JObject> value))
        {
            value.SetResult(payload);
        }
    }

    public async Task FetchRecordsAsync(string key)
    {
        // A null list means no connection was made; this method then does nothing and raises no
        // error.
        SceneItemList itemList = await this.GetSceneItemListAsync(key, false).ConfigureAwait(false);
        if (itemList == null)
        {
            return;
        }

        // Only enabled items are processed.
        foreach (SceneItem item in from sceneItem in itemList.Items
                                   where sceneItem.Enabled
                                   select sceneItem
                                  )
        {
            await this.TryUpdateState(key, item.ItemId, false).ConfigureAwait(false);
        }
    }

    public async Task FilterEntriesAsync(string key, string altKey = null)
    {
        SceneItemList itemList = await this.GetSceneItemListAsync(key, false).ConfigureAwait(false);
        if (itemList == null)
        {
            return;
        }

        foreach (SceneItem item in from sceneItem in itemList.Items
                                   where sceneItem.Enabled
                                   select sceneItem
                                  )
        {
            // Per item, a group picks key; otherwise altKey, which is null when omitted.
            await this.TryUpdateState(item.IsGroup ? key : altKey, item.ItemId, false).ConfigureAwait(false);
        }
    }
}
