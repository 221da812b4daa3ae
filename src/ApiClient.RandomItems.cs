/*
 * Picks a random scene item, fetched through GetSceneItemListAsync, and asks TryUpdateState to
 * enable it, returning the item's SourceName on success. Null comes back when there is no
 * candidate or the update fails.
 */
using System;

using System.Linq;

using System.Threading.Tasks;

public partial class ApiClient : IRequestClient
{

    public async Task<string> EnableRandomItemAsync(
        string pageKey,
        string fallbackName
    )
    {
        var itemList = await GetSceneItemListAsync(pageKey, false).ConfigureAwait(false);
        // Sorting on a fresh Guid per item shuffles the list, so FirstOrDefault yields a random
        // item, or null when the list is empty.
        var entry = itemList
            .Items.OrderBy(
                (item) => Guid.NewGuid()
            )
            .FirstOrDefault();
        if (entry == null)
        {
            return null;
        }

        // Group entries are updated under pageKey; any other entry uses fallbackName as the name
        // passed to TryUpdateState.
        var name =
            entry.IsGroup
            ? pageKey
            : fallbackName;
        var enabled = await TryUpdateState(
            name,
            entry.ItemId,
            true
        ).ConfigureAwait(false);
        if (!enabled)
        {
            return null;
        }
        return entry.SourceName;
    }

    public async Task<string> EnableRandomHiddenItemAsync(
        string name
    )
    {
        var itemList = await GetSceneItemListAsync(
            name,
            false
        );
        if (itemList == null)
        {
            return null;
        }
        // Only disabled items qualify, so if every item is already enabled the method returns null
        // without updating anything.
        var entry = itemList
            .Items.Where(
                (item) =>
                    !item.Enabled
            )
            .OrderBy(
                (item) => Guid.NewGuid()
            )
            .FirstOrDefault();
        if (entry == null)
        {
            return null;
        }

        var enabled = await TryUpdateState(
            name,
            entry.ItemId,
            true
        ).ConfigureAwait(false);
        if (!enabled)
        {
            return null;
        }

        return entry.SourceName;
    }
}
