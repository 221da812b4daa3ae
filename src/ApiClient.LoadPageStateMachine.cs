/*
 * Fetches the item list for PageKey, picks one item at random, and calls TryUpdateState with true
 * for that item. The result is the item's SourceName when that call returns true, otherwise null.
 * LoadPageAsync sets up the state machine and returns its task. The picked item is kept in the
 * entry field because it is needed again after the second await. State 0 resumes after the list
 * fetch and State 1 resumes after TryUpdateState.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Serilog;
using WebSocketSharp;

public partial class ApiClient : IRequestClient
{
	[StructLayout(LayoutKind.Auto)]
	private partial struct LoadPageStateMachine : IAsyncStateMachine
	{
		public int State;

		public AsyncTaskMethodBuilder<string> Builder;

		public ApiClient Owner;

		public string PageKey;

		public string FallbackName;

		/// <summary>
		/// Survives the TryUpdateState await so SourceName can be read afterward, and is nulled on
		/// every exit so the finished machine does not hold it.
		/// </summary>
		private SceneItem entry;

		private ConfiguredTaskAwaitable<SceneItemList>.ConfiguredTaskAwaiter bundleAwaiter;

		private ConfiguredTaskAwaitable<bool>.ConfiguredTaskAwaiter existsAwaiter;

		void IAsyncStateMachine.MoveNext()
		{
			int num = State;
			ApiClient owner = Owner;
			string result;
			try
			{
				ConfiguredTaskAwaitable<bool>.ConfiguredTaskAwaiter awaiter2;
				if (num != 1)
				{
					ConfiguredTaskAwaitable<SceneItemList>.ConfiguredTaskAwaiter awaiter;
					if (num != 0)
					{
						awaiter = owner.GetSceneItemListAsync(PageKey, false).ConfigureAwait(continueOnCapturedContext: false).GetAwaiter();
						if (!awaiter.IsCompleted)
						{
							num = (State = 0);
							bundleAwaiter = awaiter;
							Builder.AwaitUnsafeOnCompleted(ref awaiter, ref this);
							return;
						}
					}
					else
					{
						awaiter = bundleAwaiter;
						bundleAwaiter = default(ConfiguredTaskAwaitable<SceneItemList>.ConfiguredTaskAwaiter);
						num = (State = -1);
					}
					// A random order from a fresh Guid per item; the first item is the pick.
					entry = Enumerable.FirstOrDefault(Enumerable.OrderBy(awaiter.GetResult().Items, PredicateCache.CreateSubscriptionId ?? (PredicateCache.CreateSubscriptionId = new Func<SceneItem, Guid>(PredicateCache.Instance.NewSubscriptionId))));
					// An empty list gives null without calling TryUpdateState, and the goto jumps
					// straight to normal completion.
					if (entry == null)
					{
						result = null;
						goto end;
					}
					// Group items are updated under PageKey and other items under FallbackName;
					// for example, a non-group item with ItemId 5 is sent as (fallbackName, 5,
					// true).
					awaiter2 = owner.TryUpdateState(entry.IsGroup ? PageKey : FallbackName, entry.ItemId, true).ConfigureAwait(continueOnCapturedContext: false).GetAwaiter();
					if (!awaiter2.IsCompleted)
					{
						num = (State = 1);
						existsAwaiter = awaiter2;
						Builder.AwaitUnsafeOnCompleted(ref awaiter2, ref this);
						return;
					}
				}
				else
				{
					awaiter2 = existsAwaiter;
					existsAwaiter = default(ConfiguredTaskAwaitable<bool>.ConfiguredTaskAwaiter);
					num = (State = -1);
				}
				// A false reply yields null even though an item was picked.
				result = awaiter2.GetResult() ? entry.SourceName : null;
			}
			catch (Exception exception)
			{
				State = -2;
				// Cleared on the fault path as well, so a failed run also releases the picked
				// item.
				entry = null;
				Builder.SetException(exception);
				return;
			}
			end:
			State = -2;
			entry = null;
			Builder.SetResult(result);
		}

		[DebuggerHidden]
		void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
		{
			Builder.SetStateMachine(stateMachine);
		}
	}

	/// <summary>
	/// Turns on one randomly picked item of the scene and returns its source name, or null.
	/// </summary>
	[AsyncStateMachine(typeof(LoadPageStateMachine))]
	private Task<string> LoadPageAsync(string pageKey, string fallbackName)
	{
		LoadPageStateMachine stateMachine = default(LoadPageStateMachine);
		stateMachine.Builder = AsyncTaskMethodBuilder<string>.Create();
		stateMachine.Owner = this;
		stateMachine.PageKey = pageKey;
		stateMachine.FallbackName = fallbackName;
		stateMachine.State = -1;
		stateMachine.Builder.Start(ref stateMachine);
		return stateMachine.Builder.Task;
	}
}
