using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Serilog;

public partial class ApiClient : IRequestClient
{
    /// <summary>
    /// Sends one request that sets the item's rotation.
    /// </summary>
    public async Task ApplyOptionsAsync(string Topic, string Body, bool IsEnabled, double Offset)
    {
        SceneItem item = await FindSceneItemAsync(Topic, Body).ConfigureAwait(false);
        double accumulator = 0d;
        // When enabled, the angle is added to the item's current rotation, with a missing rotation
        // counted as 0; for example 30 plus an Offset of 15 gives 45.
        if (IsEnabled)
        {
            accumulator = item.SceneItemTransform.Rotation.GetValueOrDefault();
        }
        var jsonPayload = new JObject();
        jsonPayload.Add("", item.HasSourceNameValue ? item.SourceNameValue : Topic);
        jsonPayload.Add("", item.ItemId);
        var transform = new JObject();
        transform[""] = accumulator + Offset;
        jsonPayload.Add("", transform);
        await RequestAsync("", jsonPayload).ConfigureAwait(false);
    }

    public async Task<ApiResponse> InvokeAsync(JObject Request)
    {
        var retVal = new ApiResponse();
        if (!isConnected)
        {
            return retVal;
        }
        // RunContinuationsAsynchronously keeps the awaiting code from running inline on whichever
        // thread completes the reply, such as the socket's receive thread.
        var responseSource = new TaskCompletionSource<JObject>(TaskCreationOptions.RunContinuationsAsynchronously);
        string requestId;
        // A fresh random id is drawn until TryAdd succeeds, so two pending requests never share an
        // id and a reply can only reach the one waiter.
        do
        {
            requestId = Sha256Base64Hasher.GenerateRandomString(16);
        }
        while (!pendingReplies.TryAdd(requestId, responseSource));

        Request.Add("", requestId);
        var message = new JObject();
        message.Add("", 8);
        message.Add("", Request);
        try
        {
            socket.Send(message.ToString(Formatting.None));
        }
        finally
        {
            // Runs in finally, so handlers see the message even when Send throws.
            heartbeat?.Invoke(this, message);
        }

        await responseSource.Task.ConfigureAwait(false);
        // A cancelled source makes the await above throw already, so this check is only a
        // fallback.
        if (responseSource.Task.IsCanceled)
        {
            throw new ProtocolException("");
        }
        ResultsResponse result = responseSource.Task.Result.ToObject<ResultsResponse>();
        // The first result's data and status are also given as the response's own, so a single
        // request sent through here reads like a reply to SendRequestAsync.
        RequestResponse first = result.Results?.First?.ToObject<RequestResponse>() ?? new RequestResponse();
        retVal = new ApiResponse
        {
            Results = JsonTokenHelpers.IsNullOrEmpty(result.Results) ? new JArray() : result.Results,
            ResponseData = JsonTokenHelpers.IsNullOrEmpty(first.ResponseData) ? new JObject() : first.ResponseData,
            RequestStatus = JsonTokenHelpers.IsNullOrEmpty(first.RequestStatus) ? new JObject() : first.RequestStatus
        };
        return retVal;
    }

    public async Task<ApiResponse> RequestAsync(string Filter, JObject Parameters)
    {
        var retVal = new ApiResponse();
        if (!isConnected)
        {
            return retVal;
        }
        var jsonPayload = new JObject();
        jsonPayload.Add("", Filter);
        if (Parameters != null)
        {
            jsonPayload[""] = Parameters;
        }
        try
        {
            retVal = await InvokeAsync(jsonPayload).ConfigureAwait(false);
        }
        catch (ClientException)
        {
            Log.Error("");
            // The flag is set before CloseSocket so that the close counts as requested; callers
            // then get an empty response instead of the exception.
            closeRequested = true;
            CloseSocket();
            retVal = new ApiResponse();
        }
        return retVal;
    }
}
