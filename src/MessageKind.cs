/// <summary>
/// Types of payloads exchanged between server and client.
/// </summary>
public enum MessageKind
{
    /// <summary>
    /// Server sent hello. (OP 0).
    /// </summary>
    Hello = 0,

    /// <summary>
    /// Acknowledgement from server to client of successful identification request. (OP 2).
    /// </summary>
    Identified = 2,

    /// <summary>
    /// Server sent event. (OP 5).
    /// </summary>
    Event = 5,

    /// <summary>
    /// Response to client request. (OP 7).
    /// </summary>
    RequestResponse = 7,

    /// <summary>
    /// Client made identification request to server. (OP 1).
    /// </summary>
    Identify = 1,

    /// <summary>
    /// Client request response batch. (OP 9).
    /// </summary>
    RequestBatchResponse = 9,

    /// <summary>
    /// Client reidentify request. (OP 3).
    /// </summary>
    Reidentify = 3,

    /// <summary>
    /// Client request batch. (OP 8).
    /// </summary>
    RequestBatch = 8,

    /// <summary>
    /// Client request. (OP 6).
    /// </summary>
    Request = 6
}
