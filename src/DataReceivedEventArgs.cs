using System;
using Newtonsoft.Json.Linq;

/// <summary>
/// A pushed event's type and data, passed on unchanged.
/// </summary>
public class DataReceivedEventArgs : EventArgs
{
    public string Type { get; set; }

    public JObject Data { get; set; }
}
