using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using WebSocketSharp;
using WebSocketSharp.Server;

/// <summary>
/// A websocket server on 127.0.0.1 for the tests: it greets each client with a fixed text, keeps
/// what it receives (and "closed" when a client goes), and sends or closes on the test's word.
/// </summary>
public sealed class LoopbackServer : IDisposable
{
    public const string Hello = "{\"op\":0,\"d\":{\"obsWebSocketVersion\":\"5.1.0\",\"rpcVersion\":1}}";

    private readonly WebSocketServer server;
    private Session session;

    public BlockingCollection<string> Received { get; } = new BlockingCollection<string>();

    public int Port { get; } = FreePort();

    public LoopbackServer(string greeting)
    {
        server = new WebSocketServer(IPAddress.Loopback, Port);
        server.AddWebSocketService<Session>("/", s => { s.Owner = this; s.Greeting = greeting; });
        server.Start();
    }

    public static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public string Next(double seconds = 10)
    {
        return Received.TryTake(out string message, TimeSpan.FromSeconds(seconds)) ? message : null;
    }

    public void Send(string text) => session.Push(text);

    public void Close(ushort code) => session.CloseWith(code);

    public void Dispose() => server.Stop();

    private class Session : WebSocketBehavior
    {
        public LoopbackServer Owner;
        public string Greeting;

        protected override void OnOpen()
        {
            Owner.session = this;
            if (Greeting != null)
            {
                Send(Greeting);
            }
            // A client's first message can arrive while the socket opens.
            ApiClient.TakeQueuedMessages(Context.WebSocket, (_, e) => OnMessage(e));
        }

        protected override void OnMessage(MessageEventArgs e) => Owner.Received.Add(e.Data);

        protected override void OnClose(CloseEventArgs e) => Owner.Received.Add("closed");

        public void Push(string text) => Send(text);

        public void CloseWith(ushort code) => Context.WebSocket.Close(code, "closed by the test");
    }
}
