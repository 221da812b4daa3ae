/*
 * Maps JSON holding the current program and preview scene names plus each scene as a SceneInfo,
 * through plain pass-through properties.
 */
using System.Collections.Generic;

public class SceneList
{
    /// <summary>
    /// Typed as object, not string, so a JSON null or non-string value still binds; callers must
    /// check its runtime type.
    /// </summary>
    private object _currentPreviewSceneName;
    private string _currentProgramSceneName;
    private List<SceneInfo> _scenes;

    [Newtonsoft.Json.JsonProperty("currentPreviewSceneName")]
    public object CurrentPreviewSceneName
    {
        get { return _currentPreviewSceneName; }
        set { _currentPreviewSceneName = value; }
    }

    [Newtonsoft.Json.JsonProperty("currentProgramSceneName")]
    public string CurrentProgramSceneName
    {
        get { return _currentProgramSceneName; }
        set { _currentProgramSceneName = value; }
    }

    [Newtonsoft.Json.JsonProperty("scenes")]
    public List<SceneInfo> Scenes
    {
        get { return _scenes; }
        set { _scenes = value; }
    }
}
