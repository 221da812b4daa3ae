using System.Collections.Generic;

/// <summary>
/// A scene and its items as JSON-style models.
/// </summary>
public class SessionState
{
    public string Name { get; set; }

    public List<EntryData> Entries { get; set; }
}
