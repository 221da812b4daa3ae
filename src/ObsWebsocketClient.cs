/*
 * Declares the state of a WebSocket client that implements IRequestClient: connection flags,
 * endpoint and auth values, socket and cancellation handles, pending-request tracking, merge
 * settings and its events. No member here connects, sends or raises events; the fields and events
 * are only declared.
 */
using System;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Collections.Concurrent;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Serilog;
using WebSocketSharp;

public partial class ObsWebsocketClient : IRequestClient
{
    private bool isOpen;
    private bool isStopping;
    private bool isClosing;
    private string endpointHost;
    private int endpointPort;
    private string authToken;
    private ClientSettings settings;
    private bool isConnecting;

    public ClientSettings Settings
    {
        get => this.settings;
        // Only this class and its subclasses can replace the settings; other code can only read
        // them.
        protected set => this.settings = value;
    }

    /// <summary>
    /// The socket address: a host of "localhost" and port 4455 give "ws://localhost:4455".
    /// </summary>
    private string Endpoint => $"ws://{endpointHost}:{endpointPort}";
    
    /// <summary>
    /// Thread-safe map from a string key to a completion source that yields a JObject, so a caller
    /// can await a reply that another thread completes.
    /// </summary>
    private readonly ConcurrentDictionary<string, TaskCompletionSource<JObject>> pendingRequests= new ConcurrentDictionary<string, TaskCompletionSource<JObject>>();
 
    private WebSocket socket;
    private CancellationTokenSource cancelSource;
    private Channel<string> messageChannel;
    private SessionState receiveState;

    /// <summary>
    /// With these settings, JObject.Merge combines arrays item by item by index instead of
    /// replacing them. It also skips null values in the incoming content, so they don't overwrite
    /// existing ones.
    /// </summary>
    private readonly JsonMergeSettings mergeSettings = new JsonMergeSettings
    {
        MergeArrayHandling = MergeArrayHandling.Merge,
        MergeNullValueHandling = MergeNullValueHandling.Ignore
    };

    #region Event Definition

    public event EventHandler<System.Object> readyHandler;

    public event EventHandler<System.Object> reconnectingHandler;

    public event EventHandler openedHandler;

    public event EventHandler Opened;

    public event EventHandler<System.Net.WebSockets.WebSocketCloseStatus> Closed;

    public event EventHandler connectedHandler;

    public event EventHandler disconnectedHandler;

    public event EventHandler<Exception> ErrorRaised;

    public event EventHandler<string> messageHandler;

    #endregion

    public event EventHandler<MessageReceivedEventArgs> messageReceivedHandler;
    public event EventHandler Connecting;
    public event EventHandler Heartbeat;
    public event EventHandler Idle;
    public event EventHandler Disconnected;
    public event EventHandler<DataReceivedEventArgs> Notified;

    #region Boolean Property

    public bool IsOpen
    {
        get => this.isOpen == true;
        // Only this class and its subclasses can change the open flag; other code can only read
        // it.
        protected set => this.isOpen = value;
    
    }

    public bool IsStopping
    {
        get => this.isStopping == true;
        protected set => this.isStopping = value;
    }

    #endregion

}
