using System.Threading.Tasks;

public partial class ApiClient : IRequestClient
{
    /// <summary>
    /// Returns the record of the filter found by key and scope.
    /// </summary>
    private async Task<Record> FetchRecordAsync(string key, string scope)
    {
        return PageBuilder.ToSourceInfo(await LookupAsync(key, scope).ConfigureAwait(false));
    }

    /// <summary>
    /// Loads the session state of the scene named by the identifier; an empty identifier is read first.
    /// </summary>
    private async Task<SessionState> LoadSessionAsync(string identifier)
    {
        // An empty or null identifier is replaced by the next message read, so the session is
        // always loaded for a concrete identifier.
        if(string.IsNullOrEmpty(identifier))
            identifier = await GetCurrentProgramSceneAsync().ConfigureAwait(false);

        SceneItemList sceneItems = await GetSceneItemListAsync(identifier, true).ConfigureAwait(false);
        // A null result yields an empty SessionState rather than null, so callers never receive
        // null here.
        if(sceneItems == null)
            return new SessionState();

        return PageBuilder.ToSessionState(sceneItems, identifier);
    }

    /// <summary>
    /// Returns the scene item found by key and scope.
    /// </summary>
    private async Task<Item> GetItemAsync(string key, string scope)
    {
        EntryData entry = PageBuilder
            .ToSceneItemEntry(await FindSceneItemAsync(key, scope)
                .ConfigureAwait(false));

        // Copies only name, id, kind, index and enabled into a plain Item, detached from the
        // entry.
        Item item = new Item
            {
                Name = entry.SourceName,
                ItemId = entry.ItemId,
                Kind = entry.InputKind,
                Index = entry.Index,
                Enabled = entry.Enabled
            };

        return item;
    }
}
