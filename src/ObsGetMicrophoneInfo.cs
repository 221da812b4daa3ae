using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// The request for one input's settings, as sent for a microphone.
/// </summary>
internal class ObsGetMicrophoneInfo
{
    [JsonProperty("requestType")]
    public string RequestType { get; } = "GetInputSettings";

    [JsonProperty("requestData")]
    public JObject RequestData { get; }

    public ObsGetMicrophoneInfo(string source)
    {
        RequestData = new JObject { ["inputName"] = source };
    }
}
