using System.Collections.Generic;

/// <summary>
/// The current scene's name and the state of every scene.
/// </summary>
public class BatchResult
{
    public string CurrentSceneName { get; set; }

    public List<SessionState> SceneStates { get; set; }
}
