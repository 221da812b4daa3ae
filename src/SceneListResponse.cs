using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

/// <summary>
/// The obs-websocket 4 scene list reply: the current scene's name and every scene.
/// </summary>
public class SceneListResponse
{
    public string Current { get; }

    public List<PageResult> Entries { get; }

    public SceneListResponse(JObject data)
    {
        Current = data?.Value<string>("current-scene");
        Entries = (data?["scenes"] as JArray)?.OfType<JObject>().Select(scene => new PageResult(scene)).ToList()
            ?? new List<PageResult>();
    }
}
