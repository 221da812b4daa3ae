/*
 * Sends JSON requests over the socket and waits for a reply matched by a random message id.
 * FetchJsonAsync2 builds the request and passes it to SendMessageAsync. On a ClientException it
 * marks the client as closing, closes the socket and returns an empty ApiResponse.
 * SendMessageAsync registers a TaskCompletionSource in pendingRequests, sends the request, then
 * awaits that source. PublishAsync sends its follow-up request only after FindItemAsync succeeds.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public partial class ObsWebsocketClient : IRequestClient
{
    /// <summary>
    /// A closed socket or a ClientException yields an empty ApiResponse, but other exceptions from
    /// SendMessageAsync still reach the caller.
    /// </summary>
    private async Task<ApiResponse> FetchJsonAsync2(string requestType, JObject fields)
    {
        if (!IsOpen)
        {
            return new ApiResponse();
        }

        JObject request = new JObject();
        request.Add(Module.q<string>(1648272516), requestType);
        if (fields != null)
        {
            // Merging after the type entry is added means mergeSettings decide what happens when
            // fields holds the same key.
            request.Merge(fields, mergeSettings);
        }

        try
        {
            return await SendMessageAsync(request).ConfigureAwait(false);
        }
        catch (ClientException)
        {
            isClosing = true;
            CloseSocket();
            log.Error(Module.r<string>(-1953640268));
            return new ApiResponse();
        }
    }

    private async Task<ApiResponse> SendMessageAsync(JObject request)
    {
        if (!IsOpen)
        {
            return new ApiResponse();
        }

        // RunContinuationsAsynchronously keeps whoever completes the source from running the rest
        // of this method inline on its own thread.
        TaskCompletionSource<JObject> responseSource =
            new TaskCompletionSource<JObject>(TaskCreationOptions.RunContinuationsAsynchronously);

        string messageId;
        // Retrying until TryAdd succeeds ensures a colliding random id never replaces another
        // request's pending source.
        do
        {
            messageId = Sha256Base64Hasher.GenerateRandomString(16);
        }
        while (!pendingRequests.TryAdd(messageId, responseSource));

        request.Add(Module.o<string>(530386409), messageId);

        log.Verbose(string.Format(Module.r<string>(1222687342), endpointHost,
            this.endpointPort,
            request.ToString(Formatting.None, Array.Empty<JsonConverter>())));

        try
        {
            socket.Send(request.ToString(Formatting.None,
                Array.Empty<JsonConverter>()));
        }
        finally
        {
            // Because this runs in finally, the handler gets the request even when Send throws,
            // and that exception still propagates afterward.
            reconnectingHandler?.Invoke(this, request);
        }

        await responseSource.Task.ConfigureAwait(false);

        if (responseSource.Task.IsCanceled)
        {
            throw new ProtocolException(Module.o<string>(627364107));
        }

        JObject response = responseSource.Task.Result;

        // When this field does not match the expected value, the response is wrapped and returned
        // rather than treated as an error.
        if (!string.Equals(response[Module.p<string>(770298423)].ToString(),
                Module.q<string>(-1961224988), StringComparison.OrdinalIgnoreCase))
        {
            ApiResponse result = new ApiResponse();
            result.RawResponse = response;
            result.ResponseData = new JObject();
            result.ResponseData[Module.p<string>(770298423)] = response[Module.r<string>(2006481693)];
            if (response.ContainsKey(Module.p<string>(1890780848)))
            {
                result.ResponseData[Module.p<string>(1890780848)] = response[Module.p<string>(1890780848)];
            }

            return result;
        }

        // One specific value becomes a ClientException, which FetchJsonAsync2 catches to close the
        // socket; any other value goes to messageHandler and is then thrown as a
        // ProtocolException.
        if (string.Equals(response[Module.p<string>(1890780848)].ToString(),
                Module.r<string>(1703439627), StringComparison.OrdinalIgnoreCase))
        {
            throw new ClientException(Module.r<string>(-365476463));
        }

        messageHandler?.Invoke(this, response[Module.p<string>(1890780848)].ToString());
        throw new ProtocolException(response[Module.p<string>(1890780848)].ToString());
    }

    public async Task PublishAsync(string topic)
    {
        // The follow-up is sent only when FindItemAsync returns a non-null item.
        if (await FindItemAsync(topic).ConfigureAwait(false) != null)
        {
            JObject fields = new JObject();
            fields.Add(Module.r<string>(-1847002295), topic);
            await FetchJsonAsync2(Module.r<string>(972023648), fields).ConfigureAwait(false);
        }
    }
}
