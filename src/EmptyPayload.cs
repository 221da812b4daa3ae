/// <summary>
/// Empty payload object without any data.
/// </summary>
public class EmptyPayload
{
}
