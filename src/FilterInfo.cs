/// <summary>
/// Holds one filter entry for Newtonsoft.Json, with each property bound to a camelCase JSON key
/// through JsonProperty. The setters store values as given, with no checks.
/// </summary>
public class FilterInfo
{
    private string _filterName;
    private bool _filterEnabled;
    private long _filterIndex;
    private string _filterKind;
    private Newtonsoft.Json.Linq.JObject _filterSettings;

    [Newtonsoft.Json.JsonProperty("filterName")]
    public string FilterName
    {
        get { return _filterName; }
        set { _filterName = value; }
    }

    [Newtonsoft.Json.JsonProperty("filterEnabled")]
    public bool FilterEnabled
    {
        get { return _filterEnabled; }
        set { _filterEnabled = value; }
    }

    [Newtonsoft.Json.JsonProperty("filterIndex")]
    public long FilterIndex
    {
        get { return _filterIndex; }
        set { _filterIndex = value; }
    }

    [Newtonsoft.Json.JsonProperty("filterKind")]
    public string FilterKind
    {
        get { return _filterKind; }
        set { _filterKind = value; }
    }

    /// <summary>
    /// Settings stay an untyped JObject, so any key layout in the JSON is kept whole and callers
    /// read fields by name.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("filterSettings")]
    public Newtonsoft.Json.Linq.JObject FilterSettings
    {
        get { return _filterSettings; }
        set { _filterSettings = value; }
    }
}
