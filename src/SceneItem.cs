/*
 * Maps one item entry of a JSON reply onto properties, with its placement held in a nested
 * Transform. isGroup arrives as an untyped object, and IsGroup turns it into a bool through
 * Convert.ToBoolean. SourceNameValue and ChildItems carry JsonIgnore, so Json.NET neither reads
 * nor writes them, and callers fill them after binding.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

public class SceneItem
{
    private string inputKind;
    /// <summary>
    /// Typed object, so Json.NET stores whatever token arrives and conversion is put off until
    /// IsGroup is read.
    /// </summary>
    private object isGroup;
    private string sourceNameValue;
    private List<SceneItem> childItems;
    private string sceneItemBlendMode;
    private bool sceneItemEnabled;
    private long sceneItemId;
    private long sceneItemIndex;
    private bool sceneItemLocked;
    private Transform sceneItemTransform;
    private string sourceName;
    private string sourceType;

    [JsonProperty("inputKind")]
    public string InputKind
    {
        get { return inputKind; }
        set { inputKind = value; }
    }

    [JsonProperty("isGroup")]
    public object GroupFlag
    {
        get { return isGroup; }
        set { isGroup = value; }
    }

    /// <summary>
    /// Computed on each read: a null GroupFlag gives false, a boxed bool passes through, and a
    /// string other than true or false throws FormatException.
    /// </summary>
    [JsonIgnore]
    public bool IsGroup { get { return ToBool(GroupFlag); } }
    /// <summary>
    /// False for both a null and an empty SourceNameValue.
    /// </summary>
    [JsonIgnore]
    public bool HasSourceNameValue { get { return !IsBlank(SourceNameValue); } }
    [JsonIgnore]
    public string SourceNameValue { get => sourceNameValue; set => sourceNameValue = value; }
    /// <summary>
    /// Not filled by deserialization, so it stays null until code assigns it; check before
    /// iterating.
    /// </summary>
    [JsonIgnore]
    public List<SceneItem> ChildItems { get => childItems; set => childItems = value; }

    [JsonProperty("sceneItemBlendMode")]
    public string BlendMode
    {
        get { return sceneItemBlendMode; }
        set { sceneItemBlendMode = value; }
    }

    [JsonProperty("sceneItemEnabled")]
    public bool Enabled
    {
        get { return sceneItemEnabled; }
        set { sceneItemEnabled = value; }
    }

    [JsonProperty("sceneItemId")]
    public long ItemId
    {
        get { return sceneItemId; }
        set { sceneItemId = value; }
    }

    [JsonProperty("sceneItemIndex")]
    public long ItemIndex
    {
        get { return sceneItemIndex; }
        set { sceneItemIndex = value; }
    }

    [JsonProperty("sceneItemLocked")]
    public bool IsLocked
    {
        get { return sceneItemLocked; }
        set { sceneItemLocked = value; }
    }

    [JsonProperty("sceneItemTransform")]
    public Transform SceneItemTransform
    {
        get { return sceneItemTransform; }
        set { sceneItemTransform = value; }
    }

    [JsonProperty("sourceName")]
    public string SourceName
    {
        get { return sourceName; }
        set { sourceName = value; }
    }

    [JsonProperty("sourceType")]
    public string SourceType
    {
        get { return sourceType; }
        set { sourceType = value; }
    }

    internal static bool ToBool(object value)
    {
        return Convert.ToBoolean(value);
    }

    internal static bool IsBlank(string value)
    {
        return string.IsNullOrEmpty(value);
    }
}
