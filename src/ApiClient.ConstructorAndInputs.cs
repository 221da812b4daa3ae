/*
 * Wraps a WebSocket request client that builds JSON request payloads, sends them and turns the
 * replies into plain values. The constructor prepares the state the rest of the partial class
 * shares: two concurrent maps from string keys to pending completions, a JSON merge setting and
 * lookup tables from numeric codes to text. Request methods build a JObject or a request object,
 * hand it to one of the send helpers and read fields from the result. Reconnect does not open the
 * socket itself; it waits on the connecting and close flags and raises events around that wait.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ObsWebSocket.Core.Common;
using Serilog;
using WebSocketSharp;
using ObsWebSocketException = ObsWebSocket.Core.Common.ObsWebSocketException;

public partial class ApiClient : IRequestClient
{
    /// <summary>
    /// One logger is shared by every instance, and each entry is tagged with a fixed source context
    /// so plugin output can be filtered.
    /// </summary>
    private static readonly ILogger log = Log.ForContext(LoggingConstants.SourceContext, "ObsWebSocket [plugin]");

    public ApiClient()
    {
        // Both maps hold awaitable completions keyed by string, and the concurrent type lets
        // entries be added and completed from different threads without explicit locks.
        pendingRequests = new ConcurrentDictionary<string, TaskCompletionSource<JObject>>();
        pendingReplies = new ConcurrentDictionary<string, TaskCompletionSource<JObject>>();
        // With Union handling, arrays are combined with duplicates dropped instead of replaced, so
        // merging [a, b] with [b, c] yields [a, b, c].
        mergeSettings = new JsonMergeSettings
        {
            MergeArrayHandling = MergeArrayHandling.Union
        };
        // Turns a numeric code into readable text; codes 701 to 703 share the same text.
        errorCodeMessages = new Dictionary<int, string>
        {
            { 100, "Normal Closure" },
            { 203, "Unknown reason" },
            { 204, "Unexpected opcode" },
            { 205, "Authentication failed" },
            { 300, "Server-side socket error" },
            { 301, "Request timeout" },
            { 400, "Invalid request" },
            { 401, "Invalid response" },
            { 402, "Server is unable to process the request due to an internal error" },
            { 403, "Unsupported RPC version" },
            { 404, "The resource being requested could not be found" },
            { 500, "The resource being requested was deleted and is no longer available" },
            { 501, "The resource being manipulated or accessed is currently in use by another user or process on the server" },
            { 502, "A required resource is missing or not found." },
            { 503, "A required resource was specified but is invalid." },
            { 504, "A required numeric parameter is smaller than the minimum allowed value" },
            { 505, "A required numeric parameter is larger than the maximum allowed value" },
            { 600, "A numeric parameter value is out of the allowed range" },
            { 601, "The parameter provided was of the wrong data type" },
            { 602, "The parameter exceeds the maximum or minimum allowed length of the valid parameter value type." },
            { 603, "The parameter provided was not a valid parameter value or option" },
            { 604, "Parameters are conflicting" },
            { 605, "Authentication required but not complete" },
            { 700, "Authentication credentials supplied, but RPC is not set to require authentication" },
            { 701, "Unknown error" },
            { 702, "Unknown error" },
            { 703, "Unknown error" }
        };
        // Maps message opcodes 0 to 6 to their message names; the protocol has no opcode 4.
        eventNames = new Dictionary<int, string>
        {
            { 0, "Hello" },
            { 1, "Identify" },
            { 2, "Identified" },
            { 3, "Reidentify" },
            { 5, "Event" },
            { 6, "Request" }
        };
    }

    #region Get Sources List

    public async Task<List<string>> GetSourcesList()
    {
        // A new GUID per call gives each request its own message id, so replies to concurrent
        // calls can be told apart.
        var json = new JObject(
            new JProperty("request-type", "GetSourcesList"),
            new JProperty("message-id", Guid.NewGuid().ToString())
        );
        
        var response = (await SendRequestAsync(json)).ResponseData;
        // Yields one entry per source in reply order; a source token with no child values maps to
        // null, so [{name: "Cam"}, {}] becomes ["Cam", null].
        return response.GetValue(Constants.KeySources).Select(s => s.HasValues ? s[Constants.KeyName].ToString() : null).ToList();

    }

    #endregion

    #region Reconnect

    /// <summary>
    /// The timeout is in seconds and is compared against milliseconds, so 5 allows about 5000 ms of
    /// polling at 100 ms steps.
    /// </summary>
    public async Task<bool> Reconnect(int timeout)
    {
        reconnecting?.Invoke(this, EventArgs.Empty);
        var stopwatch = new Stopwatch();
        stopwatch.Start();
        while (stopwatch.ElapsedMilliseconds < timeout * 1000)
        {
            // Checked on every pass, so a close request ends the wait with an exception rather
            // than a false result.
            if (closeRequested) throw new ObsWebSocketException(ObsWebSocketError.ConnectionClosedByHost);

            if (isConnecting)
            {
                await Task.Delay(100);
                continue;
            }

            // Leaves as soon as the connecting flag is clear, which can be on the first pass with
            // no delay at all.
            break;
        }
        // The loop also ends when the timeout runs out while the connecting flag is still set;
        // that reports false and raises no OnReconnected.
        stopwatch.Reset();
        if (isConnecting) return false;
        reconnected?.Invoke(this, EventArgs.Empty);
        return true;
    }

    #endregion
    #region Get Current Scene

    public async Task<string> GetCurrentScene(string replyText)
    {
        // The null-conditional call lets a reply without the name key log null instead of
        // throwing.
        var currentScene = JObject.Parse(replyText)[Constants.KeyName];
        log.Debug("{CurrentScene}", currentScene?.ToString());
        var reply = JObject.Parse(replyText);
        // This indexer has no null check, so a reply without the name key throws here.
        return reply[Constants.KeyName].ToString();
    }
    

    #endregion
   

  
    #region Get Microphone Info
    /// <summary>
    /// Gets mic infos
    /// </summary>
    public async Task GetMicrophoneInfo(string source)
    {
        var request = new ObsGetMicrophoneInfo(source);

        // The request is serialized to raw JSON before sending; the reply is read into a local and
        // not returned to the caller.
        var response = await SendJsonAsync(JsonConvert.SerializeObject(request));
        
    }

    #endregion

    #region Change Filter Settings
    /// <summary>
    /// Changes filter settings for a given source
    /// </summary>
    /// <param name="filterName">Name of the filter</param>
    /// <param name="filterOffset">Filter offset</param>
    public async Task ChangeFilterSettings(string sourceName, string filterName, long filterOffset)
    {
        var data = new JObject(
            new JProperty(Constants.KeySourceName, sourceName),
            new JProperty(Constants.KeyFilterName, filterName),
            new JProperty(Constants.KeyFilterOffset, filterOffset)
            );

        // The source name, filter name and offset go out under the audio sync offset request type.
        await RequestAsync(Constants.SetAudioSyncOffset, data);
    }
    #endregion

    #region Mute 
    /// <summary>
    /// Toggle mute on a given source
    /// </summary>
    /// <param name="sourceName">Name of the source to change</param>
    /// <returns>True if command was executed sucssesfully</returns>
    public async Task<bool> ToggleMute(string sourceName)
    {
        var data = new JObject(
            new JProperty(Constants.KeySourceName, sourceName)
        );
        var response = (await RequestAsync(Constants.ToggleMute, data)).RequestStatus;
        // Any status other than the OK value, including a differently cased one, gives false,
        // since the comparison is ordinal.
        return response[Constants.KeyStatus].ToString().Equals(Constants.KeyOk);
    }
    #endregion
}
