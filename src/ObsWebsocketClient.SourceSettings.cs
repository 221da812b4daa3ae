/*
 * Builds JSON requests that change one source's settings and sends each through FetchJsonAsync2,
 * returning no result. Each method puts the source name and, when given, the source type at the
 * top level, and nests the new values in a settings object under one shared key.
 */
#nullable enable
using Newtonsoft.Json.Linq;
using System;
using System.Threading.Tasks;

public partial class ObsWebsocketClient : IRequestClient
{
    public async Task SetSourceUrl(string sourceName, string? sourceType, Uri url)
    {
        var request = new JObject();
        request.Add(Module.s<string>(-1271150225), sourceName);
        // A null or empty type leaves the key out entirely rather than sending an empty value.
        if (!string.IsNullOrEmpty(sourceType))
            request.Add(Module.p<string>(1048866939), sourceType);

        var settings = new JObject();
        // AbsoluteUri gives the escaped absolute form, and a relative Uri makes it throw
        // InvalidOperationException before anything is sent.
        settings.Add(Module.p<string>(-694392833), url.AbsoluteUri);
        request.Add(Module.r<string>(-2090200281), settings);

        // ConfigureAwait(false) lets the rest run off the caller's context, and any exception from
        // FetchJsonAsync2 reaches the caller through this await.
        await FetchJsonAsync2(Module.s<string>(-1156989722), request).ConfigureAwait(false);
    }

    public async Task SetSourceValue(string sourceName, string? sourceType, string value)
    {
        var request = new JObject();
        request.Add(Module.p<string>(1420207749), sourceName);
        if (!string.IsNullOrEmpty(sourceType))
            request.Add(Module.p<string>(1048866939), sourceType);

        var settings = new JObject();
        settings.Add(Module.p<string>(-1379060315), value);
        request.Add(Module.r<string>(-2090200281), settings);

        await FetchJsonAsync2(Module.q<string>(1341688384), request).ConfigureAwait(false);
    }

    public async Task SetSourceOption(string sourceName, string? sourceType, string value)
    {
        var request = new JObject();
        request.Add(Module.p<string>(1420207749), sourceName);
        if (!string.IsNullOrEmpty(sourceType))
            request.Add(Module.r<string>(-1847002295), sourceType);

        var settings = new JObject();
        settings.Add(Module.o<string>(690970010), value);
        request.Add(Module.r<string>(-2090200281), settings);

        await FetchJsonAsync2(Module.r<string>(-397279732), request).ConfigureAwait(false);
    }

    public async Task SetSourceFile(string sourceName, string? sourceType, bool isLocalFile, string path)
    {
        var request = new JObject();
        request.Add(Module.q<string>(1850051499), sourceName);
        if (!string.IsNullOrEmpty(sourceType))
            request.Add(Module.p<string>(1048866939), sourceType);

        var settings = new JObject();
        // The flag is always sent, followed by exactly one of two path keys. With isLocalFile
        // true, the path goes under the first key and the second is absent.
        settings[Module.p<string>(-9725351)] = isLocalFile;
        if (isLocalFile)
            settings[Module.s<string>(-1677703142)] = path;
        else
            settings[Module.r<string>(-1115586316)] = path;
        request.Add(Module.r<string>(-2090200281), settings);

        await FetchJsonAsync2(Module.o<string>(429514817), request).ConfigureAwait(false);
    }
}
