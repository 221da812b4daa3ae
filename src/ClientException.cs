using System;

/// <summary>
/// Exception used to Enrich exceptions with more data before rethrowing.
/// Use for errors occurring inside the library.
/// </summary>
public class ClientException : Exception
{
    /// <summary>
    /// Constructs a base exception with a specific message.
    /// </summary>
    /// <param name="message">The message to be used.</param>
    public ClientException(string message) : base(message)
    {
    }
}
