/*
 * Runs the connection handshake and sends requests over this client. InitializeSession reads the
 * hello message, authenticates when required, then marks the client connected, stores the next
 * received message as Settings and raises OnConnected.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

public partial class ObsWebsocketClient : IRequestClient
{
	/// <summary>
	/// async void, so exceptions from the handshake are not observable by callers; IsOpen is set
	/// before any await so the session counts as running during the handshake.
	/// </summary>
	private async void InitializeSession()
	{
		IsOpen = true;
		IRequestContext context = await ReceiveHelloAsync();
		if (context.RequiresAuthentication)
		{
			if (!await Authenticate(authToken, context).ConfigureAwait(false))
			{
				// On failed authentication IsOpen stays true, IsConnected stays false and
				// OnConnected is not raised.
				return;
			}
		}
		IsConnected = true;
		Settings = await ReceiveAsync().ConfigureAwait(false);
		OnConnected();
	}

	public async Task SendModeRequestAsync(int phase)
	{
		// Phase 1 selects one request type; any other value, including 0 or negatives, selects the
		// other.
		string requestType = phase == 1 ? Module.r<string>(564224838) : Module.o<string>(673012954);
		await FetchJsonAsync2(requestType, null).ConfigureAwait(false);
	}

	public async Task<bool> SendAndCheckAsync(string firstValue, int index, string secondValue, string tag)
	{
		JObject request = new JObject();
		request.Add(Module.o<string>(85145088), firstValue);
		request.Add(Module.o<string>(991042469), index);
		// Only one of the two is sent: tag is used only when secondValue is null or empty.
		if (string.IsNullOrEmpty(secondValue))
		{
			request.Add(Module.o<string>(-866401140), tag);
		}
		else
		{
			request.Add(Module.s<string>(-1271150225), secondValue);
		}
		ApiResponse result = await FetchJsonAsync2(Module.r<string>(-198994410), request).ConfigureAwait(false);
		// True only if the response has the first key and the value read under the second key
		// matches the expected text, ignoring case.
		return result.ResponseData.ContainsKey(Module.o<string>(721204118)) && string.Equals(Module.q<string>(1246966969), result.ResponseData.Value<string>(Module.s<string>(-1358270931)), StringComparison.OrdinalIgnoreCase);
	}

	private async Task<PageResult> GetPageResultAsync()
	{
		ApiResponse result = await FetchJsonAsync2(Module.o<string>(1144594489), null).ConfigureAwait(false);
		return new PageResult(result.ResponseData);
	}
}
