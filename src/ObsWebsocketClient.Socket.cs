/*
 * Runs one WebSocketSharp connection, with handlers for the socket's open, message, error and
 * close events. Incoming frames become text and are written to messageChannel. HandleFailure is
 * the shared teardown. It completes the channel, cancels cancelSource, unhooks all four handlers
 * and clears socket, receiveState and the open and connected flags. The close and error paths both
 * run it before raising Closed.
 */
using System;
using System.Net.WebSockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using WebSocketSharp;
using CloseEventArgs = WebSocketSharp.CloseEventArgs;
using WebSocket = WebSocketSharp.WebSocket;

public partial class ObsWebsocketClient : IRequestClient
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void CloseSocket()
	{
		if (socket != null)
		{
			try
			{
				// A close event handled during Close can run HandleFailure, which nulls socket, so
				// the field is copied to a local and checked before CloseAsync.
				socket.Close(CloseStatusCode.Normal, Module.p<string>(1600710158));
				WebSocket webSocket = socket;
				if (webSocket != null)
				{
					webSocket.CloseAsync();
				}
			}
			catch
			{
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnSocketClose(object sender, CloseEventArgs e)
	{
		HandleFailure();
		log.Debug(Module.s<string>(647453857));
		// While isClosing is set, no Closed event is raised. Otherwise a clean close maps to
		// NormalClosure and any other close to InternalServerError.
		if (!isClosing)
		{
			RaiseClosed(e.WasClean ? WebSocketCloseStatus.NormalClosure : WebSocketCloseStatus.InternalServerError);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnSocketError(object sender, ErrorEventArgs e)
	{
		string messageTemplate = Module.q<string>(-1719648098);
		string detail = e.Exception?.Message ?? e.Message;
		log.Error(e.Exception, string.Concat(messageTemplate, detail, Module.r<string>(-15640504)));
		RaiseError(e.Exception);
		// An error on a live socket is only logged and raised. Teardown and Closed follow only
		// once the connection is gone.
		if (socket.IsAlive)
		{
			return;
		}
		HandleFailure();
		log.Debug(Module.p<string>(-1871597397));
		RaiseClosed(WebSocketCloseStatus.InternalServerError);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnSocketMessage(object sender, MessageEventArgs e)
	{
		string text = string.Empty;
		if (e.IsText)
		{
			text = e.Data;
		}
		else if (e.IsBinary)
		{
			// ASCII decoding turns each byte above 127 into '?', so 0xC3 0xA9 becomes "??" rather
			// than failing.
			text = Encoding.ASCII.GetString(e.RawData);
		}
		log.Verbose(string.Format(Module.q<string>(653429144), endpointHost, (object)endpointPort, text));
		// TryWrite returns false once HandleFailure has completed the writer, so later messages
		// are dropped without an exception.
		messageChannel.Writer.TryWrite(text);
	}

	[AsyncStateMachine(typeof(ChannelPumpStateMachine))]
	private Task ReadMessagesAsync()
	{
		ChannelPumpStateMachine channelPumpStateMachine = default(ChannelPumpStateMachine);
		channelPumpStateMachine.builder = AsyncTaskMethodBuilder.Create();
		channelPumpStateMachine.owner = this;
		channelPumpStateMachine.state = -1;
		channelPumpStateMachine.builder.Start<ChannelPumpStateMachine>(ref channelPumpStateMachine);
		return channelPumpStateMachine.builder.Task;
	}

	private void HandleFailure()
	{
		if (messageChannel != null)
		{
			messageChannel.Writer.TryComplete();
		}
		cancelSource?.Cancel();
		if (socket != null)
		{
			socket.OnOpen -= OnSocketOpen;
			socket.OnClose -= OnSocketClose;
			socket.OnError -= OnSocketError;
			socket.OnMessage -= OnSocketMessage;
			// Handlers are removed before the field is cleared, so a late event from this socket
			// cannot repeat teardown or raise a second Closed.
			socket = null;
		}
		receiveState = null;
		IsOpen = false;
		IsConnected = false;
	}

	[AsyncStateMachine(typeof(StartSocketStateMachine))]
	public Task<bool> ConnectAsync(string ip, int port, string auth)
	{
		StartSocketStateMachine startSocketStateMachine = default(StartSocketStateMachine);
		startSocketStateMachine.builder = AsyncTaskMethodBuilder<bool>.Create();
		startSocketStateMachine.owner = this;
		startSocketStateMachine.ip = ip;
		startSocketStateMachine.port = port;
		startSocketStateMachine.auth = auth;
		startSocketStateMachine.state = -1;
		startSocketStateMachine.builder.Start<StartSocketStateMachine>(ref startSocketStateMachine);
		return startSocketStateMachine.builder.Task;
	}

	[AsyncStateMachine(typeof(FlushStateMachine))]
	private void OnSocketOpen(object sender, EventArgs e)
	{
		// The flush runs as async void, so this handler returns at the flush's first pending await
		// and its exceptions never reach the socket's caller.
		FlushStateMachine flushStateMachine = default(FlushStateMachine);
		flushStateMachine.Builder = AsyncVoidMethodBuilder.Create();
		flushStateMachine.Owner = this;
		flushStateMachine.State = -1;
		flushStateMachine.Builder.Start<FlushStateMachine>(ref flushStateMachine);
		// A reply can arrive while the socket opens.
		ApiClient.TakeQueuedMessages(sender, OnSocketMessage);
	}
}
