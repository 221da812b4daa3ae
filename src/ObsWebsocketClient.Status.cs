using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Timers;
using Channels = System.Threading.Channels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebSocketSharp;

public partial class ObsWebsocketClient : IRequestClient{

        /// <summary>
        /// Awaits are ConfigureAwait(false), so continuations do not return to the caller's
        /// context.
        /// </summary>
        public async Task<Account> GetStatus(string requestType, string whenLiveMessage)
        {
            JObject request = new JObject();
            request.Add("request-type", requestType);
            if (!string.IsNullOrEmpty(whenLiveMessage))
            {
                request.Add("message", whenLiveMessage);
            }

            // The request is always sent as "getStatus"; the caller's requestType travels only inside
            // the body as "request-type", and "message" is left out when whenLiveMessage is null
            // or empty.
            var result = await FetchJsonAsync2("getStatus", request).ConfigureAwait(false);
            return JsonConvert.DeserializeObject<Account>(result.ResponseData.ToString());


        }

        public async Task<JObject> BuildRequest(string value, string optionalValue)
        {
            JObject request = new JObject();
            request.Add("", value);
            if (!string.IsNullOrEmpty(optionalValue))
            {
                request.Add("", optionalValue);
            }

            var result = await FetchJsonAsync2("", request).ConfigureAwait(false);
            return result.ResponseData;
        }

        public async Task<List<string>> GetSceneList()
        {
            // Passing null sends the request with no body fields.
            var result = await FetchJsonAsync2("GetSceneList", null).ConfigureAwait(false);
            // Reading Data as string-to-string means every field must be a JSON string; an array
            // or object value makes ToObject throw rather than being skipped.
            var results = result.ResponseData.ToObject<Dictionary<string, string>>();
            List<string> sceneList = new List<string>();
            // Fields are appended in a fixed order and absent keys are skipped, so list positions
            // shift when the reply lacks a field.
            if (results != null)
            {
                if (results.ContainsKey("current-scene"))
                {
                    sceneList.Add (results["current-scene"]);               }
                if (results.ContainsKey("sources"))
                {
                    sceneList.Add(results["sources"]);

                }
                if (results.ContainsKey("name"))
                {
                    sceneList.Add(results["name"]);
                }
                if (results.ContainsKey("type"))
                {
                    sceneList.Add(results["type"]);
                }
                if (results.ContainsKey("id"))
                {
                    sceneList.Add(results["id"]);
                }

            }

            return sceneList;

        }

        public async Task<ApiPayload> SaveStreamSettings()
        {
            var result = await FetchJsonAsync2("SaveStreamSettings", null).ConfigureAwait(false);

            return JsonConvert.DeserializeObject<ApiPayload>(result.ResponseData[""].ToString());
        }
    }
