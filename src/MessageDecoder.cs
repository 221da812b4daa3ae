using System.Collections.Generic;

/// <summary>
/// Extension methods for converting OBS scene collections into JSON-style models.
/// </summary>
internal static class MessageDecoder
{
    /// <summary>
    /// Convert an OBS Scene Object into a JSON model for saving and restoring Scene Collections.
    /// </summary>
    /// <param name="page">The scene object to convert.</param>
    /// <returns>A JSON-style data model.</returns>
    internal static SessionState ToSceneTreeFromCollection(this PageResult page)
    {
        SessionState sceneState = new SessionState
        {
            Name = page.Name,
            Entries = new List<EntryData>()
        };

        // Each group child is added twice, once inside its group's GroupChildren and once to the
        // flat Entries list right after the group. A page with one group holding two children
        // yields three Entries.
        foreach (var source in page.Sources)
        {
            EntryData sourceEntry = source.ToEntryData();
            sceneState.Entries.Add(sourceEntry);

             // A source with null or empty GroupChildren leaves GroupChildren null on its entry.
             // Only one level of children is walked.
             if (source.GroupChildren == null || source.GroupChildren.Count <= 0) continue;
            sourceEntry.GroupChildren = new List<EntryData>();

            foreach (var item in source.GroupChildren)
            {
                EntryData itemEntry = item.ToEntryData();
                itemEntry.ParentGroupName = source.Name;
                sourceEntry.GroupChildren.Add(itemEntry);

                sceneState.Entries.Add(itemEntry);
            }
        }

        return sceneState;
    }

    /// <summary>
    /// Converts a single scene source into a JSON-style object for scene collections.
    /// </summary>
    /// <param name="entry">The OBS scene source item to convert.</param>
    /// <returns>A JSON-style data model.</returns>
    internal static EntryData ToEntryData(this PageEntry entry)
    {
        // Kind fills both InputKind and SourceType. The transform carries only width and height,
        // and its other fields keep their defaults.
        EntryData entryData = new EntryData
        {
            SourceName = entry.Name,
            InputKind = entry.Kind,
            SourceType = entry.Kind,
            Transform = new ImageMetrics()
            {
                Width = entry.Width,
                Height = entry.Height
            },
            Enabled = entry.Render,
            Locked = entry.Locked,
            ItemId = entry.Id
        };

        return entryData;
    }
}
