using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

public partial class ApiClient : IRequestClient
{
	/// <summary>
	/// State machine for an async check that resolves to true only when the named filter exists on
	/// the source and is enabled.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	private struct ProcessItemStateMachine : IAsyncStateMachine
	{
		public int State;

		public AsyncTaskMethodBuilder<bool> Builder;

		public ApiClient Owner;

		public string SourceName;

		public string ItemName;

		private ConfiguredTaskAwaitable<SourceFilter>.ConfiguredTaskAwaiter itemAwaiter;

		void IAsyncStateMachine.MoveNext()
		{
			int num = State;
			ApiClient owner = Owner;
			bool result;
			try
			{
				ConfiguredTaskAwaitable<SourceFilter>.ConfiguredTaskAwaiter awaiter;
				if (num != 0)
				{
					awaiter = owner.GetSourceFilterAsync(SourceName, ItemName).ConfigureAwait(continueOnCapturedContext: false).GetAwaiter();
					if (!awaiter.IsCompleted)
					{
						// Zero records that the filter lookup is pending, so the next resume takes
						// the other branch.
						num = (State = 0);
						itemAwaiter = awaiter;
						Builder.AwaitUnsafeOnCompleted(ref awaiter, ref this);
						return;
					}
				}
				else
				{
					awaiter = itemAwaiter;
					// Reset so the completed task is not held by the boxed state machine.
					itemAwaiter = default(ConfiguredTaskAwaitable<SourceFilter>.ConfiguredTaskAwaiter);
					State = -1;
				}
				SourceFilter filter = awaiter.GetResult();
				// A missing filter yields false instead of an exception.
				if (filter != null)
				{
					result = filter.FilterEnabled;
				}
				else
				{
					result = false;
				}
			}
			catch (Exception exception)
			{
				State = -2;
				Builder.SetException(exception);
				return;
			}
			State = -2;
			Builder.SetResult(result);
		}

		[DebuggerHidden]
		void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
		{
			Builder.SetStateMachine(stateMachine);
		}
	}
}
