using System;
using System.Net.WebSockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using WebSocketSharp;

public partial class ApiClient : IRequestClient
{
    /// <summary>
    /// The server speaks first, and its Hello can arrive with the handshake.
    /// </summary>
    private void HandleOpened(object sender, EventArgs e)
    {
        TakeQueuedMessages(sender, HandleSocketMessage);
    }

    /// <summary>
    /// WebSocketSharp hands a message that arrives while the socket opens to a delegate's
    /// BeginInvoke, which .NET does not support, so the messages already queued when the socket
    /// opens are taken from its queue and passed to handle.
    /// </summary>
    internal static void TakeQueuedMessages(object socket, EventHandler<MessageEventArgs> handle)
    {
        MethodInfo dequeue = typeof(WebSocketSharp.WebSocket).GetMethod("dequeueFromMessageEventQueue", BindingFlags.NonPublic | BindingFlags.Instance);
        MessageEventArgs queued;
        while ((queued = (MessageEventArgs)dequeue.Invoke(socket, null)) != null)
        {
            handle(socket, queued);
        }
    }

    /// <summary>
    /// Passes each message in to EventLogDebug, then queues its payload under its opcode for the
    /// loops.
    /// </summary>
    private void HandleSocketMessage(object sender, MessageEventArgs e)
    {
        string text = e.IsText ? e.Data : Encoding.UTF8.GetString(e.RawData);
        JObject message = JObject.Parse(text);
        messageReceived?.Invoke(this, message);
        inboundQueue?.Writer.TryWrite(new QueuedMessage((MessageKind)message.Value<int>("op"), message["d"] as JObject));
    }

    private void HandleSocketClosed(object sender, CloseEventArgs e)
    {
        ReleaseResources();
        closedHandler?.Invoke(this, EventArgs.Empty);
        OnClosed((WebSocketCloseStatus)e.Code);
    }

    /// <summary>
    /// An error on a live socket is only reported; once the socket is down it is also released.
    /// </summary>
    private void HandleSocketError(object sender, ErrorEventArgs e)
    {
        OnFailed(e.Exception ?? new ClientException(e.Message));
        if (socket != null && IsSocketAlive(socket))
        {
            return;
        }
        ReleaseResources();
    }

    /// <summary>
    /// Ends both loops, detaches the socket and clears the session flags; safe to run twice.
    /// </summary>
    private void ReleaseResources()
    {
        inboundQueue?.Writer.TryComplete();
        dispatchQueue?.Writer.TryComplete();
        cancellation?.Cancel();
        if (socket != null)
        {
            socket.OnOpen -= HandleOpened;
            socket.OnClose -= HandleSocketClosed;
            socket.OnError -= HandleSocketError;
            socket.OnMessage -= HandleSocketMessage;
            socket = null;
        }
        isConnected = false;
        isReady = false;
    }

    /// <summary>
    /// Closes the socket normally; the close then arrives through HandleSocketClosed.
    /// </summary>
    public void CloseSocket()
    {
        WebSocketSharp.WebSocket webSocket = socket;
        if (webSocket != null)
        {
            CloseSocket(webSocket, CloseStatusCode.Normal, null);
        }
    }

    /// <summary>
    /// The name of the scene now on program; null when no answer came.
    /// </summary>
    private async Task<string> GetCurrentProgramSceneAsync()
    {
        ApiResponse response = await RequestAsync("GetCurrentProgramScene", null).ConfigureAwait(false);
        return response.ResponseData?.Value<string>("currentProgramSceneName");
    }
}
