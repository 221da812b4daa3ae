using Newtonsoft.Json.Linq;

/// <summary>
/// A source or filter by name, kind and on/off state, with its settings.
/// </summary>
public class Record
{
    public string Name { get; set; }

    public bool Enabled { get; set; }

    public string Type { get; set; }

    public JObject Settings { get; set; }
}
