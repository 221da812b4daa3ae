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
        if (this.pendingRequests.TryRemove(requestId, out TaskCompletionSource<JObject> value))
        {
            value.SetResult(payload);
        }
    }

    public async Task FetchRecordsAsync(string key)
    {
        // A null list means no connection was made; this method then does nothing and raises no
        // error.
        SceneItemList itemList = await this.ConnectAsync(key, failIfNoNetwork: false).ConfigureAwait(false);
        if (itemList == null)
        {
            return;
        }

        // Only items whose ItemId is null are processed, so the id passed on is always null.
        foreach (SceneItem item in from sceneItem in itemList.Items
                                   where sceneItem.ItemId == null
                                   select sceneItem
                                  )
        {
            await this.ProcessSceneItemAsync(key, item.ItemId, failIfNoNetwork: false).ConfigureAwait(false);
        }
    }

    public async Task FilterEntriesAsync(string key, string altKey = null)
    {
        SceneItemList itemList = await this.LoginAsync(key).ConfigureAwait(false);
        if (itemList == null)
        {
            return;
        }

        foreach (SceneItem item in from sceneItem in itemList.Items
                                   where sceneItem.ItemId == null
                                   select sceneItem
                                  )
        {
            // Per item, UsesPrimaryKey picks key; otherwise altKey, which is null when omitted.
            await this.ProcessSceneItemAsync(item.UsesPrimaryKey ? key : altKey, item.ItemId, failIfNoNetwork: false).ConfigureAwait(false);
        }
    }
}
