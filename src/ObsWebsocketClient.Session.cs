/*
 * Reads and caches a session state, sends a JSON request that creates a record, and looks up one
 * scene state by name. GetSessionStateAsync reuses the state held in receiveState until a refresh
 * is forced.
 */
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public partial class ObsWebsocketClient : IRequestClient
{
	public async Task<SessionState> GetSessionStateAsync(bool forceRefresh)
	{
		// A cached state is returned unless forceRefresh is true, so the first call always
		// fetches.
		if (receiveState != null && !forceRefresh)
		{
			return receiveState;
		}
		SessionState state = MessageDecoder.ToSceneTreeFromCollection(await GetPageResultAsync().ConfigureAwait(continueOnCapturedContext: false));
		receiveState = state;
		return state;
	}

	public async Task<Record> CreateAsync(string name = null, string Label = null, string Token = null)
	{
		Newtonsoft.Json.Linq.JObject jObject = new Newtonsoft.Json.Linq.JObject();
		jObject.Add(Module.q<string>(1850051499), name);
		jObject.Add(Module.q<string>(-1163655761), Label);
		// Token is added only when non-empty, but name and Label are added even when null.
		if (!string.IsNullOrEmpty(Token))
		{
			jObject.Add(Module.s<string>(-2068517487), Token);
		}
		string text = (await FetchJsonAsync2(Module.r<string>(1997134756), jObject).ConfigureAwait(continueOnCapturedContext: false)).ResponseData.ToString();
		return Newtonsoft.Json.JsonConvert.DeserializeObject<Record>(text);
	}

	public async Task<SessionState> FindItemAsync(string Query)
	{
		if (string.IsNullOrEmpty(Query))
		{
			return null;
		}
		// FirstOrDefault returns null when no scene name exactly matches Query, using
		// case-sensitive string equality.
		SessionState val = (await GetSceneListAsync().ConfigureAwait(continueOnCapturedContext: false)).SceneStates.FirstOrDefault(delegate(SessionState n)
		{
			return n.Name == Query;
		});
		return val;
	}
}
