using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

/// <summary>
/// One scene item as an obs-websocket 4 reply lists it: name, type, cx, cy, render, locked, id and,
/// for a group, groupChildren.
/// </summary>
public class PageEntry
{
    public string Name { get; }

    public string Kind { get; }

    public double Width { get; }

    public double Height { get; }

    public bool Render { get; }

    public bool Locked { get; }

    public long Id { get; }

    public List<PageEntry> GroupChildren { get; }

    public PageEntry(JObject data)
    {
        Name = data.Value<string>("name");
        Kind = data.Value<string>("type");
        Width = data.Value<double?>("cx") ?? 0d;
        Height = data.Value<double?>("cy") ?? 0d;
        Render = data.Value<bool?>("render") ?? false;
        Locked = data.Value<bool?>("locked") ?? false;
        Id = data.Value<long?>("id") ?? 0L;
        GroupChildren = (data["groupChildren"] as JArray)?.OfType<JObject>().Select(child => new PageEntry(child)).ToList();
    }
}
