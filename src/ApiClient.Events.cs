using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

public partial class ApiClient : IRequestClient
{
	/// <summary>
	/// Handles one pushed event. Type-specific handling runs first, then every event, recognised or
	/// not, is passed to received listeners with its type and data unchanged.
	/// </summary>
	private async Task HandleEventAsync(EventPayload payload)
	{
		string type = payload.Type;
		if (type == Module.p<string>(-702144827))
		{
			string key = payload.Data.Value<string>(Module.q<string>(-570654965));
			// Session data is replaced only when the reload returns items. On null the old state
			// stays and no messageArrived event is raised.
			SceneItemList items = await GetSceneItemListAsync(key, true);
			if (items != null)
			{
				// The previous state is captured before the overwrite so listeners get both the
				// old and new values.
				SessionState previous = this.sessionState;
				this.sessionState = PageBuilder.ToSessionState(items, key);
				// Each handler is copied to a local before the null check, so an unsubscribe
				// between check and call cannot cause a null invocation.
				EventHandler<MessageReceivedEventArgs> stateHandler = this.messageArrived;
				if (stateHandler != null)
				{
					stateHandler(this, new MessageReceivedEventArgs(previous, this.sessionState));
				}
			}
		}
		else if (type == Module.q<string>(-498353437))
		{
			string state = payload.Data.Value<string>(Module.s<string>(1807925395));
			if (state == Module.o<string>(247675636))
			{
				EventHandler initializedHandler = this.initialized;
				if (initializedHandler != null)
				{
					initializedHandler(this, EventArgs.Empty);
				}
			}
			else if (state == Module.r<string>(483805655))
			{
				EventHandler authenticatedHandler = this.authenticated;
				if (authenticatedHandler != null)
				{
					authenticatedHandler(this, EventArgs.Empty);
				}
			}
		}
		else if (type == Module.s<string>(1705289541))
		{
			string status = payload.Data.Value<string>(Module.r<string>(1748352291));
			if (status == Module.o<string>(247675636))
			{
				EventHandler faultedHandler = this.faulted;
				if (faultedHandler != null)
				{
					faultedHandler(this, EventArgs.Empty);
				}
			}
			else if (status == Module.r<string>(483805655))
			{
				EventHandler disconnectedHandler = this.disconnected;
				if (disconnectedHandler != null)
				{
					disconnectedHandler(this, EventArgs.Empty);
				}
			}
		}
		EventHandler<DataReceivedEventArgs> receivedHandler = this.received;
		if (receivedHandler != null)
		{
			receivedHandler(this, new DataReceivedEventArgs
			{
				Type = payload.Type,
				Data = payload.Data
			});
		}
	}

	private async Task<ApiResponse> ExecuteAsync(JObject body)
	{
		return await InvokeAsync(body).ConfigureAwait(false);
	}

	private async Task<ApiResponse> ExecuteJsonAsync(string json)
	{
		JObject body = JObject.Parse(json);
		return await InvokeAsync(body).ConfigureAwait(false);
	}

	public async Task RefreshAsync(int step)
	{
		string requestType = Module.p<string>(-1510592579);
		// Steps 1–3 pick specific request types. Any other value, including zero or negative,
		// keeps the default set above.
		if (step == 1)
		{
			requestType = Module.p<string>(-141257615);
		}
		else if (step == 2)
		{
			requestType = Module.o<string>(1585941916);
		}
		else if (step == 3)
		{
			requestType = Module.r<string>(-885497725);
		}
		await RequestAsync(requestType, null).ConfigureAwait(false);
	}
}
