/*
 * Reports whether a named scene item is enabled by awaiting FindSceneItemAsync and reading Enabled
 * from its result, and gives false when no item comes back. IsItemEnabledAsync fills a struct
 * state machine with the owner, key and name, starts it, and returns the builder's task. MoveNext
 * either runs straight through or runs in two steps around the lookup.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Serilog;
using WebSocketSharp;

public partial class ApiClient : IRequestClient
{
	[AsyncStateMachine(typeof(CheckValidationStateMachine))]
	private Task<bool> IsItemEnabledAsync(string targetKey, string itemName)
	{
		CheckValidationStateMachine stateMachine = default(CheckValidationStateMachine);
		stateMachine.Builder = AsyncTaskMethodBuilder<bool>.Create();
		stateMachine.Owner = this;
		stateMachine.TargetKey = targetKey;
		stateMachine.ItemName = itemName;
		// State -1 means not started, and MoveNext treats any value other than 0 as "begin the
		// lookup".
		stateMachine.State = -1;
		stateMachine.Builder.Start(ref stateMachine);
		return stateMachine.Builder.Task;
	}

	[StructLayout(LayoutKind.Auto)]
	private struct CheckValidationStateMachine : IAsyncStateMachine
	{
		public int State;

		public AsyncTaskMethodBuilder<bool> Builder;

		public ApiClient Owner;

		public string TargetKey;

		public string ItemName;

		/// <summary>
		/// Holds the pending awaiter while the machine is suspended in State 0.
		/// </summary>
		private ConfiguredTaskAwaitable<SceneItem>.ConfiguredTaskAwaiter validationAwaiter;

		void IAsyncStateMachine.MoveNext()
		{
			int num = State;
			ApiClient owner = Owner;
			bool result;
			try
			{
				ConfiguredTaskAwaitable<SceneItem>.ConfiguredTaskAwaiter awaiter;
				if (num != 0)
				{
					awaiter = owner.FindSceneItemAsync(TargetKey, ItemName).ConfigureAwait(continueOnCapturedContext: false).GetAwaiter();
					if (!awaiter.IsCompleted)
					{
						// The awaiter is stored in the struct so the resumed MoveNext, entered
						// with State 0, can read the lookup result.
						num = (State = 0);
						validationAwaiter = awaiter;
						Builder.AwaitUnsafeOnCompleted(ref awaiter, ref this);
						return;
					}
				}
				else
				{
					awaiter = validationAwaiter;
					// Cleared after reading so the finished machine does not keep the completed
					// awaiter.
					validationAwaiter = default(ConfiguredTaskAwaitable<SceneItem>.ConfiguredTaskAwaiter);
					State = -1;
				}
				SceneItem item = awaiter.GetResult();
				// A null item gives false rather than an exception.
				if (item == null)
				{
					result = false;
				}
				else
				{
					result = item.Enabled;
				}
			}
			catch (Exception exception)
			{
				// -2 marks the machine finished, and any exception from the lookup or GetResult
				// faults the returned task.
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
