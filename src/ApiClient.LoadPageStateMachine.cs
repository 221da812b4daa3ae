using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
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
		/// Kept in a field so the value survives across suspensions between the two awaits.
		/// </summary>
		private SceneItem entry;

		private ConfiguredTaskAwaitable<SceneItemList>.ConfiguredTaskAwaiter bundleAwaiter;

		/// <summary>
		/// Separate awaiter fields are needed because the two awaits produce different result
		/// types.
		/// </summary>
		private ConfiguredTaskAwaitable<bool>.ConfiguredTaskAwaiter existsAwaiter;
	}
}
