using Newtonsoft.Json;

/// <summary>
/// Current OBS Studio statistics
/// </summary>
public class ApiPayload
{
    /// <summary>
    /// Current FrameRate
    /// </summary>
    [JsonProperty(PropertyName = "fps")]
    public double Fps { get; set; }

    /// <summary>
    /// Rendering frames
    /// </summary>
    [JsonProperty(PropertyName = "render-total-frames")]
    public int RenderTotalFrames { get; set; }

    /// <summary>
    /// Rendering missed frames
    /// </summary>
    [JsonProperty(PropertyName = "render-missed-frames")]
    public int RenderMissedFrames { get; set; }

    /// <summary>
    /// Normal output frames
    /// </summary>
    [JsonProperty(PropertyName = "output-total-frames")]
    public int OutputTotalFrames { get; set; }

    /// <summary>
    /// Output skipped frames due to encoding lag
    /// </summary>
    [JsonProperty(PropertyName = "output-skipped-frames")]
    public int OutputSkippedFrames { get; set; }

    /// <summary>
    /// Average frame rendering time
    /// </summary>
    [JsonProperty(PropertyName = "average-frame-time")]
    public double AverageFrameTime { get; set; }

    /// <summary>
    /// Current CPU usage in percent
    /// </summary>
    [JsonProperty(PropertyName = "cpu-usage")]
    public double CpuUsage { get; set; }

    /// <summary>
    /// Current RAM usage in megabytes
    /// </summary>
    [JsonProperty(PropertyName = "memory-usage")]
    public double MemoryUsage { get; set; }

    /// <summary>
    /// Free recording disk space in megabytes
    /// </summary>
    [JsonProperty(PropertyName = "free-disk-space")]
    public double FreeDiskSpace { get; set; }
}
