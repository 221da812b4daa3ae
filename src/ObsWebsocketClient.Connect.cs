using System;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Serilog;
using WebSocketSharp;

/// <summary>
/// Websocket adapter from OBS Websocket v5 protocol.
/// </summary>
public partial class ObsWebsocketClient : IRequestClient
{
    /// <exception cref="Exception"/>
    private async Task<bool> Authenticate(string passwd, IRequestContext hello)
    {
        // The salt is appended to the password and hashed, then the challenge is appended to that
        // result and hashed again; both steps go through Sha256Base64Hasher, so the order of
        // concatenation matters.
        string response = Sha256Base64Hasher.ComputeHash(Sha256Base64Hasher.ComputeHash(passwd + hello.Salt) + hello.Challenge);

        var json = new JObject
        {
            { "", response },
        };

        try
        {
            // The hashed response must be sent before GetSessionStateAsync(true), and IsConnected becomes
            // true only if both calls complete.
            await FetchJsonAsync2("", json).ConfigureAwait(false);
            await GetSessionStateAsync(true).ConfigureAwait(false);

            IsConnected = true;
        }
        catch (ProtocolException)
        {
            // A ProtocolException leaves the client disconnected and closing; disconnect
            // subscribers hear of it before the socket is closed. Other exceptions propagate to
            // the caller.
            IsConnected = false;
            isClosing = true;
            log.Error("");
            var handler = this.disconnectedHandler;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }

            this.CloseSocket();
        }

        return IsConnected;
    }

    /// <summary>
    /// Initializes websocket connector.
    /// </summary>
    /// <exception cref="Exception"/>
    public async Task<bool> Connect(string password, string host, int port)
    {
        IsOpen = false;
        IsConnected = false;
        isClosing = false;
        authToken = password;
        endpointHost = host;
        endpointPort = port;
        isConnecting = true;
        log.Debug("" + Endpoint + "");
        var openHandler = this.openedHandler;
        if (openHandler != null)
        {
            openHandler(this, EventArgs.Empty);
        }

        // A socket from an earlier Connect is released, then closed, so none of its events reach
        // the new connection.
        WebSocket previous = socket;
        this.HandleFailure();
        previous?.Close();
        cancelSource = new CancellationTokenSource();
        try
        {
            messageChannel = Channel.CreateUnbounded<string>(new UnboundedChannelOptions()
            {
                SingleReader = true,
            });
            socket = new WebSocket(Endpoint);
            // The reader task is started before the handlers are attached and ConnectAsync runs,
            // so it is already waiting when the first message arrives.
            Task.Factory.StartNew(new Func<Task>(ReadMessagesAsync), TaskCreationOptions.LongRunning);
            socket.OnOpen += OnSocketOpen;
            socket.OnClose += OnSocketClose;
            socket.OnError += OnSocketError;
            socket.OnMessage += OnSocketMessage;
            // WebSocketSharp's ConnectAsync relies on delegate BeginInvoke, which .NET does not support.
            Task.Run(new Action(socket.Connect));
        }
        catch (Exception ex)
        {
            EventHandler<Exception> eventHandler = this.ErrorRaised;
            if (eventHandler != null)
            {
                eventHandler(this, ex);
            }
            this.HandleFailure();
            isConnecting = false;
            return false;
        }
        isConnecting = false;
        return true;
    }
}
