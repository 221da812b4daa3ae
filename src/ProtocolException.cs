using System;

/// <summary>
/// Exception object for authentication failures.
/// </summary>
public class ProtocolException : Exception
{
    /// <summary>
    /// Constructs a base exception with a specific error message.
    /// </summary>
    /// <param name="message">The message to construct the exception with.</param>
    public ProtocolException(string message) : base(message)
    {
    }
}
