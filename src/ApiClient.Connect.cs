/*
 * Sets up and tears down the client's connection and forwards JSON requests. ConnectAsync resets
 * the state flags and releases any earlier socket. It then creates two single-reader unbounded
 * channels, wires the socket events, and starts the socket connect with two long-running loops
 * without awaiting them. Both SendJsonAsync overloads end in SendRequestAsync. The small static
 * helpers wrap socket, disposal, JSON-merge and logging calls.
 */
using System;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using WebSocketSharp;
using Serilog;

public partial class ApiClient : IRequestClient
{
	/// <summary>
	/// A queued message carrying its kind, its JSON payload and the Clock.Now time at which it was
	/// built.
	/// </summary>
	internal struct QueuedMessage
	{
		public DateTime Timestamp;

		public MessageKind Kind;

		public JObject Payload;

		public QueuedMessage(MessageKind kind, JObject payload)
		{
			Timestamp = GetTimestamp();
			Kind = kind;
			Payload = payload;
		}

		internal static DateTime GetTimestamp()
		{
			return Clock.Now();
		}
	}

	[Serializable]
	private sealed class PredicateCache
	{
		public static readonly PredicateCache Instance = new PredicateCache();

		public static Func<SceneItem, bool> IsSubscriptionOpen;

		public static Func<SceneItem, Guid> CreateSubscriptionId;

		public static Func<SceneItem, bool> IsSubscriptionPending;

		public static Func<FilterInfo, Guid> CreateRequestId;

		public static Func<FilterInfo, bool> IsRequestComplete;

		public static Func<SceneItem, bool> IsSubscriptionClosed;

		public static Func<SceneItem, bool> IsSubscriptionInactive;

		public static Func<SceneItem, Guid> CreateSubscriptionToken;

		/// <summary>
		/// Returns the item's IsGroup value, not Enabled.
		/// </summary>
		internal bool ReadOpenFlag(SceneItem item)
		{
			return item.IsGroup;
		}

		internal Guid NewSubscriptionId(SceneItem item)
		{
			return Guid.NewGuid();
		}

		internal bool ReadClosedFlag(SceneItem item)
		{
			return item.Enabled;
		}

		internal Guid NewRequestId(FilterInfo filter)
		{
			return Guid.NewGuid();
		}

		internal bool ReadRequestFlag(FilterInfo filter)
		{
			return filter.FilterEnabled;
		}

		/// <summary>
		/// This method and IsClosedFlagClear are exact complements on Enabled, so for any item
		/// exactly one of them is true.
		/// </summary>
		internal bool IsClosedFlagSet(SceneItem item)
		{
			return item.Enabled;
		}

		internal bool IsClosedFlagClear(SceneItem item)
		{
			return !item.Enabled;
		}

		internal Guid NewSubscriptionToken(SceneItem item)
		{
			return Guid.NewGuid();
		}
	}

	private sealed class QueryContext
	{
		public int State;

		/// <summary>
		/// State 2 accepts every filter. State 1 accepts only enabled filters, and any other value,
		/// such as 0, accepts only disabled ones. For example, with State 0 an enabled filter gives
		/// true == false, which is false.
		/// </summary>
		internal bool CheckRequestFlag(FilterInfo filter)
		{
			if (State != 2)
			{
				return filter.FilterEnabled == (State == 1);
			}
			return true;
		}
	}

	public async Task<ApiResponse> SendJsonAsync(JObject payload)
	{
		return await SendRequestAsync(payload).ConfigureAwait(false);
	}

	public async Task<ApiResponse> SendJsonAsync(string text)
	{
		// JObject.Parse throws on malformed text or on JSON that is not an object, so nothing is
		// sent in those cases.
		JObject json = JObject.Parse(text);
		return await SendRequestAsync(json).ConfigureAwait(false);
	}

	public async Task<bool> ConnectAsync(string password, string host, int port)
	{
		// All flags are reset before any old socket is touched, so a reconnect starts from a
		// not-ready, not-connected state.
		isConnected = false;
		this.password = password;
		this.port = port;
		this.host = host;
		isReady = false;
		closeRequested = false;
		isConnecting = true;
		log.Debug(Module.o<string>(284941325) + ClientLabel + Module.o<string>(-1961169283));
		// This event fires at the start of setup, before the new socket exists or opens.
		connected?.Invoke(this, EventArgs.Empty);
		// A socket from an earlier connect is released, then closed, so none of its events
		// reach the new connection.
		WebSocket previous = socket;
		ReleaseResources();
		previous?.Close();
		// Each connect gets a fresh token source for the loops started below.
		cancellation = new CancellationTokenSource();
		try
		{
			inboundQueue = Channel.CreateUnbounded<QueuedMessage>(new UnboundedChannelOptions
			{
				SingleReader = true
			});
			dispatchQueue = Channel.CreateUnbounded<QueuedMessage>(new UnboundedChannelOptions
			{
				SingleReader = true
			});
			// The socket connects to ws://host:port; the password goes into the auth hash.
			socket = new WebSocket(string.Format("ws://{0}:{1}", this.host, this.port));
			socket.OnOpen += HandleOpened;
			socket.OnClose += HandleSocketClosed;
			socket.OnError += HandleSocketError;
			socket.OnMessage += HandleSocketMessage;
			// Fire-and-forget: completion arrives through HandleOpened or HandleSocketError, so
			// returning true here does not mean the socket is open.
			// WebSocketSharp's ConnectAsync relies on delegate BeginInvoke, which .NET does not support.
			Task.Run(new Action(socket.Connect));
			// LongRunning hints that each loop should get its own thread. The returned tasks are
			// not kept, so these loops are never awaited here.
			Task.Factory.StartNew(new Func<Task>(HandleMessagesTaskAsync), TaskCreationOptions.LongRunning);
			Task.Factory.StartNew(new Func<Task>(ReadLoopAsync), TaskCreationOptions.LongRunning);
		}
		catch (Exception ex)
		{
			// Failures during setup are reported through the error event, resources released and
			// false returned.
			errorOccurred?.Invoke(this, ex);
			ReleaseResources();
			isConnecting = false;
			return false;
		}
		// isConnecting only covers the setup phase and is cleared whether setup succeeded or failed.
		isConnecting = false;
		return true;
	}

	internal static bool IsSocketAlive(WebSocket webSocket)
	{
		return webSocket.IsAlive;
	}

	internal static void CloseSocket(WebSocket webSocket, CloseStatusCode code, string reason)
	{
		webSocket.Close(code, reason);
	}

	internal static void DisposeResource(IDisposable disposable)
	{
		disposable.Dispose();
	}

	internal static JsonMergeSettings CreateMergeSettings()
	{
		return new JsonMergeSettings();
	}

	internal static void SetMergeArrayHandling(JsonMergeSettings settings, MergeArrayHandling handling)
	{
		settings.MergeArrayHandling = handling;
	}

	/// <summary>
	/// With destructureObjects true, Serilog captures the value's properties instead of its
	/// ToString output.
	/// </summary>
	internal static ILogger CreateLogger(string propertyName, object value, bool destructureObjects)
	{
		return Log.ForContext(propertyName, value, destructureObjects);
	}
}
