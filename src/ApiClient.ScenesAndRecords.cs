using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Serilog;

public partial class ApiClient : IRequestClient
{
	/// <summary>
	/// Reads the scene list and current program scene, then loads each scene's state one at a time.
	/// A missing response or missing response data both yield an empty BatchResult.
	/// </summary>
	public async Task<BatchResult> GetScenesAsync()
	{
		ApiResponse response = await RequestAsync(Module.r<string>(-466470749), null).ConfigureAwait(continueOnCapturedContext: false);
		if (response == null)
		{
			return new BatchResult();
		}
		if (response.ResponseData == null)
		{
			return new BatchResult();
		}
		SceneList sceneList = response.ResponseData.ToObject<SceneList>();
		BatchResult result = new BatchResult();
		result.CurrentSceneName = sceneList.CurrentProgramSceneName;
		result.SceneStates = new List<SessionState>();
		// Each await finishes before the next scene starts, so SceneStates keeps the order of
		// Scenes.
		foreach (SceneInfo scene in sceneList.Scenes)
		{
			SessionState state = await LoadSessionAsync(scene.SceneName);
			result.SceneStates.Add(state);
		}
		return result;
	}

	public async Task<List<Record>> GetRecordsAsync(string name)
	{
		// A null or empty name returns an empty list without sending a request.
		if (string.IsNullOrEmpty(name))
		{
			return new List<Record>();
		}
		FilterList filterList = await GetFilterListAsync(name).ConfigureAwait(continueOnCapturedContext: false);
		List<Record> records = new List<Record>();
		foreach (FilterInfo entry in filterList.Filters)
		{
			Record record = PageBuilder.ToSourceInfo(entry);
			records.Add(record);
		}
		return records;
	}

	public async Task<Account> GetAccountAsync(string name)
	{
		JObject request = new JObject();
		request.Add(Module.p<string>(-2007005658), name);
		ApiResponse response = await RequestAsync(Module.o<string>(41443188), request).ConfigureAwait(continueOnCapturedContext: false);
		return new Account
		{
			Name = name,
			IsActive = response.ResponseData.Value<bool>(Module.s<string>(-1950143061))
		};
	}
}
