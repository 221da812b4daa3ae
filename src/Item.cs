/// <summary>
/// One scene item: its name, id, kind, place, state and transform.
/// </summary>
public class Item
{
    public string Name { get; set; }

    public long ItemId { get; set; }

    public string Kind { get; set; }

    public long Index { get; set; }

    public bool Enabled { get; set; }

    public bool Locked { get; set; }

    public ImageMetrics Transform { get; set; }
}
