/*
 * Builds JSON request payloads and sends them through FetchJsonAsync2, then reads a status string
 * back from the response data when a result is needed. VerifyAndSubmit first fetches the current
 * state through ResolveAsync. That lets it skip a request when a flag already matches, or invert
 * the flag to toggle it. SubmitPayload sends its request without checking the response.
 * SubmitAndVerify chooses the request type from the mode.
 */
using System;
using System.Threading.Tasks;

using Newtonsoft.Json.Linq;

public partial class ObsWebsocketClient : IRequestClient
{
    public async Task<bool> VerifyAndSubmit(string tag, int index, string scope, int mode)
    {
        var payload = new JObject();
        payload.Add(Module.s<string>(-1271150225), tag);
        payload.Add(Module.s<string>(-474006387), index);
        // The scope key is added only when scope is non-empty, but ResolveAsync receives scope
        // either way.
        if (!string.IsNullOrEmpty(scope))
        {
            payload.Add(Module.o<string>(2020257762), scope);
        }

        var status = await ResolveAsync(scope, tag).ConfigureAwait(false);
        // A null status means nothing was resolved, so no request is sent and the method returns
        // false.
        if (status == null)
        {
            return false;
        }

        // Mode 2 sends the inverse of the current flag at index; for example, a true flag sends
        // false. Any other mode sets an explicit value: mode 0 means true and every other value
        // means false.
        if (mode == 2)
        {
            payload.Add(Module.o<string>(1930311645), !status.Flags[index]);
        }
        else
        {
            bool enable = mode == 0;
            // If the flag already equals the target, no request is sent and the method reports
            // success.
            if (status.Flags[index] == enable)
            {
                return true;
            }
            payload.Add(Module.r<string>(1914834344), enable);
        }

        var response = await FetchJsonAsync2(Module.s<string>(-1172728294), payload).ConfigureAwait(false);
        if (!response.ResponseData.ContainsKey(Module.r<string>(2006481693)))
        {
            return false;
        }
        // Success means the returned value equals a fixed string, ignoring case.
        return string.Equals(Module.s<string>(-1958347483), response.ResponseData.Value<string>(Module.p<string>(770298423)), StringComparison.OrdinalIgnoreCase);
    }

    public async Task SubmitPayload(string label, string description, long timestamp)
    {
        var payload = new JObject();
        payload.Add(Module.p<string>(1420207749), label);
        if (!string.IsNullOrEmpty(description))
        {
            payload.Add(Module.q<string>(469028181), description);
        }

        // The timestamp sits in its own nested object under a separate key, not at the top level.
        var timing = new JObject();
        timing.Add(Module.o<string>(1713153722), timestamp);
        payload.Add(Module.o<string>(-682615012), timing);

        await FetchJsonAsync2(Module.q<string>(1341688384), payload).ConfigureAwait(false);
    }

    public async Task<bool> SubmitAndVerify(string value, string category, int mode)
    {
        var payload = new JObject();
        payload.Add(Module.r<string>(64778679), value);
        if (!string.IsNullOrEmpty(category))
        {
            payload.Add(Module.q<string>(469028181), category);
        }

        // Only modes 0 and 1 add a boolean, false and true respectively; other modes add none.
        if (mode == 0)
        {
            payload.Add(Module.s<string>(1535262052), false);
        }
        else if (mode == 1)
        {
            payload.Add(Module.o<string>(-1641192821), true);
        }

        string requestType;
        switch (mode)
        {
            case 2:
                requestType = Module.o<string>(-1858350744);
                break;
            case 3:
                requestType = Module.q<string>(-1504995933);
                break;
            case 4:
                requestType = Module.p<string>(1889488849);
                break;
            case 5:
                requestType = Module.q<string>(227451291);
                break;
            // Modes 0 and 1, and any value outside 2 to 5, share this default request type.
            default:
                requestType = Module.s<string>(1329990344);
                break;
        }

        var response = await FetchJsonAsync2(requestType, payload).ConfigureAwait(false);
        // Without the status key the result is false; otherwise it is true only when the value
        // matches a fixed string, ignoring case.
        if (!response.ResponseData.ContainsKey(Module.s<string>(-1358270931)))
        {
            return false;
        }
        return string.Equals(Module.o<string>(-1424034898), response.ResponseData.Value<string>(Module.s<string>(-1358270931)), StringComparison.OrdinalIgnoreCase);
    }
}
