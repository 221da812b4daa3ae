/*
 * Routes incoming event messages to the client's own events: a few event types raise a dedicated
 * event, and every event, matched or not, is then passed on through Notified with its type and raw
 * data. The other methods raise the connection's opened, closed and error events.
 */
using System;
using System.Net.WebSockets;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;

public partial class ObsWebsocketClient : IRequestClient
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	protected void StorePage(string eventType, JObject eventData)
	{
		switch (eventType)
		{
		case "CurrentProgramSceneChanged":
		{
			// Keep the old state before it is replaced, so handlers receive both the old and the
			// new state.
			SessionState previousState = receiveState;
			PageResult page = new PageResult(eventData);
			receiveState = MessageDecoder.ToSceneTreeFromCollection(page);
			messageReceivedHandler?.Invoke(this, new MessageReceivedEventArgs(previousState, receiveState));
			break;
		}
		case "InputMuteStateChanged":
			Disconnected?.Invoke(this, EventArgs.Empty);
			break;
		case "StreamStateChanged":
			Connecting?.Invoke(this, EventArgs.Empty);
			break;
		case "Identify":
			Heartbeat?.Invoke(this, EventArgs.Empty);
			break;
		case "Identified":
			Idle?.Invoke(this, EventArgs.Empty);
			break;
		}
		// This runs after the switch for every event type, including types that no case matches.
		Notified?.Invoke(this, new DataReceivedEventArgs
		{
			Type = eventType,
			Data = eventData
		});
	}

	public void OnConnected()
	{
		Opened?.Invoke(this, EventArgs.Empty);
	}

	private void RaiseClosed(WebSocketCloseStatus closeStatus)
	{
		Closed?.Invoke(this, closeStatus);
	}

	private void RaiseError(Exception error)
	{
		if (ErrorRaised != null)
		{
			ErrorRaised(this, error);
		}
	}
}
