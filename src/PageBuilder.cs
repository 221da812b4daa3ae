using System.Collections.Generic;

/// <summary>
/// Collection of extension methods for converting internal OBS SceneCollection and item models into JSON-style objects.
/// </summary>
internal static class PageBuilder
{
    /// <summary>
    /// Extension method for converting a SceneCollection object into a JSON-style object for sending via websocket.
    /// </summary>
    /// <param name="sceneItems">The scene collection to convert.</param>
    /// <param name="collectionName">The (new) name of the scene collection.</param>
    /// <returns>The converted scene collection.</returns>
    internal static SessionState ToSessionState(this SceneItemList sceneItems, string collectionName)
    {
        SessionState state = new SessionState
        {
            Name = collectionName,
            Entries = new List<EntryData>()
        };

        // Only top-level items are added here. Group children travel nested inside their group's
        // GroupChildren, not as separate Entries.
        foreach (var item in sceneItems.Items)
        {
            state.Entries.Add(item.ToSceneItemEntry());
        }

        return state;
    }

    /// <summary>
    /// Extension for converting a GUI scene item into a JSON-style object for sending via websocket.
    /// </summary>
    /// <param name="sceneItem">The scene item to convert.</param>
    /// <returns>The converted scene item.</returns>
    internal static EntryData ToSceneItemEntry(this SceneItem sceneItem)
    {
        // ParentGroupName comes from SourceNameValue for every item, whether or not it sits in a
        // group.
        EntryData entry = new EntryData
        {
            SourceName = sceneItem.SourceName,
            InputKind = sceneItem.InputKind,
            Enabled = sceneItem.Enabled,
            Locked = sceneItem.IsLocked,
            ItemId = sceneItem.ItemId,
            SourceType = sceneItem.SourceType,
            ParentGroupName = sceneItem.SourceNameValue
        };

        if (sceneItem.IsGroup)
        {
            // GroupChildren stays null for non-groups and for groups whose ChildItems is null. A
            // group with an empty ChildItems gets an empty list.
            if (sceneItem.ChildItems != null)
            {
                entry.GroupChildren = new List<EntryData>();
                foreach (var childItem in sceneItem.ChildItems)
                {
                    // Recursion carries groups nested to any depth.
                    EntryData subItem = ToSceneItemEntry(childItem);
                    entry.GroupChildren.Add(subItem);
                }
            }
        }

        // Transform itself must be non-null. Unset values fall back to zero, except ScaleX and
        // ScaleY, which fall back to 1 so an unset scale leaves the item unscaled rather than
        // shrunk to nothing. BoundsType is copied as it stands.
        entry.Transform = new ImageMetrics
        {
            Alignment = sceneItem.SceneItemTransform.Alignment.GetValueOrDefault(),
            BoundsAlignment = sceneItem.SceneItemTransform.BoundsAlignment.GetValueOrDefault(),
            BoundsHeight = sceneItem.SceneItemTransform.BoundsHeight.GetValueOrDefault(),
            BoundsType = sceneItem.SceneItemTransform.BoundsType,
            BoundsWidth = sceneItem.SceneItemTransform.BoundsWidth.GetValueOrDefault(),
            CropBottom = sceneItem.SceneItemTransform.CropBottom.GetValueOrDefault(),
            CropLeft = sceneItem.SceneItemTransform.CropLeft.GetValueOrDefault(),
            CropRight = sceneItem.SceneItemTransform.CropRight.GetValueOrDefault(),
            CropTop = sceneItem.SceneItemTransform.CropTop.GetValueOrDefault(),
            Width = sceneItem.SceneItemTransform.Width.GetValueOrDefault(),
            Height = sceneItem.SceneItemTransform.Height.GetValueOrDefault(),
            PositionX = sceneItem.SceneItemTransform.PositionX.GetValueOrDefault(),
            PositionY = sceneItem.SceneItemTransform.PositionY.GetValueOrDefault(),
            Rotation = sceneItem.SceneItemTransform.Rotation.GetValueOrDefault(),
            ScaleX = sceneItem.SceneItemTransform.ScaleX.GetValueOrDefault(1d),
            ScaleY = sceneItem.SceneItemTransform.ScaleY.GetValueOrDefault(1d),
            SourceHeight = sceneItem.SceneItemTransform.SourceHeight.GetValueOrDefault(),
            SourceWidth = sceneItem.SceneItemTransform.SourceWidth.GetValueOrDefault()
        };
        return entry;
    }

    /// <summary>
    /// Internal extension method for converting an OBS information model into a JSON-style web socket compliant object.
    /// </summary>
    /// <param name="filter">The source information object.</param>
    /// <returns>The converted object.</returns>
    internal static Record ToSourceInfo(this FilterInfo filter)
    {
        return new Record
        {
            Name = filter.FilterName, Enabled = filter.FilterEnabled, Type = filter.FilterKind,
            Settings = filter.FilterSettings
        };
    }
}
