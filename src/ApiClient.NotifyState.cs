/*
 * Sends a payload over the client's websocket when isConnected is set. The payload is wrapped in a
 * new JSON object that carries a message-kind field and the payload under "d", and messageSent is
 * then raised with that wrapper. NotifyAsync never awaits, so MoveNext runs once to completion and
 * the task is already finished when it returns. When not connected, it completes without sending
 * or raising the event.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Serilog;
using WebSocketSharp;

public partial class ApiClient : IRequestClient
{
	[AsyncStateMachine(typeof(NotifyState))]
	private Task NotifyAsync(JObject payload)
	{
		NotifyState stateMachine = default(NotifyState);
		stateMachine.Builder = AsyncTaskMethodBuilder.Create();
		stateMachine.Owner = this;
		stateMachine.Payload = payload;
		stateMachine.State = -1;
		stateMachine.Builder.Start(ref stateMachine);
		return stateMachine.Builder.Task;
	}

	[StructLayout(LayoutKind.Auto)]
	private struct NotifyState : IAsyncStateMachine
	{
		public int State;

		public AsyncTaskMethodBuilder Builder;

		public ApiClient Owner;

		public JObject Payload;

		[MethodImpl(MethodImplOptions.NoInlining)]
		void IAsyncStateMachine.MoveNext()
		{
			int num = State;
			ApiClient owner = Owner;
			try
			{
				if (owner.isConnected)
				{
					JObject jObject = CreatePayload();
					// The field name is resolved through Module.o, and its value is the integer of
					// MessageKind.Identify.
					SetPayloadField(jObject, Module.o<string>(-1542268176), ToToken((int)MessageKind.Identify));
					// The caller's payload is placed under the data field as the same object, not a
					// copy.
					SetPayloadField(jObject, "d", Payload);
					try
					{
						// Serialized as compact JSON with no extra converters, and a Send failure
						// faults the returned task.
						SendText(owner.socket, ToJsonText(jObject, Formatting.None, Array.Empty<JsonConverter>()));
					}
					finally
					{
						// Nothing here is awaited, so num is always -1 and messageSent is raised
						// even when Send throws, before the exception faults the task.
						if (num < 0)
						{
							// With no subscribers the null-conditional call does nothing.
							owner.messageSent?.Invoke(owner, jObject);
						}
					}
				}
			}
			catch (Exception exception)
			{
				State = -2;
				Builder.SetException(exception);
				return;
			}
			State = -2;
			Builder.SetResult();
		}

		[DebuggerHidden]
		void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
		{
			Builder.SetStateMachine(stateMachine);
		}

		internal static JObject CreatePayload()
		{
			return new JObject();
		}

		internal static JToken ToToken(int value)
		{
			return value;
		}

		internal static void SetPayloadField(JObject target, string name, JToken value)
		{
			target[name] = value;
		}

		internal static string ToJsonText(JToken token, Formatting formatting, JsonConverter[] converters)
		{
			return token.ToString(formatting, converters);
		}

		internal static void SendText(WebSocket webSocket, string text)
		{
			webSocket.Send(text);
		}
	}
}
