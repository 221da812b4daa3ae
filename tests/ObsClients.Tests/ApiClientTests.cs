using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

public class ApiClientTests
{
    private static async Task<(ApiClient, LoopbackServer)> Connected()
    {
        LoopbackServer server = new LoopbackServer(LoopbackServer.Hello);
        ApiClient client = new ApiClient();
        await client.ConnectAsync("", "127.0.0.1", server.Port);
        Assert.NotNull(server.Next());
        return (client, server);
    }

    private static List<string> Take(BlockingCollection<string> events, string last)
    {
        List<string> seen = new List<string>();
        while (events.TryTake(out string e, TimeSpan.FromSeconds(10)))
        {
            seen.Add(e);
            if (e == last)
            {
                break;
            }
        }
        return seen;
    }

    [Fact]
    public async Task ConnectAnswersTheHelloWithAnIdentifyAndReportsTheClose()
    {
        using LoopbackServer server = new LoopbackServer(LoopbackServer.Hello);
        ApiClient client = new ApiClient();
        BlockingCollection<string> events = new BlockingCollection<string>();
        client.OnOpen += (_, _) => events.Add("open");
        client.EventLogDebug += (_, message) => events.Add("in " + ((JObject)message).Value<int>("op"));
        client.EventLogColor += (_, _) => events.Add("out");
        client.OnClose += (_, _) => events.Add("close");
        client.DetailedOnClose += (_, status) => events.Add("status " + (int)status);

        Assert.True(await client.ConnectAsync("", "127.0.0.1", server.Port));
        JObject identify = JObject.Parse(server.Next());
        Assert.Contains("2047", identify["d"].Values().Select(v => v.ToString()));
        Assert.True(client.IsConnected);
        server.Close(4006);

        Assert.Equal(new[] { "open", "in 0", "out", "close", "status 4006" }, Take(events, "status 4006"));
        Assert.False(client.IsConnected);
    }

    [Fact]
    public async Task ARefusedConnectionEndsWithAnAbnormalCloseAndABadHostFailsAtOnce()
    {
        ApiClient client = new ApiClient();
        BlockingCollection<string> events = new BlockingCollection<string>();
        client.OnClose += (_, _) => events.Add("close");
        client.DetailedOnClose += (_, status) => events.Add("status " + (int)status);

        await client.ConnectAsync("", "127.0.0.1", LoopbackServer.FreePort());

        Assert.Equal(new[] { "close", "status 1006" }, Take(events, "status 1006"));
        Assert.False(await client.ConnectAsync("", "no host", 4455));
    }

    [Fact]
    public async Task ConnectingAgainClosesTheEarlierSocket()
    {
        (ApiClient client, LoopbackServer first) = await Connected();
        using (first)
        using (LoopbackServer second = new LoopbackServer(LoopbackServer.Hello))
        {
            await client.ConnectAsync("", "127.0.0.1", second.Port);

            Assert.Equal("closed", first.Next());
            Assert.NotNull(second.Next());
        }
    }

    [Fact]
    public async Task ReconnectRaisesReconnectingThenReconnected()
    {
        ApiClient client = new ApiClient();
        List<string> events = new List<string>();
        client.OnReconnecting += (_, _) => events.Add("reconnecting");
        client.OnReconnected += (_, _) => events.Add("reconnected");

        Assert.True(await client.Reconnect(1));
        Assert.Equal(new[] { "reconnecting", "reconnected" }, events);
    }

    [Fact]
    public async Task SendJsonSendsTheRequestAsOpcode6WithARequestId()
    {
        (ApiClient client, LoopbackServer server) = await Connected();
        using (server)
        {
            _ = client.SendJsonAsync(new JObject { ["requestType"] = "GetVersion" });

            JObject sent = JObject.Parse(server.Next());
            Assert.Equal(6, sent.Value<int>("op"));
            JObject data = (JObject)sent["d"];
            Assert.Equal("GetVersion", data.Value<string>("requestType"));
            Assert.Equal(16, data.Properties().Single(p => p.Name != "requestType").Value.ToString().Length);
        }
    }

    [Fact]
    public async Task ADisconnectedClientSendsNothingAndReturnsEmptyResponses()
    {
        ApiClient client = new ApiClient();

        Assert.Null((await client.RequestAsync("GetVersion", null)).ResponseData);
        Assert.Null(await client.GetSettingsAsync());
        Assert.Null((await client.InvokeAsync(new JObject())).Results);
        Assert.Null((await client.SendJsonAsync("{\"requestType\":\"GetVersion\"}")).ResponseData);
        await Assert.ThrowsAsync<JsonReaderException>(() => client.SendJsonAsync("not json"));
    }

