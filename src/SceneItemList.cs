/*
 * Wraps the sceneItems array with a lookup by source name.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

public class SceneItemList
{
    private List<SceneItem> sceneItems;

    [JsonProperty("sceneItems")]
    public List<SceneItem> Items
    {
        get { return sceneItems; }
        set { 
            sceneItems = value;

        }
    }
    /// <summary>
    /// Matches ordinally, ignoring case, and returns the first match, or null if Items is null or
    /// nothing matches.
    /// </summary>
    public SceneItem FindItemBySourceName(string inItemName)
    {
        return Items?.FirstOrDefault(x => string.Equals(inItemName, x.SourceName, StringComparison.OrdinalIgnoreCase));
    }
}
