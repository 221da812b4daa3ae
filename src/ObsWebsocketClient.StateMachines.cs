/*
 * Async state machines for the client. Two of them make one request through the owner's
 * FetchJsonAsync2 and map fields of its ResponseData into a FlagResult or ClientSettings. A third
 * drains the owner's message channel, parses each string and routes it either to a waiting
 * request's completion source or to StorePage. Each machine keeps its progress in a state field: 0
 * means suspended on a stored awaiter, -1 running and -2 finished. Results and exceptions leave
 * only through the builder, so callers see them on the returned task.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;

public partial class ObsWebsocketClient : IRequestClient
{
	private partial struct FlagLoaderStateMachine : IAsyncStateMachine
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		void IAsyncStateMachine.MoveNext()
		{
			FlagResult result;
			try
			{
				ConfiguredTaskAwaitable<ApiResponse>.ConfiguredTaskAwaiter pending;
				// State 0 means MoveNext is resuming: the saved awaiter is taken back and the
				// field is cleared so the struct keeps no stale reference, and state returns to -1
				// before the result is read.
				if (this.State == 0)
				{
					pending = this.awaiter;
					this.awaiter = default(ConfiguredTaskAwaitable<ApiResponse>.ConfiguredTaskAwaiter);
					this.State = -1;
				}
				else
				{
					// On first entry the request is awaited with ConfigureAwait(false), so the
					// continuation does not return to the caller's context.
					pending = this.Owner.FetchJsonAsync2(Module.o<string>(-147427574), null).ConfigureAwait(false).GetAwaiter();
					if (!pending.IsCompleted)
					{
						this.State = 0;
						this.awaiter = pending;
						// State and awaiter must be stored before this call, because the builder
						// may box the struct and later call MoveNext, which has to find state 0
						// and the same awaiter.
						this.Builder.AwaitUnsafeOnCompleted(ref pending, ref this);
						return;
					}
				}
				ApiResponse response = pending.GetResult();
				result = new FlagResult
				{
					Streaming = ((JToken)response.ResponseData).Value<bool>(Module.q<string>(1670692403)),
					Recording = ((JToken)response.ResponseData).Value<bool>(Module.q<string>(-1343014857))
				};
			}
			catch (Exception exception)
			{
				// Both the failure and success paths set -2, so a finished machine is never
				// resumed.
				this.State = -2;
				this.Builder.SetException(exception);
				return;
			}
			this.State = -2;
			this.Builder.SetResult(result);
		}

		[DebuggerHidden]
		void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
		{
			this.Builder.SetStateMachine(stateMachine);
		}
	}

	[StructLayout(LayoutKind.Auto)]
	private struct OpenMachine : IAsyncStateMachine
	{
		public int state;

		public AsyncTaskMethodBuilder<ClientSettings> builder;

		public ObsWebsocketClient owner;

		private ConfiguredTaskAwaitable<ApiResponse>.ConfiguredTaskAwaiter awaiter;

		[MethodImpl(MethodImplOptions.NoInlining)]
		void IAsyncStateMachine.MoveNext()
		{
			ClientSettings result;
			try
			{
				ConfiguredTaskAwaitable<ApiResponse>.ConfiguredTaskAwaiter pending;
				if (this.state == 0)
				{
					pending = this.awaiter;
					this.awaiter = default(ConfiguredTaskAwaitable<ApiResponse>.ConfiguredTaskAwaiter);
					this.state = -1;
				}
				else
				{
					pending = this.owner.FetchJsonAsync2(Module.q<string>(-1991476190), null).ConfigureAwait(false).GetAwaiter();
					if (!pending.IsCompleted)
					{
						this.state = 0;
						this.awaiter = pending;
						this.builder.AwaitUnsafeOnCompleted(ref pending, ref this);
						return;
					}
				}
				ApiResponse response = pending.GetResult();
				// When the checked key is absent, the field becomes an empty string instead of a
				// lookup.
				string text = HasKey(response.ResponseData, Module.q<string>(-891827669))
					? ToText(GetTokenByKey(response.ResponseData, Module.p<string>(-1905189371)))
					: string.Empty;
				string text2 = HasKey(response.ResponseData, Module.o<string>(-1693873249))
					? ToText(GetTokenByKey(response.ResponseData, Module.o<string>(-1693873249)))
					: string.Empty;
				result = new ClientSettings
				{
					ObsWebsocketVersion = text,
					ObsStudioVersion = text2
				};
			}
			catch (Exception exception)
			{
				this.state = -2;
				this.builder.SetException(exception);
				return;
			}
			this.state = -2;
			this.builder.SetResult(result);
		}

		[DebuggerHidden]
		void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
		{
			this.builder.SetStateMachine(stateMachine);
		}

		internal static bool HasKey(JObject jobject, string key)
		{
			return jobject.ContainsKey(key);
		}

		internal static JToken GetTokenByKey(JObject jobject, string key)
		{
			return jobject[key];
		}

		/// <summary>
		/// A null argument throws NullReferenceException, which MoveNext catches and passes to
		/// SetException, faulting the task.
		/// </summary>
		internal static string ToText(object value)
		{
			return value.ToString();
		}
	}

	[StructLayout(LayoutKind.Auto)]
	private struct ChannelPumpStateMachine : IAsyncStateMachine
	{
		public int state;

		public AsyncTaskMethodBuilder builder;

		public ObsWebsocketClient owner;

		private ValueTaskAwaiter<bool> awaiter;

		[MethodImpl(MethodImplOptions.NoInlining)]
		void IAsyncStateMachine.MoveNext()
		{
			try
			{
				// The outer loop waits until the channel has data. A false result means the
				// channel was completed with nothing left, which ends the pump normally.
				while (true)
				{
					ValueTaskAwaiter<bool> pending;
					if (this.state == 0)
					{
						pending = this.awaiter;
						this.awaiter = default(ValueTaskAwaiter<bool>);
						this.state = -1;
					}
					else
					{
						pending = ((Channel<string, string>)this.owner.messageChannel).Reader.WaitToReadAsync(default(CancellationToken)).GetAwaiter();
						if (!pending.IsCompleted)
						{
							this.state = 0;
							this.awaiter = pending;
							this.builder.AwaitUnsafeOnCompleted(ref pending, ref this);
							return;
						}
					}
					if (!pending.GetResult())
					{
						break;
					}
					string text;
					// The inner loop drains every message available now without awaiting, then
					// goes back to waiting.
					while (((Channel<string, string>)this.owner.messageChannel).Reader.TryRead(out text))
					{
						JObject jobject;
						try
						{
							jobject = (JObject)ParseToken(text);
						}
						catch (JsonReaderException)
						{
							// Malformed JSON is dropped and the loop moves on to the next message.
							continue;
						}
						// Empty objects have nothing to route and are skipped before any handler
						// sees them.
						if (!HasChildren(jobject))
						{
							continue;
						}
						// The handler is copied to a local, so an unsubscribe between the null
						// check and the call cannot null it. It sees every non-empty message
						// before routing.
						EventHandler<object> eventHandler = this.owner.readyHandler;
						if (eventHandler != null)
						{
							eventHandler(this.owner, jobject);
						}
						if (GetTokenByKey(jobject, Module.q<string>(294710952)) != null)
						{
							string key = ToText(GetTokenByKey(jobject, Module.o<string>(530386409)));
							TaskCompletionSource<JObject> taskCompletionSource;
							// TryRemove means an unknown or repeated identifier completes nothing,
							// and no source is ever completed twice.
							if (this.owner.pendingRequests.TryRemove(key, out taskCompletionSource))
							{
								taskCompletionSource.SetResult(jobject);
							}
						}
						else if (GetTokenByKey(jobject, Module.p<string>(647810152)) != null)
						{
							// Otherwise, a message carrying the second key goes to StorePage
							// together with the string read from it.
							string text2 = ToText(GetTokenByKey(jobject, Module.o<string>(2013226181)));
							this.owner.StorePage(text2, jobject);
						}
					}
				}
			}
			catch (Exception exception)
			{
				this.state = -2;
				this.builder.SetException(exception);
				return;
			}
			this.state = -2;
			this.builder.SetResult();
		}

		[DebuggerHidden]
		void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
		{
			this.builder.SetStateMachine(stateMachine);
		}

		internal static JToken ParseToken(string text)
		{
			return JToken.Parse(text);
		}

		internal static bool HasChildren(JToken token)
		{
			return token.HasValues;
		}

		internal static JToken GetTokenByKey(JObject jobject, string key)
		{
			return jobject[key];
		}

		internal static string ToText(object value)
		{
			return value.ToString();
		}
	}

	[StructLayout(LayoutKind.Auto)]
	private partial struct QueryPagesStateMachine : IAsyncStateMachine
	{
		public int State;

		public AsyncTaskMethodBuilder Builder;

		/// <summary>
		/// Query and Key are inputs set by the caller before the machine starts.
		/// </summary>
		public string Query;

		public ObsWebsocketClient Owner;

		public string Key;

		private ObsWebsocketClient.PageRequest context;

		private PageResult response;

		private ConfiguredTaskAwaitable<PageResult>.ConfiguredTaskAwaiter awaiter;

		/// <summary>
		/// The enumerator is held in a field so iteration can continue where it stopped after an
		/// await.
		/// </summary>
		private IEnumerator<PageEntry> entries;

		private ConfiguredTaskAwaitable<bool>.ConfiguredTaskAwaiter flagAwaiter;
	}
}
