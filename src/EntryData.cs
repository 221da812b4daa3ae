using System.Collections.Generic;

/// <summary>
/// One scene item as a JSON-style model.
/// </summary>
public class EntryData
{
    public string SourceName { get; set; }

    public string InputKind { get; set; }

    public string SourceType { get; set; }

    public ImageMetrics Transform { get; set; }

    public bool Enabled { get; set; }

    public bool Locked { get; set; }

    public long ItemId { get; set; }

    public long Index { get; set; }

    public string ParentGroupName { get; set; }

    public List<EntryData> GroupChildren { get; set; }
}
