using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

/// <summary>
/// One scene as an obs-websocket 4 reply gives it: its name and its sources.
/// </summary>
public class PageResult
{
    public string Name { get; }

    public List<PageEntry> Sources { get; }

    public PageResult(JObject data)
    {
        Name = data?.Value<string>("name");
        Sources = (data?["sources"] as JArray)?.OfType<JObject>().Select(source => new PageEntry(source)).ToList()
            ?? new List<PageEntry>();
    }
}
