/*
 * Sends a JSON request over the socket and waits for its reply, and switches the program scene
 * only when it differs from the current one. Each request gets a random id that keys a
 * TaskCompletionSource in pendingRequests; the request is then wrapped in an envelope with op 6
 * and the payload under "d". The method awaits that completion and converts the reply into an
 * ApiResponse.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Serilog;

public partial class ApiClient : IRequestClient
{
    private async Task<ApiResponse> SendRequestAsync(JObject request)
    {
        // When disconnected, an empty ApiResponse comes back and nothing is registered.
        if (!isConnected)
        {
            return new ApiResponse();
        }
        TaskCompletionSource<JObject> completion;
        string text;
        // A fresh id and completion are made until TryAdd succeeds, so each pending entry has a
        // distinct key.
        do
        {
            completion = new TaskCompletionSource<JObject>(TaskCreationOptions.RunContinuationsAsynchronously);
            text = Sha256Base64Hasher.GenerateRandomString(16);
        }
        while (!this.pendingRequests.TryAdd(text, completion));
        // The request carries the same id that keys its pendingRequests entry.
        request.Add(Module.q<string>(331719411), text);
        JObject jObject = new JObject();
        jObject.Add("op", 6);
        jObject.Add("d", request);
        JObject obj = jObject;
        try
        {
            string txt = obj.ToString(Formatting.None, Array.Empty<JsonConverter>());
            log.Verbose(string.Format(Module.q<string>(1443704085), this.host, this.port, txt));
            this.socket.Send(txt);
        }
        catch (InvalidOperationException)
        {
            // Only while still connected is the socket closed and an empty response returned;
            // otherwise execution goes on to await the completion.
            if (this.isConnected)
            {
                Log.Error("Tx not available! Reconnecting...");
                this.CloseSocket();
                return new ApiResponse();
            }
        }
        await completion.Task.ConfigureAwait(false);
        if (completion.Task.IsCanceled)
        {
            throw new ProtocolException(Module.r<string>(-101703374));
        }
        JObject result = completion.Task.Result;
        JToken jToken = result.SelectToken(Module.s<string>(-1946152562));
        // A missing or empty token sends its message field to logMessage, then throws.
        if (jToken == null || JsonTokenHelpers.IsNullOrEmpty(jToken))
        {
            this.logMessage?.Invoke(this, jToken?[Module.p<string>(609175999)]?.ToString());
            throw new ProtocolException(jToken?[Module.q<string>(-1211284983)]?.ToString());
        }
        RequestResponse response = result.ToObject<RequestResponse>();
        // Empty fields become new JObjects rather than passing on empty values.
        return new ApiResponse
        {
            ResponseData = JsonTokenHelpers.IsNullOrEmpty(response.ResponseData) ? new JObject() : response.ResponseData,
            RequestStatus = JsonTokenHelpers.IsNullOrEmpty(response.RequestStatus) ? new JObject() : response.RequestStatus
        };
    }

    public async Task SwitchSceneAsync(string methodName)
    {
        string text = await this.GetCurrentProgramSceneAsync().ConfigureAwait(false);
        // Names are compared case-insensitively, so "Main" and "main" send no request.
        if (string.Equals(methodName, text, StringComparison.OrdinalIgnoreCase))
        {
            return;
        }
        JObject sceneRequest = new JObject();
        sceneRequest.Add("sceneName", methodName);
        JObject json = sceneRequest;
        await this.RequestAsync("SetCurrentProgramScene", json).ConfigureAwait(false);
    }
}
