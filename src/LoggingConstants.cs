/// <summary>
/// Names of the log context property and its value for the network client.
/// </summary>
internal static class LoggingConstants
{
    internal const string SourceContext = "SourceContext";

    internal const string Network = "Network";
}
