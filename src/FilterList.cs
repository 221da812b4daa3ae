/*
 * Wraps the JSON "filters" array as FilterInfo entries; a missing key leaves the list null.
 */
using System.Collections.Generic;

public class FilterList
{
    private List<FilterInfo> _filters;

    [Newtonsoft.Json.JsonProperty("filters")]
    public List<FilterInfo> Filters
    {
        get { return _filters; }
        set { _filters = value; }
    }
}
