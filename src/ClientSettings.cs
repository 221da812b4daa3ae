using System;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// OBS Studio Version information
/// </summary>
public class ClientSettings
{
    /// <summary>
    /// Gets or sets the OBS Websocket plugin version
    /// </summary>
    [JsonProperty("obsWebsocketVersion")]
    public String ObsWebsocketVersion { get; set; }

    /// <summary>
    /// Gets or sets the OBS Studio version
    /// </summary>
    [JsonProperty("obsStudioVersion")]
    public String ObsStudioVersion { get; set; }

    /// <summary>
    /// Gets or sets the list of image formats supported by the OBS Websocket plugin
    /// </summary>
    [JsonProperty("supportedImageFormats")]
    public List<String> SupportedImageFormats { get; set; } = new List<String>();
}
