/*
 * Mirrors a scene item by negating its scale and sends a status check, each through RequestAsync
 * with a JObject payload. Both flip methods first look the item up with FindSceneItemAsync. They
 * then read its transform, negate the scale and shift the position by an offset computed from its
 * alignment and size. The item's id and owning name go into a single request together with the new
 * transform.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

public partial class ApiClient : IRequestClient
{
	public async Task<bool> CheckStatusAsync(string address)
	{
			JObject request = new JObject();
			request.Add(Module.r<string>(-1573882269), address);
			// The result is true only when the integer read from the response data equals 100; any
			// other value gives false.
			return (await RequestAsync(Module.q<string>(1991865107), request).ConfigureAwait(continueOnCapturedContext: false)).ResponseData.Value<int>(Module.p<string>(609175999)) == 100;
	}

	public async Task FlipBothAxesAsync(string sceneName, string sourceName)
	{
			SceneItem item = await FindSceneItemAsync(sceneName, sourceName).ConfigureAwait(continueOnCapturedContext: false);
			// A missing scale counts as 1.0, so an unscaled item is sent -1.0 on that axis.
			double scaleX = item.SceneItemTransform.ScaleX ?? 1.0;
			double scaleY = item.SceneItemTransform.ScaleY ?? 1.0;
			double? positionY = item.SceneItemTransform.PositionY;
			// A missing height or width becomes 0 and is passed on to the offset helpers.
			double height = item.SceneItemTransform.Height.GetValueOrDefault();
			double? positionX = item.SceneItemTransform.PositionX;
			double width = item.SceneItemTransform.Width.GetValueOrDefault();
			// Alignment is read with .Value, so an item without an alignment throws here
			// before any request is sent.
			Alignment alignment = (Alignment)item.SceneItemTransform.Alignment.Value;
			JObject request = new JObject();
			// The item's own source name is used when it has one; otherwise the scene name passed
			// in is sent.
			request.Add(Module.p<string>(-75491483), item.HasSourceNameValue ? item.SourceNameValue : sceneName);
			request.Add(Module.r<string>(850454259), item.ItemId);
			JObject transform = new JObject();
			// Negating the scale mirrors the axis, so a scale of 2 becomes -2.
			transform[Module.s<string>(1665831399)] = -scaleX;
			// The offset is added to the current position, since the mirror turns about the
			// alignment point.
			transform[Module.s<string>(967109492)] = positionX + GetHorizontalOffset(alignment, width);
			transform[Module.s<string>(761837784)] = -scaleY;
			transform[Module.p<string>(-699560829)] = positionY + GetVerticalOffset(alignment, height);
			request.Add(Module.q<string>(2036704881), transform);
			await RequestAsync(Module.q<string>(-336372361), request).ConfigureAwait(continueOnCapturedContext: false);
	}

	public async Task FlipHorizontallyAsync(string sceneName, string sourceName)
	{
			SceneItem item = await FindSceneItemAsync(sceneName, sourceName).ConfigureAwait(continueOnCapturedContext: false);
			Alignment alignment = (Alignment)item.SceneItemTransform.Alignment.Value;
			JObject transform = new JObject();
			double scaleX = item.SceneItemTransform.ScaleX ?? 1.0;
			double? positionX = item.SceneItemTransform.PositionX;
			double width = item.SceneItemTransform.Width.GetValueOrDefault();
			JObject request = new JObject();
			request.Add(Module.s<string>(371023439), item.HasSourceNameValue ? item.SourceNameValue : sceneName);
			request.Add(Module.p<string>(1293843481), item.ItemId);
			// Only X is flipped here, so the Y scale and position are left out of the transform.
			transform[Module.s<string>(1665831399)] = -scaleX;
			transform[Module.q<string>(-24746362)] = positionX + GetHorizontalOffset(alignment, width);
			request.Add(Module.o<string>(322207014), transform);
			await RequestAsync(Module.o<string>(-1748500624), request).ConfigureAwait(continueOnCapturedContext: false);
	}
}
