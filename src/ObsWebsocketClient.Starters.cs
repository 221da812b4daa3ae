using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

public partial class ObsWebsocketClient : IRequestClient
{
	private bool isConnected;

	public bool IsConnected
	{
		get => this.isConnected;
		protected set => this.isConnected = value;
	}

	/// <summary>
	/// Asks whether the server wants a password; the answer carries the salt and challenge.
	/// </summary>
	private async Task<IRequestContext> ReceiveHelloAsync()
	{
		ApiResponse response = await FetchJsonAsync2("GetAuthRequired", null).ConfigureAwait(false);
		return new AuthRequiredContext(response.RawResponse);
	}

	/// <summary>
	/// Reads the on/off state of the source's audio tracks 1 to 6; null when no answer came.
	/// </summary>
	private async Task<ApiResponse2> ResolveAsync(string scope, string sourceName)
	{
		JObject fields = new JObject();
		fields.Add("sourceName", sourceName);
		ApiResponse response = await FetchJsonAsync2("GetAudioTracks", fields).ConfigureAwait(false);
		if (response.RawResponse == null)
		{
			return null;
		}
		ApiResponse2 result = new ApiResponse2 { SourceName = sourceName };
		for (int index = 1; index <= 6; index++)
		{
			result.Flags.Add(index, response.RawResponse.Value<bool>("track" + index));
		}
		return result;
	}

	[AsyncStateMachine(typeof(OpenMachine))]
	private Task<ClientSettings> ReceiveAsync()
	{
		OpenMachine openMachine = default(OpenMachine);
		openMachine.builder = AsyncTaskMethodBuilder<ClientSettings>.Create();
		openMachine.owner = this;
		openMachine.state = -1;
		openMachine.builder.Start<OpenMachine>(ref openMachine);
		return openMachine.builder.Task;
	}

	[AsyncStateMachine(typeof(FlagLoaderStateMachine))]
	public Task<FlagResult> LoadFlagsAsync()
	{
		FlagLoaderStateMachine flagLoaderStateMachine = default(FlagLoaderStateMachine);
		flagLoaderStateMachine.Builder = AsyncTaskMethodBuilder<FlagResult>.Create();
		flagLoaderStateMachine.Owner = this;
		flagLoaderStateMachine.State = -1;
		flagLoaderStateMachine.Builder.Start<FlagLoaderStateMachine>(ref flagLoaderStateMachine);
		return flagLoaderStateMachine.Builder.Task;
	}

	[AsyncStateMachine(typeof(QueryPagesStateMachine))]
	private Task QueryPagesAsync(string query, string key)
	{
		QueryPagesStateMachine queryPagesStateMachine = default(QueryPagesStateMachine);
		queryPagesStateMachine.Builder = AsyncTaskMethodBuilder.Create();
		queryPagesStateMachine.Owner = this;
		queryPagesStateMachine.Query = query;
		queryPagesStateMachine.Key = key;
		queryPagesStateMachine.State = -1;
		queryPagesStateMachine.Builder.Start<QueryPagesStateMachine>(ref queryPagesStateMachine);
		return queryPagesStateMachine.Builder.Task;
	}

	private partial struct FlagLoaderStateMachine
	{
		public int State;

		public AsyncTaskMethodBuilder<FlagResult> Builder;

		public ObsWebsocketClient Owner;

		private ConfiguredTaskAwaitable<ApiResponse>.ConfiguredTaskAwaiter awaiter;
	}

	/// <summary>
	/// Holds the query that the current scene's sources are matched against.
	/// </summary>
	private sealed class PageRequest
	{
		public string Query;

		internal bool MatchesName(PageEntry entry)
		{
			return entry.Name == Query;
		}
	}

