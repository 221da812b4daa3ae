/*
 * Json.NET binding target for a reply that carries responseData and requestStatus as raw JObjects,
 * each left null when its key is absent.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

class RequestResponse
{
    private JObject responseData;
    private JObject requestStatus;

    [JsonProperty("responseData")]
    public JObject ResponseData
    {
        get { return responseData; }
        set { responseData = value; }
    }

    [JsonProperty("requestStatus")]
    public JObject RequestStatus
    {
        get { return requestStatus; }
        set { requestStatus = value; }
    }
}
