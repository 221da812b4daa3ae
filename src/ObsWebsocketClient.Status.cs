/*
 * Sends requests through FetchJsonAsync2 and reshapes each reply's ResponseData into a typed
 * object, a raw JObject or a list of strings. Each method first builds an optional JObject of
 * parameters, then awaits the reply without resuming on the captured context.
 */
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

        public async Task<Account> GetStatus(string Endpoint, string whenLiveMessage)
        {
            JObject jo = new JObject();
            jo.Add("request-type", Endpoint);
            // The message key is added only for a non-empty whenLiveMessage, so null and "" both
            // leave it out.
            if (!string.IsNullOrEmpty(whenLiveMessage))
            {
                jo.Add("message", whenLiveMessage);
            }

            var result = await FetchJsonAsync2("getStatus", jo).ConfigureAwait(false);
            // ResponseData is turned back into JSON text and parsed into Account.
            Account gs =
                JsonConvert.DeserializeObject<Account>(result.ResponseData.ToString());
            return gs;


        }

        public async Task<JObject> BuildRequest(string Value5, string OptionalValue)
        {
            JObject jo = new JObject();
            jo.Add("", Value5);
            if (!string.IsNullOrEmpty(OptionalValue))
            {
                jo.Add("", OptionalValue);
            }

            var result = await FetchJsonAsync2("", jo).ConfigureAwait(false);
            return result.ResponseData;
        }

        public async Task<List<string>> GetSceneList()
        {
            var result = await FetchJsonAsync2("GetSceneList", null).ConfigureAwait(false);
            // ResponseData is converted to a dictionary with string values.
            var results = result.ResponseData.ToObject<Dictionary<string, string>>();
            List<string> l = new List<string>();
            // Values are appended in a fixed order: current-scene, sources, name, type, id, and
            // absent keys are skipped. For example, a reply holding only current-scene and id
            // gives a two-item list. A null dictionary gives an empty list.
            if (results != null)
            {
                if (results.ContainsKey("current-scene"))
                {
                    l.Add (results["current-scene"]);               }
                if (results.ContainsKey("sources"))
                {
                    l.Add(results["sources"]);

                }
                if (results.ContainsKey("name"))
                {
                    l.Add(results["name"]);
                }
                if (results.ContainsKey("type"))
                {
                    l.Add(results["type"]);
                }
                if (results.ContainsKey("id"))
                {
                    l.Add(results["id"]);
                }

            }

            return l;

        }

        public async Task<ApiPayload> SaveStreamSettings()
        {
            // No parameter object is sent with this request.
            var result = await FetchJsonAsync2("SaveStreamSettings", null).ConfigureAwait(false);

            ApiPayload hr = JsonConvert.DeserializeObject<ApiPayload>(result.ResponseData[""].ToString());
            return hr;
        }
    }
