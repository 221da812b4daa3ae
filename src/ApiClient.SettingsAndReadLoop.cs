using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Serilog;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Channels;
using System.Threading.Tasks;
using WebSocketSharp;

public partial class ApiClient : IRequestClient
{
    /// <summary>
    /// Requests the server's versions and supported image formats, caches the result in
    /// State, and returns it; returns null without touching the cache when no response
    /// arrives.
    /// </summary>
    public async Task<ClientSettings> GetSettingsAsync()
    {
        ApiResponse response = await RequestAsync(Module.r<string>(713894246), null).ConfigureAwait(false);
        if (response == null || response.ResponseData == null)
        {
            return null;
        }

        string websocketVersion = response.ResponseData.Value<string>(Module.q<string>(-710216154));
        string studioVersion = response.ResponseData.Value<string>(Module.r<string>(-748937712));
        ClientSettings settings = new ClientSettings
        {
            ObsWebsocketVersion = websocketVersion,
            ObsStudioVersion = studioVersion,
            SupportedImageFormats = new List<string>()
        };

        JToken token;
        // SupportedImageFormats keeps its empty list unless the field is present and is a JSON array, so callers
        // never see null SupportedImageFormats.
        if (response.ResponseData.TryGetValue(Module.r<string>(-1355021844), out token) && token.Type == JTokenType.Array)
        {
            settings.SupportedImageFormats = token.ToObject<List<string>>();
        }

        State = settings;
        return settings;
    }

    private async Task ReadLoopAsync()
    {
        // Outer wait blocks until data is available and ends only when the channel is completed;
        // the inner loop drains everything already queued. Kinds not listed are skipped.
        while (await dispatchQueue.Reader.WaitToReadAsync())
        {
            QueuedMessage message;
            while (dispatchQueue.Reader.TryRead(out message))
            {
                switch (message.Kind)
                {
                    case MessageKind.Hello:
                        await ReidentifyClientAsync(message.Payload);
                        break;
                    case MessageKind.Identified:
                        await StartSessionAsync();
                        break;
                    case MessageKind.Event:
                        await HandleEventAsync(message.Payload);
                        break;
                    case MessageKind.RequestBatchResponse:
                        await CompleteRequestAsync(message.Payload);
                        break;
                }
            }
        }
    }
}
