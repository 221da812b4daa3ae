/*
 * Builds JSON requests, sends them through RequestAsync and turns the reply data into a scene item
 * list or filter results. Group expansion sends one extra request per group item, attaching its
 * members as children and also appending them to the flat list.
 */
using Newtonsoft.Json.Linq;
using Serilog;
using System.Collections.Generic;
using System.Threading.Tasks;

public partial class ApiClient : IRequestClient
{
  public async Task<SceneItemList> GetSceneItemListAsync(string sceneName, bool expandGroups)
  {
    JObject request = new JObject() { { Module.s<string>(371023439), sceneName } };
    ApiResponse response = await RequestAsync(Module.q<string>(947677123), request).ConfigureAwait(false);
    if (response == null)
    {
      Log.Error(Module.o<string>(-61375351) + sceneName);
      return null;
    }
    if (response.ResponseData == null)
    {
      Log.Error(Module.p<string>(-74199484) + sceneName);
      return null;
    }
    // An empty reply returns null without logging, unlike the two cases above.
    if (!response.ResponseData.HasValues)
      return null;
    SceneItemList list = response.ResponseData.ToObject<SceneItemList>();
    if (list.Items == null)
      return null;
    if (!expandGroups)
      return list;
    List<SceneItem> groupMembers = new List<SceneItem>();
    foreach (SceneItem item in list.Items)
    {
      if (!item.IsGroup)
        continue;
      // Passing false limits expansion to one level, so groups nested inside a group are not
      // expanded.
      SceneItemList groupList = await GetSceneItemListAsync(item.SourceName, false).ConfigureAwait(false);
      item.ChildItems = new List<SceneItem>();
      // A failed group lookup still leaves the group with an empty, non-null child list.
      if (groupList != null)
      {
        item.ChildItems.AddRange(groupList.Items);
        groupMembers.AddRange(groupList.Items);
      }
    }
    // Members are added after the loop because changing Items while enumerating it would throw;
    // e.g. items A, G(x, y) become A, G, x, y.
    list.Items.AddRange(groupMembers);
    return list;
  }

  public async Task<FilterInfo> LookupAsync(string sourceName, string filterName)
  {
    JObject request = new JObject()
    {
      { Module.p<string>(1420207749), sourceName },
      { Module.q<string>(-1163655761), filterName }
    };
    ApiResponse response = await RequestAsync(Module.o<string>(1697738983), request).ConfigureAwait(false);
    // No reply data yields null, which callers read as no such filter.
    return response.ResponseData?.ToObject<FilterInfo>();
  }

  public async Task<FilterList> GetFilterListAsync(string sourceName)
  {
    // An empty name returns without sending any request.
    if (string.IsNullOrEmpty(sourceName))
      return new FilterList();
    JObject request = new JObject() { { Module.q<string>(1850051499), sourceName } };
    ApiResponse response = await RequestAsync(Module.p<string>(182405049), request).ConfigureAwait(false);
    // No reply data yields an empty list.
    return response.ResponseData?.ToObject<FilterList>() ?? new FilterList { Filters = new List<FilterInfo>() };
  }
}
