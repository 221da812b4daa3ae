/// <summary>
/// What the server answers before a session starts: whether it wants a password, and the salt and
/// challenge that the password's hash is made with.
/// </summary>
public interface IRequestContext
{
    bool RequiresAuthentication { get; }

    string Salt { get; }

    string Challenge { get; }
}
