using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Threading.Channels;
using System.Threading.Tasks;

public partial class ApiClient : IRequestClient
{
        /// <summary>
        /// Single consumer of inboundQueue: request replies complete their pending tasks here, and
        /// every other message kind is forwarded to dispatchQueue.
        /// </summary>
        private async Task HandleMessagesTaskAsync()
		{
			while (await inboundQueue.Reader.WaitToReadAsync())
			{
                while (inboundQueue.Reader.TryRead(out var messageContext))
                {
	                if (messageContext.Kind == MessageKind.RequestResponse)
	                {
		                await TryHandleMessageAsync(messageContext.Payload);
	                }
	                else
	                {
						// When dispatchQueue is null, non-reply messages are dropped.
						dispatchQueue?.Writer.TryWrite(messageContext);
	                }
                }
			}
		}

		private async Task HandleEventAsync(JObject payload)
		{
			var eventPayload = payload.ToObject<EventPayload>();
			HandleEventAsync(eventPayload);
		}

        private async Task ReidentifyClientAsync(JObject sessionParameters)
        {
	        isConnected = true;
	        var negotiatedRpcVersion = sessionParameters.Value<int>(Module.s<string>(1334204267));
	        var identifyData = new JObject();
	        identifyData[Module.q<string>(927509655)] = negotiatedRpcVersion;
	        identifyData[Module.s<string>(1128932559)] = true;
	        var authentication = sessionParameters.SelectToken(Module.o<string>(-1272429825));
	        if (authentication != null)
	        {
		        if (!JsonTokenHelpers.IsNullOrEmpty(authentication))
		        {
			        var challenge = authentication[Module.r<string>(1853109035)];
			        var salt = authentication[Module.s<string>(-576418817)];
			        // Two-stage SHA-256: password is concatenated with the salt and
			        // hashed, then that Base64 result is concatenated with the challenge and
			        // hashed again. Both stages must keep this order to match the server's
			        // expectation.
			        var base64Secret = Sha256Base64Hasher.ComputeHash(password + salt?.ToString());
			        var base64Response = Sha256Base64Hasher.ComputeHash(base64Secret + challenge?.ToString());
			        identifyData[Module.p<string>(544701866)] = base64Response;
		        }
	        }
	        // Event subscription mask sent with the reply; 2047 has the low eleven bits set.
	        identifyData[Module.s<string>(-1973862631)] = 2047;

	        await NotifyAsync(identifyData);
        }

		private async Task StartSessionAsync()
		{
			isReady = true;
			await GetSessionStateAsync(true).ConfigureAwait(false);
			OnConnected();
		}

		private async Task TryHandleMessageAsync(JObject obj)
		{
			var messageId = obj.Value<string>(Module.r<string>(1695973919));

			// Replies with no matching pending entry, or already removed, are ignored; TryRemove
			// ensures each pending task is completed at most once.
			if (pendingRequests.TryRemove(messageId, out var tcs))
				tcs.SetResult(obj);
		}
}
