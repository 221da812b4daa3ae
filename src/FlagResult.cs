using Newtonsoft.Json;

/// <summary>
/// Current OBS Studio streaming data
/// </summary>
public class FlagResult
{
    /// <summary>
    /// Determine wether or not stream is in progress
    /// </summary>
    [JsonProperty(PropertyName = "streaming")]
    public bool Streaming;

    /// <summary>
    /// Determine wether or not recording is in progress
    /// </summary>
    [JsonProperty(PropertyName = "recording")]
    public bool Recording;
}
