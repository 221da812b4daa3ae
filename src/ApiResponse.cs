using Newtonsoft.Json.Linq;

/// <summary>
/// What a request returns: the reply's data and status, a batch's results, and the raw reply.
/// Every member is null when no reply was read.
/// </summary>
public class ApiResponse
{
    public JObject ResponseData { get; set; }

    public JObject RequestStatus { get; set; }

    public JArray Results { get; set; }

    public JObject RawResponse { get; set; }
}
