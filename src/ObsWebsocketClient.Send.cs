/*
 * Sends requests through the client: a raw JSON string is parsed and sent, with the message id
 * stripped from its reply; a stage number picks a request type; and a metric report builds a
 * payload that may start from a stored current value.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Serilog;
using System;
using System.Threading.Tasks;
using static Newtonsoft.Json.JsonConvert;

public partial class ObsWebsocketClient : IRequestClient
{
	public async Task<ApiResponse> Send(string message)
	{
		JObject jMessage = JObject.Parse(message); // Convert passed message to JObject

		ApiResponse response = await SendMessageAsync(jMessage).ConfigureAwait(false); // Continue on to overloaded function
		response.ResponseData.Remove("message-id"); // Remove message id from the reply

		return response;
	}

	public async Task SendField(int stage)
	{
		// Any stage other than 1 to 3, such as 0 or a negative number, keeps the default type.
		string requestType = "request-default";
		switch (stage)
		{
			case 1:
				requestType = "request-1";
				break;
			case 2:
				requestType = "request-2";
				break;
			case 3:
				requestType = "request-3";
				break;
		}

		await FetchJsonAsync2(requestType, null).ConfigureAwait(false);
	}

	public async Task ReportMetric(string reportName, string reportText, double metricOffset, bool isRetry)
	{
		double current = 0d;
		// On retry, the value starts from current-key in the fetched settings, or 0 if that key is
		// absent; for example, current 5 with offset 2 sends 7.
		if (isRetry)
		{
			JObject settings = await BuildRequest(reportName, reportText).ConfigureAwait(false);
			JToken token = settings["current-key"];
			current = token == null ? 0d : token.Value<double>();
		}

		JObject payload = new JObject();
		payload.Add("text-key", reportText);
		payload.Add("value-key", current + metricOffset);
		// A null or empty name leaves the name key out of the payload.
		if (!string.IsNullOrEmpty(reportName))
		{
			payload.Add("name-key", reportName);
		}

		await FetchJsonAsync2("report-request", payload).ConfigureAwait(false);
	}
}
