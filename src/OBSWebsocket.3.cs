using System.Collections.Concurrent;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Serilog;

/// <inheritdoc cref="IRequestClient" />
public partial class OBSWebsocket : IRequestClient
{
    private static readonly ILogger log = Log.ForContext(LoggingConstants.SourceContext, LoggingConstants.Network);

    /// <summary>
    /// Initializes the values
    /// </summary>
    public OBSWebsocket() {
        // Concurrent because replies may complete requests on a different thread from the one that
        // adds them.
        _iLsBOXArzrSYifJebe32CsB0r9 = new ConcurrentDictionary<string, TaskCompletionSource<JObject>>();
        _wx2W9Yx2PUdfecicc71pizDfdnn = new JsonMergeSettings();
        // Union joins arrays from both objects and drops items already present, so merging a
        // message never duplicates array entries.
        _wx2W9Yx2PUdfecicc71pizDfdnn.MergeArrayHandling = MergeArrayHandling.Union;
    }
}
