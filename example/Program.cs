// Connects one client to a websocket server and prints what goes out, what comes in and the close.
//   obs-websocket 5 (OBS 29):       dotnet run --project example -- HOST PORT [PASSWORD]
//   obs-websocket 4 (the stand-in): dotnet run --project example -- --v4 HOST PORT [PASSWORD]
using System;
using System.Linq;
using System.Threading;

bool v4 = args.Length > 0 && args[0] == "--v4";
string[] rest = v4 ? args.Skip(1).ToArray() : args;
string host = rest[0];
int port = int.Parse(rest[1]);
string password = rest.Length > 2 ? rest[2] : string.Empty;
ManualResetEventSlim closed = new ManualResetEventSlim();

if (v4)
{
    ObsWebsocketClient client = new ObsWebsocketClient();
    ManualResetEventSlim answered = new ManualResetEventSlim();
    client.reconnectingHandler += (_, message) => Console.WriteLine("out: " + message);
    client.readyHandler += (_, message) => { Console.WriteLine("in: " + message); answered.Set(); };
    client.ErrorRaised += (_, error) => Console.WriteLine("error: " + error?.Message);
    client.Closed += (_, status) => { Console.WriteLine("closed: " + status); closed.Set(); };
    client.Connect(password, host, port).Wait();
    answered.Wait(TimeSpan.FromSeconds(10));
    client.CloseSocket();
}
else
{
    ApiClient client = new ApiClient();
    client.OnOpen += (_, _) => Console.WriteLine("connecting to ws://{0}:{1}", host, port);
    client.EventLogDebug += (_, message) => Console.WriteLine("in: " + message);
    client.EventLogColor += (_, message) => Console.WriteLine("out: " + message);
    client.OnError += (_, error) => Console.WriteLine("error: " + error?.Message);
    client.DetailedOnClose += (_, status) => { Console.WriteLine("closed: " + (int)status + " " + status); closed.Set(); };
    client.ConnectAsync(password, host, port).Wait();
    if (!closed.Wait(TimeSpan.FromSeconds(30)))
    {
        client.CloseSocket();
    }
}
closed.Wait(TimeSpan.FromSeconds(10));
