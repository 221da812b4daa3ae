/*
 * Reports whether the filter found by LookupAsync for a source and name is enabled, and returns
 * false when the lookup gives null. ProcessItemAsync sets up the struct and returns its task.
 * MoveNext starts the lookup in State -1; if the lookup does not finish at once, it stores the
 * awaiter, suspends, and resumes in State 0 to read the result.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

public partial class ApiClient : IRequestClient
{
	[AsyncStateMachine(typeof(ProcessItemStateMachine))]
	public Task<bool> ProcessItemAsync(string sourceName, string itemName)
	{
		ProcessItemStateMachine stateMachine = default(ProcessItemStateMachine);
		stateMachine.Builder = AsyncTaskMethodBuilder<bool>.Create();
		stateMachine.Owner = this;
		stateMachine.SourceName = sourceName;
		stateMachine.ItemName = itemName;
		stateMachine.State = -1;
		stateMachine.Builder.Start(ref stateMachine);
		return stateMachine.Builder.Task;
	}

	[StructLayout(LayoutKind.Auto)]
	private struct ProcessItemStateMachine : IAsyncStateMachine
	{
		public int State;

		public AsyncTaskMethodBuilder<bool> Builder;

		public ApiClient Owner;

		public string SourceName;

		public string ItemName;

		/// <summary>
		/// Holds the pending lookup between suspension and resume, and is cleared as soon as the
		/// machine resumes.
		/// </summary>
		private ConfiguredTaskAwaitable<FilterInfo>.ConfiguredTaskAwaiter itemAwaiter;

		void IAsyncStateMachine.MoveNext()
		{
			int num = State;
			ApiClient owner = Owner;
			bool result;
			try
			{
				ConfiguredTaskAwaitable<FilterInfo>.ConfiguredTaskAwaiter awaiter;
				if (num != 0)
				{
					awaiter = owner.LookupAsync(SourceName, ItemName).ConfigureAwait(continueOnCapturedContext: false).GetAwaiter();
					if (!awaiter.IsCompleted)
					{
						num = (State = 0);
						itemAwaiter = awaiter;
						Builder.AwaitUnsafeOnCompleted(ref awaiter, ref this);
						return;
					}
				}
				else
				{
					awaiter = itemAwaiter;
					itemAwaiter = default(ConfiguredTaskAwaitable<FilterInfo>.ConfiguredTaskAwaiter);
					State = -1;
				}
				FilterInfo filter = awaiter.GetResult();
				// A missing filter maps to false rather than an exception.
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
				// Failures of LookupAsync or GetResult fault the returned task, and State -2 marks
				// the machine finished.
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
