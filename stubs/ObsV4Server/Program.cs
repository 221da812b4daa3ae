// Stand-in for an obs-websocket 4 server (OBS Studio with the version 4 plug-in), which no package
// serves. It listens on 127.0.0.1 at the port given as its only argument and answers each message
// as that protocol does for what the client can send: a message that is not a JSON object, or that
// lacks "request-type" or "message-id", gets the protocol's error answer. It serves no request type.
using System;
using System.Net;
using System.Reflection;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebSocketSharp;
using WebSocketSharp.Server;

public class ObsV4StandIn : WebSocketBehavior
{
    // WebSocketSharp hands a message that arrives while the socket opens to a delegate's
    // BeginInvoke, which .NET does not support, so such messages are taken from its queue here.
    protected override void OnOpen()
    {
        MethodInfo dequeue = typeof(WebSocket).GetMethod("dequeueFromMessageEventQueue", BindingFlags.NonPublic | BindingFlags.Instance);
        MessageEventArgs queued;
        while ((queued = (MessageEventArgs)dequeue.Invoke(Context.WebSocket, null)) != null)
        {
            OnMessage(queued);
        }
    }

    protected override void OnMessage(MessageEventArgs e)
    {
        Send(Answer(e.Data).ToString(Formatting.None));
    }

    public static JObject Answer(string message)
    {
        JObject request;
        try
        {
            request = JObject.Parse(message);
        }
        catch (JsonReaderException)
        {
            return Error(null, "invalid JSON payload");
        }
        string messageId = request.Value<string>("message-id");
        if (messageId == null || request["request-type"] == null)
        {
            return Error(messageId, "missing request parameters");
        }
        return Error(messageId, "invalid request type");
    }

    private static JObject Error(string messageId, string error)
    {
        JObject answer = new JObject();
        if (messageId != null)
        {
            answer["message-id"] = messageId;
        }
        answer["status"] = "error";
        answer["error"] = error;
        return answer;
    }

    public static WebSocketServer Start(int port)
    {
        WebSocketServer server = new WebSocketServer(IPAddress.Loopback, port);
        server.AddWebSocketService<ObsV4StandIn>("/");
        server.Start();
        return server;
    }

    public static void Main(string[] args)
    {
        int port = int.Parse(args[0]);
        Start(port);
        Console.WriteLine("obs-websocket 4 stand-in listening on ws://127.0.0.1:{0}", port);
        Thread.Sleep(Timeout.Infinite);
    }
}
