/*
 * Json.NET target that pairs sceneIndex with sceneName from one JSON object; neither value is
 * checked.
 */
using Newtonsoft.Json;

public class SceneInfo
{
    private long sceneIndex;
    private string sceneName;

    [JsonProperty("sceneIndex")]
    public long SceneIndex
    {
        get { return sceneIndex; }
        set { sceneIndex = value; }
    }

    [JsonProperty("sceneName")]
    public string SceneName
    {
        get { return sceneName; }
        set { sceneName = value; }
    }
}
