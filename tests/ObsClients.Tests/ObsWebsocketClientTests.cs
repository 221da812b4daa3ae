using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net.WebSockets;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebSocketSharp.Server;
using Xunit;

public class ObsWebsocketClientTests
{
    private sealed class Session : IDisposable
    {
        public readonly ObsWebsocketClient Client = new ObsWebsocketClient();
        public readonly BlockingCollection<JObject> Sent = new BlockingCollection<JObject>();
        public readonly BlockingCollection<JObject> Answers = new BlockingCollection<JObject>();
        public readonly BlockingCollection<WebSocketCloseStatus> Closed = new BlockingCollection<WebSocketCloseStatus>();
        private readonly WebSocketServer server;

        public Session()
        {
            int port = LoopbackServer.FreePort();
            server = ObsV4StandIn.Start(port);
            Client.reconnectingHandler += (_, message) => Sent.Add((JObject)message);
            Client.readyHandler += (_, message) => Answers.Add((JObject)message);
            Client.Closed += (_, status) => Closed.Add(status);
            Client.Connect("", "127.0.0.1", port).Wait();
            Assert.True(HasValue(Next(Sent), "GetAuthRequired"));
        }

        public static T Next<T>(BlockingCollection<T> items)
        {
            Assert.True(items.TryTake(out T item, TimeSpan.FromSeconds(10)));
            return item;
        }

        public void Dispose() => server.Stop();
    }

    private static bool HasValue(JToken message, string value)
    {
        return message.Children<JProperty>().Any(p => p.Value.ToString() == value);
    }

    [Fact]
    public void ConnectSendsTheFirstRequestReadsTheAnswerAndCloseSocketCloses()
    {
        using Session session = new Session();

        JObject answer = Session.Next(session.Answers);
        Assert.Equal("error", answer.Value<string>("status"));
        Assert.Equal("missing request parameters", answer.Value<string>("error"));

        session.Client.CloseSocket();
        Assert.Equal(WebSocketCloseStatus.NormalClosure, Session.Next(session.Closed));
        Assert.False(session.Client.IsConnected);
    }

    [Fact]
    public async Task ARefusedConnectionIsReportedAsAnUncleanCloseAndABadHostFailsAtOnce()
    {
        ObsWebsocketClient client = new ObsWebsocketClient();
        BlockingCollection<WebSocketCloseStatus> closed = new BlockingCollection<WebSocketCloseStatus>();
        client.Closed += (_, status) => closed.Add(status);

        Assert.True(await client.ConnectAsync("127.0.0.1", LoopbackServer.FreePort(), ""));
        Assert.Equal(WebSocketCloseStatus.InternalServerError, Session.Next(closed));
        Assert.False(await client.Connect("", "no host", 4444));
    }

    [Fact]
    public async Task ConnectingAgainClosesTheEarlierSocket()
    {
        using LoopbackServer first = new LoopbackServer(null);
        using LoopbackServer second = new LoopbackServer(null);
        ObsWebsocketClient client = new ObsWebsocketClient();
        await client.Connect("", "127.0.0.1", first.Port);
        Assert.Contains("GetAuthRequired", first.Next());

        await client.Connect("", "127.0.0.1", second.Port);

        Assert.Equal("closed", first.Next());
        Assert.Contains("GetAuthRequired", second.Next());
    }

    [Fact]
    public async Task SendPassesARawMessageOnWithAnIdAndRejectsTextThatIsNoObject()
    {
        using Session session = new Session();

        _ = session.Client.Send("{\"request-type\":\"GetVersion\"}");
        JObject sent = Session.Next(session.Sent);
        Assert.Equal("GetVersion", sent.Value<string>("request-type"));
        Assert.Equal(16, sent.Properties().Single(p => p.Name != "request-type").Value.ToString().Length);

        await Assert.ThrowsAsync<JsonReaderException>(() => session.Client.Send("[1]"));
    }

