using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Serilog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Common;
using WebSocketSharp;

public partial class ApiClient : IRequestClient {
    /// <summary>
    /// Returns true only when the response's status field equals 100; any other status yields false
    /// rather than an exception.
    /// </summary>
    public async Task<bool> StartStreaming(string filePath, int code, string token, string fallback) {
        // Extension without its leading dot, e.g. "clip.mp4" gives "mp4"; a path with no extension
        // gives an empty string.
        string streamType = Path.GetExtension(filePath).Trim('.');
        var request = new JObject();
        request.Add("destination", filePath);
        request.Add("d", streamType ?? "");
        request.Add("op", code);
        // A non-empty key is sent instead of the fallback request type; the two fields are never
        // both sent.
        if (!string.IsNullOrEmpty(token)) {
            request.Add("stream-key", token);
        } else {
            request.Add("request-type", fallback);
        }
        var response = await RequestAsync("StartStreaming", request).ConfigureAwait(false);
        return response.RequestStatus.Value<int>("status") == 100;
    }

    public async Task<string> GetVersion() {
        var response = await RequestAsync("GetVersion", null).ConfigureAwait(false);
        return response.ResponseData.Value<string>("version");
    }

    public async Task<SceneItemList> GetOutputList(string name) {
        var request = new JObject();
        request.Add("name", name);
        var response = await RequestAsync("GetOutputList", request).ConfigureAwait(false);
        var list = response.ResponseData.ToObject<SceneItemList>();
        // A response with no items gives an empty list, never a null Items.
        if (list.Items == null) {
            return new SceneItemList { Items = new List<SceneItem>() };
        }
        // Each item is tagged with the requested scene name.
        foreach (var item in list.Items) {
            item.SourceNameValue = name;
        }
        return list;
    }

}
