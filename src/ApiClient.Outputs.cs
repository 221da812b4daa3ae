/*
 * Builds JObject payloads for starting a stream, reading the version and listing outputs, sends
 * each through RequestAsync under a request name, and reads the reply's RequestStatus or
 * ResponseData.
 */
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
    public async Task<bool> StartStreaming(string filePath, int code, string token, string fallback) {
        // For "clip.mp4" the extension ".mp4" is trimmed to "mp4"; a path without an extension
        // gives an empty string.
        string streamType = Path.GetExtension(filePath).Trim('.');
        var StartStreaming = new JObject();
        StartStreaming.Add("destination", filePath);
        StartStreaming.Add("d", streamType ?? "");
        StartStreaming.Add("op", code);
        // Only one of stream-key or request-type is sent, and fallback is used only when token is
        // null or empty.
        if (!string.IsNullOrEmpty(token)) {
            StartStreaming.Add("stream-key", token);
        } else {
            StartStreaming.Add("request-type", fallback);
        }
        var r = await RequestAsync("StartStreaming", StartStreaming).ConfigureAwait(false);
        // The call counts as successful only when status equals 100.
        return r.RequestStatus.Value<int>("status") == 100;
    }

    public async Task<string> GetVersion() {
        var r = await RequestAsync("GetVersion", null).ConfigureAwait(false);
        return r.ResponseData.Value<string>("version");
    }

    public async Task<SceneItemList> GetOutputList(string name) {
        var GetOutputList = new JObject();
        GetOutputList.Add("name", name);
        var r = await RequestAsync("GetOutputList", GetOutputList).ConfigureAwait(false);
        var ret = r.ResponseData.ToObject<SceneItemList>();
        // A reply without items gives an empty list instead of null.
        if (ret.Items == null) {
            return new SceneItemList { Items = new List<SceneItem>() };
        }
        // Each returned item records the name it was requested under.
        foreach (var i in ret.Items) {
            i.SourceNameValue = name;
        }
        return ret;
    }

}
