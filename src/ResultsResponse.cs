/*
 * Binds a reply's results key to a raw JArray, null if missing.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

class ResultsResponse
{
    private JArray results;

    [JsonProperty("results")]
    public JArray Results
    {
        get { return results; }
        set { results = value; }
    }
}
