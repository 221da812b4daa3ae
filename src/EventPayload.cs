/*
 * Shape for Json.NET to bind an event's eventType, eventIntent and eventData keys onto plain
 * properties.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

class EventPayload
{
    private string type;
    private int intent;
    private JObject data;

    [JsonProperty("eventType")]
    public string Type
    {
        get { return type; }
        set { type = value; }
    }

    [JsonProperty("eventIntent")]
    public int Intent
    {
        get { return intent; }
        set { intent = value; }
    }

    /// <summary>
    /// Left as a raw JObject, so callers read its keys themselves.
    /// </summary>
    [JsonProperty("eventData")]
    public JObject Data
    {
        get { return data; }
        set { data = value; }
    }
}
