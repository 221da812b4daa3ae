/*
 * Fetches a source's filter list and keeps the filters that the cached ReadRequestFlag predicate
 * accepts. It then calls SetFilterStateAsync with value 1 for each kept filter, awaiting each call
 * before starting the next. CloseFiltersAsync seeds the state machine and returns its task.
 * MoveNext has three entry points: State -1 starts the fetch, State 0 resumes after the fetch, and
 * State 1 resumes after a per-filter call. The entryEnumerator field carries the loop position
 * across suspensions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Serilog;
using WebSocketSharp;

public partial class ApiClient : IRequestClient
{
	/// <summary>
	/// Turns off every enabled filter of the source, one after another.
	/// </summary>
	[AsyncStateMachine(typeof(CloseStateMachine))]
	public Task CloseFiltersAsync(string key)
	{
		CloseStateMachine stateMachine = default(CloseStateMachine);
		stateMachine.Builder = AsyncTaskMethodBuilder.Create();
		stateMachine.Owner = this;
		stateMachine.Key = key;
		stateMachine.State = -1;
		stateMachine.Builder.Start(ref stateMachine);
		return stateMachine.Builder.Task;
	}

	private partial struct CloseStateMachine : IAsyncStateMachine
	{
		public int State;

		public AsyncTaskMethodBuilder Builder;

		public ApiClient Owner;

		public string Key;

		private ConfiguredTaskAwaitable<FilterList>.ConfiguredTaskAwaiter fetchAwaiter;

		/// <summary>
		/// Created once after the fetch and kept across per-filter awaits, then disposed when the
		/// loop ends or throws.
		/// </summary>
		private IEnumerator<FilterInfo> entryEnumerator;

		private ConfiguredTaskAwaitable<bool>.ConfiguredTaskAwaiter boolAwaiter;

		void IAsyncStateMachine.MoveNext()
		{
			int num = State;
			ApiClient owner = Owner;
			try
			{
				// In State 1 the fetch and filtering are skipped because entryEnumerator already
				// points at the filter whose call was awaited.
				if (num != 1)
				{
					ConfiguredTaskAwaitable<FilterList>.ConfiguredTaskAwaiter awaiter;
					if (num != 0)
					{
						awaiter = owner.GetFilterListAsync(Key).ConfigureAwait(continueOnCapturedContext: false).GetAwaiter();
						if (!awaiter.IsCompleted)
						{
							num = (State = 0);
							fetchAwaiter = awaiter;
							Builder.AwaitUnsafeOnCompleted(ref awaiter, ref this);
							return;
						}
					}
					else
					{
						awaiter = fetchAwaiter;
						fetchAwaiter = default(ConfiguredTaskAwaitable<FilterList>.ConfiguredTaskAwaiter);
						num = (State = -1);
					}
					// The predicate delegate is built once and stored in PredicateCache for reuse,
					// and Where is lazy, so filtering happens as the loop below advances.
					IEnumerable<FilterInfo> enumerable = Enumerable.Where(awaiter.GetResult().Filters, PredicateCache.IsRequestComplete ?? (PredicateCache.IsRequestComplete = new Func<FilterInfo, bool>(PredicateCache.Instance.ReadRequestFlag)));
					entryEnumerator = enumerable.GetEnumerator();
				}
				try
				{
					ConfiguredTaskAwaitable<bool>.ConfiguredTaskAwaiter awaiter2;
					if (num == 1)
					{
						awaiter2 = boolAwaiter;
						boolAwaiter = default(ConfiguredTaskAwaitable<bool>.ConfiguredTaskAwaiter);
						num = (State = -1);
						// Rethrows any failure of the awaited per-filter call, which ends the loop
						// and faults the task.
						awaiter2.GetResult();
					}
					while (AdvanceEnumerator(entryEnumerator))
					{
						FilterInfo current = entryEnumerator.Current;
						// A call that completes synchronously is consumed by GetResult at the end
						// of the loop body, so the loop continues without returning.
						awaiter2 = owner.SetFilterStateAsync(Key, current.FilterName, 1).ConfigureAwait(continueOnCapturedContext: false).GetAwaiter();
						if (!awaiter2.IsCompleted)
						{
							num = (State = 1);
							boolAwaiter = awaiter2;
							Builder.AwaitUnsafeOnCompleted(ref awaiter2, ref this);
							return;
						}
						awaiter2.GetResult();
					}
				}
				finally
				{
					// num is 1 only when suspending mid-loop, which keeps the enumerator alive for
					// the resume. When the loop finishes or an exception escapes, num is -1 and
					// the enumerator is disposed.
					if (num < 0 && entryEnumerator != null)
					{
						DisposeEnumerator(entryEnumerator);
					}
				}
				// Cleared so the finished state machine drops its enumerator reference.
				entryEnumerator = null;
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

		internal static bool AdvanceEnumerator(IEnumerator enumerator)
		{
			return enumerator.MoveNext();
		}

		internal static void DisposeEnumerator(IDisposable disposable)
		{
			disposable.Dispose();
		}
	}
}