	/// <summary>
	/// Flips the visibility, in the scene named by Key, of each source of the current scene whose
	/// name is Query, one after another.
	/// </summary>
	private partial struct QueryPagesStateMachine
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		void IAsyncStateMachine.MoveNext()
		{
			int num = this.State;
			try
			{
				if (num != 1)
				{
					ConfiguredTaskAwaitable<PageResult>.ConfiguredTaskAwaiter pending;
					if (num != 0)
					{
						this.context = new PageRequest();
						this.context.Query = this.Query;
						pending = this.Owner.GetPageResultAsync().ConfigureAwait(false).GetAwaiter();
						if (!pending.IsCompleted)
						{
							num = (this.State = 0);
							this.awaiter = pending;
							this.Builder.AwaitUnsafeOnCompleted(ref pending, ref this);
							return;
						}
					}
					else
					{
						pending = this.awaiter;
						this.awaiter = default(ConfiguredTaskAwaitable<PageResult>.ConfiguredTaskAwaiter);
						num = (this.State = -1);
					}
					this.response = pending.GetResult();
					this.entries = this.response.Sources.Where(this.context.MatchesName).GetEnumerator();
				}
				try
				{
					ConfiguredTaskAwaitable<bool>.ConfiguredTaskAwaiter flagPending;
					if (num == 1)
					{
						flagPending = this.flagAwaiter;
						this.flagAwaiter = default(ConfiguredTaskAwaitable<bool>.ConfiguredTaskAwaiter);
						num = (this.State = -1);
						flagPending.GetResult();
					}
					while (this.entries.MoveNext())
					{
						PageEntry current = this.entries.Current;
						flagPending = this.Owner.SetSourceVisibility(this.Key, current.Name, !current.Render).ConfigureAwait(false).GetAwaiter();
						if (!flagPending.IsCompleted)
						{
							num = (this.State = 1);
							this.flagAwaiter = flagPending;
							this.Builder.AwaitUnsafeOnCompleted(ref flagPending, ref this);
							return;
						}
						flagPending.GetResult();
					}
				}
				finally
				{
					// The enumerator is kept while suspended in state one and disposed otherwise.
					if (num < 0 && this.entries != null)
					{
						this.entries.Dispose();
					}
				}
				this.entries = null;
			}
			catch (Exception exception)
			{
				this.State = -2;
				this.context = null;
				this.response = null;
				this.Builder.SetException(exception);
				return;
			}
			this.State = -2;
			this.context = null;
			this.response = null;
			this.Builder.SetResult();
		}

		[DebuggerHidden]
		void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
		{
			this.Builder.SetStateMachine(stateMachine);
		}
	}

	[StructLayout(LayoutKind.Auto)]
	private struct FlushStateMachine : IAsyncStateMachine
	{
		public int State;

		public AsyncVoidMethodBuilder Builder;

		public ObsWebsocketClient Owner;

		[MethodImpl(MethodImplOptions.NoInlining)]
		void IAsyncStateMachine.MoveNext()
		{
			try
			{
				// The socket is open: the session handshake starts.
				this.Owner.InitializeSession();
			}
			catch (Exception exception)
			{
				this.State = -2;
				this.Builder.SetException(exception);
				return;
			}
			this.State = -2;
			this.Builder.SetResult();
		}

		[DebuggerHidden]
		void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
		{
			this.Builder.SetStateMachine(stateMachine);
		}
	}

	[StructLayout(LayoutKind.Auto)]
	private struct StartSocketStateMachine : IAsyncStateMachine
	{
		public int state;

		public AsyncTaskMethodBuilder<bool> builder;

		public ObsWebsocketClient owner;

		public string ip;

		public int port;

		public string auth;

		private ConfiguredTaskAwaitable<bool>.ConfiguredTaskAwaiter awaiter;

		[MethodImpl(MethodImplOptions.NoInlining)]
		void IAsyncStateMachine.MoveNext()
		{
			bool result;
			try
			{
				ConfiguredTaskAwaitable<bool>.ConfiguredTaskAwaiter pending;
				if (this.state == 0)
				{
					pending = this.awaiter;
					this.awaiter = default(ConfiguredTaskAwaitable<bool>.ConfiguredTaskAwaiter);
					this.state = -1;
				}
				else
				{
					// The password goes first, then the host and the port.
					pending = this.owner.Connect(this.auth, this.ip, this.port).ConfigureAwait(false).GetAwaiter();
					if (!pending.IsCompleted)
					{
						this.state = 0;
						this.awaiter = pending;
						this.builder.AwaitUnsafeOnCompleted(ref pending, ref this);
						return;
					}
				}
				result = pending.GetResult();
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
	}
}
