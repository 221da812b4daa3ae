using Newtonsoft.Json.Linq;

/// <summary>
/// The IRequestContext read from an obs-websocket 4 GetAuthRequired reply.
/// </summary>
internal class AuthRequiredContext : IRequestContext
{
    public bool RequiresAuthentication { get; }

    public string Salt { get; }

    public string Challenge { get; }

    public AuthRequiredContext(JObject reply)
    {
        RequiresAuthentication = reply?.Value<bool?>("authRequired") ?? false;
        Salt = reply?.Value<string>("salt");
        Challenge = reply?.Value<string>("challenge");
    }
}
