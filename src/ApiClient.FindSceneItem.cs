/*
 * Finds a scene item by source name, searching the scene's top-level list and then the lists of
 * items that pass ReadOpenFlag; also fetches an item's numeric id through a request. Both methods
 * use GetCurrentProgramSceneAsync when the scene name is empty.
 */
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

public partial class ApiClient : IRequestClient
{
	public async Task<SceneItem> FindSceneItemAsync(string sceneName, string sourceName)
	{
		if (string.IsNullOrEmpty(sceneName))
		{
			// An empty or null scene name falls back to the name from GetCurrentProgramSceneAsync.
			sceneName = await GetCurrentProgramSceneAsync();
		}
		SceneItemList sceneItemList = await GetSceneItemListAsync(sceneName, false);
		if (sceneItemList == null || sceneItemList.Items == null)
		{
			return null;
		}
		// The top-level match is returned before any nested list is fetched.
		SceneItem rootItem = sceneItemList.FindItemBySourceName(sourceName);
		if (rootItem != null)
		{
			return rootItem;
		}
		// Each selected item's source name is used as a scene name for one more fetch. The first
		// match in list order wins, and only one level of nesting is searched.
		foreach (SceneItem item in sceneItemList.Items.Where(PredicateCache.Instance.ReadOpenFlag))
		{
			SceneItemList groupItems = await GetSceneItemListAsync(item.SourceName, false).ConfigureAwait(continueOnCapturedContext: false);
			// A group whose fetch yields null is skipped.
			SceneItem sceneItem = groupItems?.FindItemBySourceName(sourceName);
			if (sceneItem != null)
			{
				return sceneItem;
			}
		}
		return null;
	}

	public async Task<int> GetSceneItemIdAsync(string sceneName, string itemName)
	{
		if (string.IsNullOrEmpty(sceneName))
		{
			sceneName = await GetCurrentProgramSceneAsync();
		}
		JObject requestData = new JObject();
		requestData.Add("sceneName", sceneName);
		requestData.Add("itemName", itemName);
		// The id is read from the "id" field of ResponseData.
		return (await RequestAsync("/api/scene-items/id", requestData).ConfigureAwait(continueOnCapturedContext: false)).ResponseData.Value<int>("id");
	}
}
