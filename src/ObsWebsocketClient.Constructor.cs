/*
 * Sets up shared client state: a concurrent map of pending task completions keyed by string, and
 * JSON merge settings.
 */
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Serilog;

/// <inheritdoc cref="IRequestClient" />
public partial class ObsWebsocketClient : IRequestClient
{
    private static readonly ILogger log = Log.ForContext(LoggingConstants.SourceContext, LoggingConstants.Network);

    /// <summary>
    /// Initializes the values
    /// </summary>
    public ObsWebsocketClient() {
        pendingRequests = new ConcurrentDictionary<string, TaskCompletionSource<JObject>>();
        mergeSettings = new JsonMergeSettings();
        // Union merging combines arrays from both objects and skips items already present.
        mergeSettings.MergeArrayHandling = MergeArrayHandling.Union;
    }
}
