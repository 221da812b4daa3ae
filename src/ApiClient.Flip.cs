using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

public partial class ApiClient : IRequestClient
{
	/// <summary>
	/// Sends the address as the request's only parameter and reports true only when the response's
	/// integer status field equals 100; any other code gives false.
	/// </summary>
	public async Task<bool> CheckStatusAsync(string address)
	{
			JObject val = new JObject();
			val.Add(Module.r<string>(-1573882269), (JToken)address);
			JObject val2 = val;
			return ((JToken)(await RequestAsync(Module.q<string>(1991865107), val2).ConfigureAwait(continueOnCapturedContext: false)).ResponseData).Value<int>(Module.p<string>(609175999)) == 100;
	}

	public async Task FlipBothAxesAsync(string endpoint, string key)
	{
			SceneItem item = await FindSceneItemAsync(endpoint, key).ConfigureAwait(continueOnCapturedContext: false);
			double scaleX = item.SceneItemTransform.ScaleX ?? 1.0;
			double scaleY = item.SceneItemTransform.ScaleY ?? 1.0;
			double? positionY = item.SceneItemTransform.PositionY;
			double height = item.SceneItemTransform.Height.GetValueOrDefault();
			double? positionX = item.SceneItemTransform.PositionX;
			double width = item.SceneItemTransform.Width.GetValueOrDefault();
			// AlignmentValue is read with .Value, so an item without an alignment throws here
			// before any request is sent.
			Alignment alignment = (Alignment)item.SceneItemTransform.Alignment.Value;
			JObject val = new JObject();
			val.Add(Module.p<string>(-75491483), (JToken)(item.HasSourceNameValue ? item.SourceNameValue : endpoint));
			val.Add(Module.r<string>(850454259), (JToken)item.ItemId);
			JObject val2 = val;
			JObject val3 = new JObject();
			// Negating the scale mirrors the item about its anchor; the offset for this alignment
			// shifts the position so the mirrored item covers the same area. A missing scale
			// counts as 1.0, giving -1.0.
			val3[Module.s<string>(1665831399)] = (JToken)(-scaleX);
			// A null PositionX stays null after the addition, so the position field is sent as
			// null rather than shifted.
			val3[Module.s<string>(967109492)] = (JToken)(positionX + GetHorizontalOffset(alignment, width));
			val3[Module.s<string>(761837784)] = (JToken)(-scaleY);
			val3[Module.p<string>(-699560829)] = (JToken)(positionY + GetVerticalOffset(alignment, height));
			val2.Add(Module.q<string>(2036704881), (JToken)val3);
			JObject val4 = val2;
			await RequestAsync(Module.q<string>(-336372361), val4).ConfigureAwait(continueOnCapturedContext: false);
	}

	public async Task FlipHorizontallyAsync(string endpoint, string key)
	{
			SceneItem item = await FindSceneItemAsync(endpoint, key).ConfigureAwait(continueOnCapturedContext: false);
			Alignment alignment = (Alignment)item.SceneItemTransform.Alignment.Value;
			JObject val3 = new JObject();
			// Only X changes here; Y scale and position are left out of the request.
			double scaleX = item.SceneItemTransform.ScaleX ?? 1.0;
			double? positionX = item.SceneItemTransform.PositionX;
			double width = item.SceneItemTransform.Width.GetValueOrDefault();
			JObject val = new JObject();
			val.Add(Module.s<string>(371023439), (JToken)(item.HasSourceNameValue ? item.SourceNameValue : endpoint));
			val.Add(Module.p<string>(1293843481), (JToken)item.ItemId);
			JObject val2 = val;
			val3[Module.s<string>(1665831399)] = (JToken)(-scaleX);
			val3[Module.q<string>(-24746362)] = (JToken)(positionX + GetHorizontalOffset(alignment, width));
			val2.Add(Module.o<string>(322207014), (JToken)val3);
			JObject val4 = val2;
			await RequestAsync(Module.o<string>(-1748500624), val4).ConfigureAwait(continueOnCapturedContext: false);
	}
}
