/*
 * Fetches scene and scene-item data through a request client and maps the JSON responses into
 * typed objects. FindAsync sends a caller-supplied endpoint and payload through BuildRequest, then
 * reads transform, crop and state fields straight from the returned JObject. FindAllAsync and
 * GetSceneListAsync send named requests through FetchJsonAsync2. FindAllAsync deserializes the
 * item array, while GetSceneListAsync wraps the data in SceneListResponse and converts each scene
 * with MessageDecoder.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

/// <summary>
/// OBS Websocket Request API
/// </summary>
public partial class ObsWebsocketClient : IRequestClient
{
    //
    // Scene Items
    //

    /// <summary>
    /// Gets the properties, transform and crop info of a scene item.
    /// </summary>
    /// <returns>The scene item.</returns>
    public async Task<Item> FindAsync(string endpoint, string payload)
    {
        // Every key read below must be present, since a missing outer key yields null and the
        // chained nested lookup then fails.
        JObject response = await BuildRequest(endpoint, payload).ConfigureAwait(false);

        // The bounds "x" and "y" values fill BoundsWidth and BoundsHeight, and both alignments are
        // read as integers.
        var transform = new ImageMetrics()
        {
            ScaleX = response["scale"]["x"].Value<double>(),
            ScaleY = response["scale"]["y"].Value<double>(),
            PositionX = response["position"]["x"].Value<double>(),
            PositionY = response["position"]["y"].Value<double>(),
            Rotation = response["rotation"].Value<double>(),
            Width = response["width"].Value<double>(),
            Alignment = response["position"]["alignment"].Value<int>(),
            Height = response["height"].Value<double>(),
            BoundsAlignment = response["bounds"]["alignment"].Value<int>(),
            BoundsType = response["bounds"]["type"].Value<string>(),
            BoundsHeight = response["bounds"]["y"].Value<double>(),
            BoundsWidth = response["bounds"]["x"].Value<double>(),
            CropBottom = response["crop"]["bottom"].Value<int>(),
            CropLeft = response["crop"]["left"].Value<int>(),
            CropRight = response["crop"]["right"].Value<int>(),
            CropTop = response["crop"]["top"].Value<int>(),
            SourceWidth = response["sourceWidth"].Value<double>(),
            SourceHeight = response["sourceHeight"].Value<double>(),
        };

        // The response's "render" flag is what sets Enabled.
        return new Item()
        {
            Name = response["name"].Value<string>(),
            ItemId = response["id"].Value<long>(),
            Enabled = response["render"].Value<bool>(),
            Locked = response["locked"].Value<bool>(),
            Transform = transform,
        };
    }

    /// <summary>
    /// Gets a list of scene items.
    /// </summary>
    /// <param name="item">The item to look up.</param>
    /// <param name="scene">The target scene name.</param>
    /// <returns>The scene items.</returns>
    public async Task<List<Record>> FindAllAsync(string item, string scene)
    {
        var args = new JObject();
        args.Add("item", item);

        // A null or empty scene leaves "scene-name" out of the request entirely rather than
        // sending an empty value.
        if (!string.IsNullOrEmpty(scene))
            args.Add("scene-name", scene);

        ApiResponse response = await FetchJsonAsync2("GetSceneItemList", args).ConfigureAwait(false);
        // The "sceneItems" token is turned back into text so Json.NET can deserialize it as a
        // whole list.
        return JsonConvert.DeserializeObject<List<Record>>(response.ResponseData["sceneItems"].ToString());
    }

    /// <summary>
    /// Gets the current scenes and their items.
    /// </summary>
    /// <returns>Information about all available scenes.</returns>
    public async Task<BatchResult> GetSceneListAsync()
    {
        var list = new BatchResult();

        // This request takes no arguments, so null is passed.
        ApiResponse response = await FetchJsonAsync2("GetSceneList", null).ConfigureAwait(false);
        var scenes = new SceneListResponse(response.ResponseData);

        list.CurrentSceneName = scenes.Current;
        list.SceneStates = new List<SessionState>();

        // Scenes are converted in entry order, giving one SessionState per entry in the same
        // order.
        foreach (PageResult scene in scenes.Entries)
        {
            SessionState s = MessageDecoder.ToSceneTreeFromCollection(scene);
            list.SceneStates.Add(s);
        }

        return list;
    }
}
