using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebSocketSharp;

public partial class ApiClient : IRequestClient
{
    /// <summary>
    /// Retrieves a the list of scenes from OBS.
    /// </summary>
    /// <returns>List of string containing scene names</returns>
    public async Task<List<string>> GetSceneList()
    {
        // The request carries no parameters, so null is passed; ConfigureAwait(false) keeps the
        // continuation off any captured context, so callers that block on the task do not
        // deadlock.
        var response = await RequestAsync("GetSceneList", null).ConfigureAwait(false);
        // The response's string values are read as a flat map; the scene array is read below. No
        // reply data leaves the list empty.
        var jsonObject = response.ResponseData?.Properties().Where(p => p.Value.Type == JTokenType.String).ToDictionary(p => p.Name, p => p.Value.ToString());
        var ret = new List<string>();
        if (jsonObject != null)
        {
            // Each key adds at most one entry, and null or empty values are skipped, so the list
            // starts with zero to six strings in this fixed key order.
            if (jsonObject.ContainsKey("scene-name") && !jsonObject["scene-name"].IsNullOrEmpty())
            {
                ret.Add(jsonObject["scene-name"]);
            }
            if (jsonObject.ContainsKey("name") && !jsonObject["name"].IsNullOrEmpty())
            {
                ret.Add(jsonObject["name"]);
            }
            if (jsonObject.ContainsKey("text") && !jsonObject["text"].IsNullOrEmpty())
            {
                ret.Add(jsonObject["text"]);
            }
            if (jsonObject.ContainsKey("type") && !jsonObject["type"].IsNullOrEmpty())
            {
                ret.Add(jsonObject["type"]);
            }
            if (jsonObject.ContainsKey("cut") && !jsonObject["cut"].IsNullOrEmpty())
            {
                ret.Add(jsonObject["cut"]);
            }
            if (jsonObject.ContainsKey("fade") && !jsonObject["fade"].IsNullOrEmpty())
            {
                ret.Add(jsonObject["fade"]);
            }
            // Then each scene in the reply's scene array adds its name.
            foreach (SceneInfo scene in response.ResponseData.ToObject<SceneList>().Scenes ?? new List<SceneInfo>())
            {
                ret.Add(scene.SceneName);
            }
        }
        return ret;
    }

    /// <summary>
    /// Retrieves a payload object from OBS.
    /// </summary>
    /// <returns>An <see cref="ApiPayload"/> object.</returns>
    public async Task<ApiPayload> GetPayload()
    {
        var response = await RequestAsync("PAYLOAD_REQUEST", null).ConfigureAwait(false);
        // This throws if the response lacks PAYLOAD_KEY, because the indexer then yields null.
        return JsonConvert.DeserializeObject<ApiPayload>(response.ResponseData["PAYLOAD_KEY"].ToString());
    }

    /// <summary>
    /// Retrieves two on/off states from OBS.
    /// </summary>
    /// <returns>A <see cref="FlagResult"/> object.</returns>
    public async Task<FlagResult> GetToggleStates()
    {
        // The two requests run one after the other, so the states come from different moments.
        var firstResponse = await RequestAsync("FIRST_STATE_REQUEST", null).ConfigureAwait(false);
        var secondResponse = await RequestAsync("SECOND_STATE_REQUEST", null).ConfigureAwait(false);
        return new FlagResult
        {
            Streaming = firstResponse.ResponseData.Value<bool>("FIRST_STATE_KEY"),
            Recording = secondResponse.ResponseData.Value<bool>("SECOND_STATE_KEY")
        };
    }
}
