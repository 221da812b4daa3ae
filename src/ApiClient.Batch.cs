/*
 * Sends requests to the server over a socket and waits for the matching replies. RequestAsync
 * wraps a request type and its data, and InvokeAsync tags the request with a random id.
 * InvokeAsync then registers a completion source under that id in pendingReplies, sends the
 * message and awaits that source. ApplyOptionsAsync builds on RequestAsync to set a scene item's
 * rotation.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Serilog;

public partial class ApiClient : IRequestClient
{
    /// <summary>
    /// Looks up the item and then sends a single request that sets its rotation. When not relative,
    /// the accumulator stays 0, so an angle of 90 sets the rotation to exactly 90.
    /// </summary>
    public async Task ApplyOptionsAsync(string sceneName, string sourceName, bool relative, double angle)
    {
        SceneItem item = await FindSceneItemAsync(sceneName, sourceName).ConfigureAwait(false);
        double accumulator = 0d;
        // When relative, the angle is added to the item's current rotation, with a missing rotation
        // counted as 0; for example 30 plus an angle of 15 gives 45.
        if (relative)
        {
            accumulator = item.SceneItemTransform.Rotation.GetValueOrDefault();
        }
        var jsonPayload = new JObject();
        // Uses the item's own source name when it has one, otherwise the scene name.
        jsonPayload.Add("", item.HasSourceNameValue ? item.SourceNameValue : sceneName);
        jsonPayload.Add("", item.ItemId);
        var transform = new JObject();
        transform[""] = accumulator + angle;
        jsonPayload.Add("", transform);
        await RequestAsync("", jsonPayload).ConfigureAwait(false);
    }

    public async Task<ApiResponse> InvokeAsync(JObject request)
    {
        var retVal = new ApiResponse();
        if (!isConnected)
        {
            return retVal;
        }
        // Running continuations asynchronously keeps whatever completes this source from running
        // the rest of this method inline on its own thread.
        var responseSource = new TaskCompletionSource<JObject>(TaskCreationOptions.RunContinuationsAsynchronously);
        string requestId;
        // Draws a new random id until TryAdd succeeds, so each pending request holds a distinct
        // key in pendingReplies.
        do
        {
            requestId = Sha256Base64Hasher.GenerateRandomString(16);
        }
        while (!pendingReplies.TryAdd(requestId, responseSource));

        request.Add("", requestId);
        var message = new JObject();
        message.Add("", (int)MessageKind.RequestBatch);
        message.Add("", request);
        try
        {
            // The finally block still raises messageSent when Send throws, and the exception then
            // carries on to the caller.
            socket.Send(message.ToString(Formatting.None));
        }
        finally
        {
            messageSent?.Invoke(this, message);
        }

        await responseSource.Task.ConfigureAwait(false);
        if (responseSource.Task.IsCanceled)
        {
            throw new ProtocolException("");
        }
        ResultsResponse result = responseSource.Task.Result.ToObject<ResultsResponse>();
        // The first result's data and status are also given as the response's own, so a single
        // request sent through here reads like a reply to SendRequestAsync.
        RequestResponse first = result.Results?.First?.ToObject<RequestResponse>() ?? new RequestResponse();
        // Null or empty parts become an empty JArray or JObject, so callers get non-null fields.
        retVal = new ApiResponse
        {
            Results = JsonTokenHelpers.IsNullOrEmpty(result.Results) ? new JArray() : result.Results,
            ResponseData = JsonTokenHelpers.IsNullOrEmpty(first.ResponseData) ? new JObject() : first.ResponseData,
            RequestStatus = JsonTokenHelpers.IsNullOrEmpty(first.RequestStatus) ? new JObject() : first.RequestStatus
        };
        return retVal;
    }

    public async Task<ApiResponse> RequestAsync(string requestType, JObject requestData)
    {
        var retVal = new ApiResponse();
        if (!isConnected)
        {
            return retVal;
        }
        var jsonPayload = new JObject();
        jsonPayload.Add("", requestType);
        if (requestData != null)
        {
            jsonPayload[""] = requestData;
        }
        // A ClientException marks the close as requested, closes the socket and yields an empty
        // response. Any other exception reaches the caller.
        try
        {
            retVal = await InvokeAsync(jsonPayload).ConfigureAwait(false);
        }
        catch (ClientException)
        {
            Log.Error("");
            closeRequested = true;
            CloseSocket();
            retVal = new ApiResponse();
        }
        return retVal;
    }
}
