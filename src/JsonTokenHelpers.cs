using Newtonsoft.Json.Linq;

internal static class JsonTokenHelpers
{
    /// <summary>
    /// True for a missing or JSON null token, and for an empty object, array or string.
    /// </summary>
    internal static bool IsNullOrEmpty(JToken token)
    {
        return token == null
            || token.Type == JTokenType.Null
            || (token.Type == JTokenType.Array && !token.HasValues)
            || (token.Type == JTokenType.Object && !token.HasValues)
            || (token.Type == JTokenType.String && token.ToString().Length == 0);
    }
}
