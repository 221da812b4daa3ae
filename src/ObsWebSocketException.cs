using System;

namespace ObsWebSocket.Core.Common
{
    public enum ObsWebSocketError
    {
        ConnectionClosedByHost
    }

    /// <summary>
    /// Raised when the connection can no longer be used; the message names the reason.
    /// </summary>
    public class ObsWebSocketException : Exception
    {
        public ObsWebSocketException(ObsWebSocketError error) : base(error.ToString())
        {
        }
    }
}
