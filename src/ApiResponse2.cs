using System.Collections.Generic;

/// <summary>
/// The numbered on/off flags of one source.
/// </summary>
public class ApiResponse2
{
    public string SourceName { get; set; }

    public Dictionary<int, bool> Flags { get; set; } = new Dictionary<int, bool>();
}