    [Fact]
    public async Task WithoutASessionScenesAreEmptyAndTheStateIsCachedUntilRefreshed()
    {
        ObsWebsocketClient client = new ObsWebsocketClient();

        BatchResult scenes = await client.GetSceneListAsync();
        Assert.Null(scenes.CurrentSceneName);
        Assert.Empty(scenes.SceneStates);
        Assert.Null(await client.FindItemAsync("Scene"));

        SessionState first = await client.GetSessionStateAsync(false);
        Assert.Same(first, await client.GetSessionStateAsync(false));
        Assert.NotSame(first, await client.GetSessionStateAsync(true));
    }

    [Fact]
    public async Task VisibilityRequestsCarryTheSceneOnlyWhenItIsNamed()
    {
        using Session session = new Session();

        _ = session.Client.SetSourceVisibility("Scene", "Camera", false);
        JObject named = Session.Next(session.Sent);
        Assert.True(HasValue(named, "SetSceneItemRender"));
        Assert.Equal("Scene", named.Value<string>("scene-name"));
        Assert.Equal("Camera", named.Value<string>("source"));
        Assert.False(named.Value<bool>("render"));

        _ = session.Client.ChangeSceneItemVisibility("", "Camera", 0);
        JObject unnamed = Session.Next(session.Sent);
        Assert.Null(unnamed["scene-name"]);
        Assert.True(unnamed.Value<bool>("render"));

        Assert.False(await new ObsWebsocketClient().VerifyAndSubmit("Mic", 1, null, 2));
    }

    [Fact]
    public async Task SourceSettingsGoOutNestedAndARelativeUrlIsRefused()
    {
        using Session session = new Session();

        _ = session.Client.SetSourceFile("Media", null, true, "/clips/a.mp4");
        JObject sent = Session.Next(session.Sent);
        Assert.True(HasValue(sent, "Media"));
        JObject settings = sent.Properties().Select(p => p.Value).OfType<JObject>().Single();
        Assert.True(HasValue(settings, "/clips/a.mp4"));
        Assert.True(HasValue(settings, "True"));

        await Assert.ThrowsAsync<InvalidOperationException>(() => session.Client.SetSourceUrl("Browser", null, new Uri("page.html", UriKind.Relative)));
    }

    [Fact]
    public void OutputRequestsPickTheirTypeAndFields()
    {
        using Session session = new Session();

        _ = session.Client.SendField(2);
        Assert.True(HasValue(Session.Next(session.Sent), "request-2"));
        _ = session.Client.SendField(9);
        Assert.True(HasValue(Session.Next(session.Sent), "request-default"));
        _ = session.Client.LoadFlagsAsync();
        Assert.Equal(2, Session.Next(session.Sent).Properties().Count());

        _ = session.Client.ReportMetric("", "text", 5, false);
        JObject report = Session.Next(session.Sent);
        Assert.True(HasValue(report, "report-request"));
        Assert.Equal(5d, report.Value<double>("value-key"));
        Assert.Null(report["name-key"]);
    }

    private class PageStore : ObsWebsocketClient
    {
        public void Store(string eventType, JObject eventData) => StorePage(eventType, eventData);
    }

    [Fact]
    public void ASceneChangeReplacesTheStateAndEveryEventIsPassedOn()
    {
        PageStore client = new PageStore();
        MessageReceivedEventArgs change = null;
        int idle = 0;
        DataReceivedEventArgs notified = null;
        client.messageReceivedHandler += (_, e) => change = e;
        client.Idle += (_, _) => idle++;
        client.Notified += (_, e) => notified = e;

        client.Store("CurrentProgramSceneChanged", JObject.Parse("{\"name\":\"Live\",\"sources\":[{\"name\":\"Camera\",\"render\":true}]}"));
        Assert.Null(change.OldScene);
        Assert.Equal("Live", change.Scene.Name);
        Assert.Equal("Camera", change.Scene.Entries.Single().SourceName);

        client.Store("Identified", new JObject());
        Assert.Equal(1, idle);
        Assert.Equal("Identified", notified.Type);
    }
}
