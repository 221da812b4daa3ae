/*
 * Holds the connection state and the subscriber lists for a WebSocket client that exchanges JSON
 * messages. Flags track the connecting, connected, closing and close-requested phases, and host,
 * port and password describe the target endpoint. Two channels of queued messages and two
 * concurrent maps of pending completions keyed by string are shared with other members of the
 * partial class. Each custom event keeps its handlers in a private delegate field and changes that
 * field with the same lock-free compare-and-swap loop, so handlers can be added or removed from
 * several threads at once without a lock.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Net.WebSockets;
using System.Threading.Channels;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

public partial class ApiClient : IRequestClient
{
    /// <summary>
    /// Backing field for IsConnected: any caller can read it, but the protected setter lets only
    /// this class or a subclass change it.
    /// </summary>
    private bool isConnected;
    public bool IsConnected { get => isConnected; protected set => isConnected = value; }
    private bool isClosing;
    public bool IsClosing { get => isClosing; protected set => isClosing = value; }

    private bool closeRequested = false;
    private bool isReady;
    private string host;
    private int port;
    private string password;
    private string ClientLabel
    {
        // Builds the prefix used to tag output, e.g. host "localhost" and port 4455 give
        // "[OBSWebsocket] localhost:4455".
        get => string.Format("[OBSWebsocket] {0}:{1}", host, port);
    }

    /// <summary>
    /// Backing field for State, which has the same split of a public getter and a protected setter.
    /// </summary>
    private ClientSettings state;
    public ClientSettings State { get => state; protected set => state = value; }

    /// <summary>
    /// messageReceived holds the EventLogDebug subscribers and messageSent holds the EventLogColor
    /// subscribers; each stays null until its first handler is added.
    /// </summary>
    private EventHandler<object> messageReceived;
    private EventHandler<object> messageSent;

    private bool isConnecting;
    private WebSocketSharp.WebSocket socket;
    private CancellationTokenSource cancellation;
    /// <summary>
    /// Both channels carry QueuedMessage items, so a producer on one thread can hand items to a
    /// consumer on another without extra locking.
    /// </summary>
    private Channel<QueuedMessage> inboundQueue;
    private Channel<QueuedMessage> dispatchQueue;

    /// <summary>
    /// Each of these fields backs one of the hand-written events below and is null while that event
    /// has no subscribers.
    /// </summary>
    private EventHandler connected;
    private EventHandler closedHandler;
    private EventHandler<WebSocketCloseStatus> closeReceived;
    private EventHandler reconnecting;
    private EventHandler reconnected;
    private EventHandler<Exception> errorOccurred;
    private EventHandler<string> logMessage;
    /// <summary>
    /// These public events use default field-like accessors, which in current C# also update their
    /// delegate field atomically.
    /// </summary>
    public event EventHandler<MessageReceivedEventArgs> messageArrived;
    public event EventHandler initialized;
    public event EventHandler authenticated;
    public event EventHandler faulted;
    public event EventHandler disconnected;
    public event EventHandler<DataReceivedEventArgs> received;

    /// <summary>
    /// Maps a string key to the TaskCompletionSource whose JObject result a caller awaits;
    /// concurrent access lets one thread register a waiter while another completes it.
    /// </summary>
    private readonly ConcurrentDictionary<string, TaskCompletionSource<JObject>> pendingRequests = new ConcurrentDictionary<string, TaskCompletionSource<JObject>>();

    private readonly ConcurrentDictionary<string, TaskCompletionSource<JObject>> pendingReplies = new ConcurrentDictionary<string, TaskCompletionSource<JObject>>();

    private SessionState sessionState;
    /// <summary>
    /// Merge pairs array items by index, so merging [3] into [1,2] gives [3,2]; Ignore keeps
    /// existing values when the incoming value is null, so merging {"a":null} into {"a":1} leaves
    /// {"a":1}.
    /// </summary>
    private readonly JsonMergeSettings mergeSettings = new JsonMergeSettings()
    {
        MergeArrayHandling = MergeArrayHandling.Merge,
        MergeNullValueHandling = MergeNullValueHandling.Ignore,
    };

    /// <summary>
    /// Starts empty and is not readonly, so the whole map can be replaced as well as filled.
    /// </summary>
    private Dictionary<int, string> errorCodeMessages = new Dictionary<int, string>();
    /// <summary>
    /// Maps integer message codes to names, with -1 for Unknown; code 4 has no entry, so the
    /// indexer throws KeyNotFoundException for it while TryGetValue returns false.
    /// </summary>
    private readonly Dictionary<int, string> eventNames = new Dictionary<int, string>
    {
        { -1, "Unknown" },
        { 0, "Hello" },
        { 1, "Identify" },
        { 2, "Identified" },
        { 3, "Reidentify" },

        { 5, "Event" },
        { 6, "Request" },
        { 7, "RequestResponse" },
        { 8, "RequestBatch" },
        { 9, "RequestBatchResponse" }
    };

    #region "Internal Event Management"

    /// <summary>
    /// Delegates are immutable, so adding a handler builds a new combined delegate and swaps it in
    /// only if the field still holds the snapshot it was built from. If two threads add at the same
    /// moment, one swap succeeds and the other sees a changed field and retries, so neither handler
    /// is lost.
    /// </summary>
    public event EventHandler<object> EventLogDebug {
        add {
            EventHandler<object> log;
            EventHandler<object> logOld = messageReceived;
            // Each pass retries from the latest value seen, because a swap that fails means
            // another thread changed the field after it was read.
            do {
                log = logOld;
                // Combining with a null snapshot returns value itself, so the first subscriber
                // leaves the field equal to that handler.
                EventHandler<object> logNew = (EventHandler<object>)System.Delegate.Combine(log, value);
                // CompareExchange returns what the field held before the call; the loop ends when
                // that equals the snapshot, which means the swap took place.
                logOld = System.Threading.Interlocked.CompareExchange(ref messageReceived, logNew, log);
            } while (logOld != log);
        }

        remove {
            EventHandler<object> log;
            EventHandler<object> logOld = messageReceived;
            do {
                log = logOld;
                // Remove drops the last occurrence of value from the list; if value is absent the
                // field is left unchanged, and removing the only handler sets the field to null.
                EventHandler<object> logNew = (EventHandler<object>)System.Delegate.Remove(logOld, value);
                logOld = System.Threading.Interlocked.CompareExchange(ref messageReceived, logNew, log);
            } while (logOld != log);
        }
    }

    /// <summary>
    /// Subscribers to this event are stored in the messageSent field and get each message sent.
    /// </summary>
    public event EventHandler<object> EventLogColor {
        // Uses the same compare-and-swap loop as EventLogDebug, but works on messageSent.
        add {
            EventHandler<object> log;
            EventHandler<object> logOld = messageSent;
            do {
                log = logOld;
                EventHandler<object> logNew = (EventHandler<object>)System.Delegate.Combine(log, value);
                logOld = System.Threading.Interlocked.CompareExchange(ref messageSent, logNew, log);
            } while (logOld != log);
        }

        remove {
            EventHandler<object> log;
            EventHandler<object> logOld = messageSent;
            do {
                log = logOld;
                EventHandler<object> logNew = (EventHandler<object>)System.Delegate.Remove(logOld, value);
                logOld = System.Threading.Interlocked.CompareExchange(ref messageSent, logNew, log);
            } while (logOld != log);
        }
    }
    #endregion


    #region "WebSocket Event Management"

    /// <summary>
    /// OnOpen keeps its handlers in the connected field and updates it with the same retry loop as
    /// the events above.
    /// </summary>
    public event EventHandler OnOpen {
        add {
            EventHandler log;
            EventHandler logOld = connected;
            do {
                log = logOld;
                EventHandler logNew = (EventHandler)System.Delegate.Combine(log, value);
                logOld = System.Threading.Interlocked.CompareExchange(ref connected, logNew, log);
            } while (logOld != log);
        }

        remove {
            EventHandler log;
            EventHandler logOld = connected;
            do {
                log = logOld;
                EventHandler logNew = (EventHandler)System.Delegate.Remove(logOld, value);
                logOld = System.Threading.Interlocked.CompareExchange(ref connected, logNew, log);
            } while (logOld != log);
        }
    }

    /// <summary>
    /// OnClose stores its handlers in the closedHandler field.
    /// </summary>
    public event EventHandler OnClose {
        // Same retry loop, working on closedHandler.
        add {
            EventHandler log;
            EventHandler logOld = closedHandler;
            do {
                log = logOld;
                EventHandler logNew = (EventHandler)System.Delegate.Combine(log, value);
                logOld = System.Threading.Interlocked.CompareExchange(ref closedHandler, logNew, log);
            } while (logOld != log);
        }

        remove {
            EventHandler log;
            EventHandler logOld = closedHandler;
            do {
                log = logOld;
                EventHandler logNew = (EventHandler)System.Delegate.Remove(logOld, value);
                logOld = System.Threading.Interlocked.CompareExchange(ref closedHandler, logNew, log);
            } while (logOld != log);
        }
    }

    /// <summary>
    /// Handlers receive a WebSocketCloseStatus argument and are stored in closeReceived with the
    /// same lock-free add and remove.
    /// </summary>
    public event EventHandler<WebSocketCloseStatus> DetailedOnClose {
        add {
            EventHandler<WebSocketCloseStatus> log;
            EventHandler<WebSocketCloseStatus> logOld = closeReceived;
            do {
                log = logOld;
                EventHandler<WebSocketCloseStatus> logNew = (EventHandler<WebSocketCloseStatus>)System.Delegate.Combine(log, value);
                logOld = System.Threading.Interlocked.CompareExchange(ref closeReceived, logNew, log);
            } while (logOld != log);
        }

        remove {
            EventHandler<WebSocketCloseStatus> log;
            EventHandler<WebSocketCloseStatus> logOld = closeReceived;
            do {
                log = logOld;
                EventHandler<WebSocketCloseStatus> logNew = (EventHandler<WebSocketCloseStatus>)System.Delegate.Remove(logOld, value);
                logOld = System.Threading.Interlocked.CompareExchange(ref closeReceived, logNew, log);
            } while (logOld != log);
        }
    }

    /// <summary>
    /// Stores its subscribers in reconnecting with the same compare-and-swap pattern.
    /// </summary>
    public event EventHandler OnReconnecting {
        add {
            EventHandler log;
            EventHandler logOld = reconnecting;
            do {
                log = logOld;
                EventHandler logNew = (EventHandler)System.Delegate.Combine(log, value);
                logOld = System.Threading.Interlocked.CompareExchange(ref reconnecting, logNew, log);
            } while (logOld != log);
        }

        remove {
            EventHandler log;
            EventHandler logOld = reconnecting;
            do {
                log = logOld;
                EventHandler logNew = (EventHandler)System.Delegate.Remove(logOld, value);
                logOld = System.Threading.Interlocked.CompareExchange(ref reconnecting, logNew, log);
            } while (logOld != log);
        }
    }

    /// <summary>
    /// Stores its subscribers in reconnected with the same compare-and-swap pattern.
    /// </summary>
    public event EventHandler OnReconnected {
        add {
            EventHandler log;
            EventHandler logOld = reconnected;
            do {
                log = logOld;
                EventHandler logNew = (EventHandler)System.Delegate.Combine(log, value);
                logOld = System.Threading.Interlocked.CompareExchange(ref reconnected, logNew, log);
            } while (logOld != log);
        }

        remove {
            EventHandler log;
            EventHandler logOld = reconnected;
            do {
                log = logOld;
                EventHandler logNew = (EventHandler)System.Delegate.Remove(logOld, value);
                logOld = System.Threading.Interlocked.CompareExchange(ref reconnected, logNew, log);
            } while (logOld != log);
        }
    }

    /// <summary>
    /// Handlers receive an Exception argument and are kept in errorOccurred; adding or removing
    /// retries until the swap succeeds.
    /// </summary>
    public event EventHandler<Exception> OnError {
        add {
            EventHandler<Exception> log;
            EventHandler<Exception> logOld = errorOccurred;
            do {
                log = logOld;
                EventHandler<Exception> logNew = (EventHandler<Exception>)System.Delegate.Combine(log, value);
                logOld = System.Threading.Interlocked.CompareExchange(ref errorOccurred, logNew, log);
            } while (logOld != log);
        }

        remove {
            EventHandler<Exception> log;
            EventHandler<Exception> logOld = errorOccurred;
            do {
                log = logOld;
                EventHandler<Exception> logNew = (EventHandler<Exception>)System.Delegate.Remove(logOld, value);
                logOld = System.Threading.Interlocked.CompareExchange(ref errorOccurred, logNew, log);
            } while (logOld != log);
        }
    }

    /// <summary>
    /// Handlers receive a string argument and are kept in logMessage, using the same loop as every
    /// other custom event here.
    /// </summary>
    public event EventHandler<string> OnMessage {
        add {
            EventHandler<string> log;
            EventHandler<string> logOld = logMessage;
            do {
                log = logOld;
                EventHandler<string> logNew = (EventHandler<string>)System.Delegate.Combine(log, value);
                logOld = System.Threading.Interlocked.CompareExchange(ref logMessage, logNew, log);
            } while (logOld != log);
        }

        remove {
            EventHandler<string> log;
            EventHandler<string> logOld = logMessage;
            do {
                log = logOld;
                EventHandler<string> logNew = (EventHandler<string>)System.Delegate.Remove(logOld, value);
                logOld = System.Threading.Interlocked.CompareExchange(ref logMessage, logNew, log);
            } while (logOld != log);
        }
    }

    #endregion
}
