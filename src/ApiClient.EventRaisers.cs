/*
 * Raises the client's connected, close and error notifications with the client as sender, doing
 * nothing when no handler is attached.
 */
using System;
using System.Net.WebSockets;

public partial class ApiClient
{
    #region Methods

    #region Internal logic

    public void OnConnected()
    {
        connected?.Invoke(this, EventArgs.Empty);
    }

    private void OnClosed(WebSocketCloseStatus status)
    {
        closeReceived?.Invoke(this, status);
    }

    private void OnFailed(Exception ex)
    {
        errorOccurred?.Invoke(this, ex);
    }

    #endregion

    #endregion
}