    [Theory]
    [InlineData("GetSettingsAsync")]
    [InlineData("GetScenesAsync")]
    [InlineData("FlipBothAxesAsync")]
    [InlineData("GetAccountAsync")]
    [InlineData("SendModeRequestAsync")]
    [InlineData("CloseFiltersAsync")]
    [InlineData("ProcessItemAsync")]
    public async Task ConnectedRequestsStopAtTheHiddenBatchKeysBeforeSending(string job)
    {
        (ApiClient client, LoopbackServer server) = await Connected();
        using (server)
        {
            Func<Task> call = job switch
            {
                "GetSettingsAsync" => () => client.GetSettingsAsync(),
                "GetScenesAsync" => () => client.GetScenesAsync(),
                "FlipBothAxesAsync" => () => client.FlipBothAxesAsync("Scene", "Camera"),
                "GetAccountAsync" => () => client.GetAccountAsync("Mic"),
                "CloseFiltersAsync" => () => client.CloseFiltersAsync("Mic"),
                "ProcessItemAsync" => () => client.ProcessItemAsync("Mic", "Gain"),
                _ => () => client.SendModeRequestAsync(1),
            };

            await Assert.ThrowsAsync<ArgumentException>(call);
            Assert.Null(server.Next(0.3));
        }
    }

    [Fact]
    public async Task CurrentSceneIsReadFromTheReplyTextAndNoSceneListGivesAnEmptyResult()
    {
        ApiClient client = new ApiClient();

        Assert.Equal("Scene 2", await client.GetCurrentScene("{\"name\":\"Scene 2\",\"sources\":[]}"));
        Assert.Empty(await client.GetSceneList());
        BatchResult scenes = await client.GetScenesAsync();
        Assert.Null(scenes.CurrentSceneName);
        Assert.Null(scenes.SceneStates);
    }

    [Fact]
    public async Task WithoutASceneItemListNoItemIsFound()
    {
        ApiClient client = new ApiClient();

        Assert.Null(await client.GetSceneItemListAsync("Scene", true));
        Assert.Null(await client.FindSceneItemAsync("Scene", "Camera"));
        await client.FetchRecordsAsync("Scene");
        Assert.Null(await client.EnableRandomHiddenItemAsync("Scene"));
    }

    [Fact]
    public async Task ItemStateChangesNeedTheItemButAnUpdateByIdDoesNot()
    {
        ApiClient client = new ApiClient();

        Assert.False(await client.TryAddState("Scene", "Camera", 2));
        Assert.False(await client.TryRemoveState("Scene", "Camera", true));
        Assert.True(await client.TryUpdateState("Scene", 3, true));
    }

    [Fact]
    public async Task AnEmptySourceNameListsNoFiltersWithoutARequestAndNoReplyFindsNone()
    {
        ApiClient client = new ApiClient();

        Assert.Null((await client.GetFilterListAsync("")).Filters);
        Assert.Empty(await client.GetRecordsAsync(null));
        Assert.Empty(await client.GetRecordsAsync("Mic"));
        Assert.False(await client.SetFilterStateAsync("Mic", "Gain", 1));
    }

    [Fact]
    public async Task InputRequestsGoOutAsOpcode6()
    {
        (ApiClient client, LoopbackServer server) = await Connected();
        using (server)
        {
            _ = client.GetMicrophoneInfo("Mic");
            JObject microphone = (JObject)JObject.Parse(server.Next())["d"];
            Assert.Equal("GetInputSettings", microphone.Value<string>("requestType"));
            Assert.Equal("Mic", microphone["requestData"].Value<string>("inputName"));

            _ = client.GetSourcesList();
            JObject sources = JObject.Parse(server.Next());
            Assert.Equal(6, sources.Value<int>("op"));
            Assert.Equal("GetSourcesList", sources["d"].Value<string>("request-type"));
        }
    }

    [Fact]
    public async Task EveryPushedEventReachesTheReceivedHandlers()
    {
        (ApiClient client, LoopbackServer server) = await Connected();
        using (server)
        {
            BlockingCollection<DataReceivedEventArgs> received = new BlockingCollection<DataReceivedEventArgs>();
            client.received += (_, e) => received.Add(e);

            server.Send("{\"op\":5,\"d\":{\"eventType\":\"SceneCreated\",\"eventIntent\":4,\"eventData\":{\"sceneName\":\"New\"}}}");

            Assert.True(received.TryTake(out DataReceivedEventArgs e, TimeSpan.FromSeconds(10)));
            Assert.Equal("SceneCreated", e.Type);
            Assert.Equal("New", e.Data.Value<string>("sceneName"));
        }
    }
}
