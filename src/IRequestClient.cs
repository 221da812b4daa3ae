/// <summary>
/// The request client that both websocket clients implement.
/// </summary>
public interface IRequestClient
{
}
