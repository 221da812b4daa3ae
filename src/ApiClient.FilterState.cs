using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Channels;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Serilog;
using WebSocketSharp;

public partial class ApiClient : IRequestClient
{
	public async Task<string> SelectFilterAsync(string target, string sourceName, int enabledState)
	{
		QueryContext context = new QueryContext
		{
			State = enabledState
		};
		FilterList list = await GetFilterListAsync(sourceName).ConfigureAwait(continueOnCapturedContext: false);
		// Keeps only entries passing CheckRequestFlag, orders them by a key from NewRequestId and
		// takes the first; null when nothing matches.
		FilterInfo filter = Enumerable.FirstOrDefault(Enumerable.OrderBy(Enumerable.Where(list.Filters, context.CheckRequestFlag), PredicateCache.Instance.NewRequestId));
		if (filter == null)
		{
			return null;
		}
		// Passes the filter's current enabled state as 1 or 0; a filter not found yields null rather
		// than the name.
		if (!await SetFilterStateAsync(sourceName, filter.FilterName, filter.FilterEnabled ? 1 : 0).ConfigureAwait(continueOnCapturedContext: false))
		{
			return null;
		}
		return filter.FilterName;
	}

	public async Task<bool> SendModeRequestAsync(int mode)
	{
		string requestType = _MvCJtB8XhBjHvjMatiAIwv2g_uzd.q<string>(-1614842949);
		// Any mode other than 1 or 2 keeps this default request.
		if (mode == 1)
		{
			requestType = _MvCJtB8XhBjHvjMatiAIwv2g_uzd.s<string>(-1168514371);
		}
		if (mode == 2)
		{
			requestType = _MvCJtB8XhBjHvjMatiAIwv2g_uzd.s<string>(1030287204);
		}
		// The response is not inspected, so the method always reports true.
		await RequestAsync(requestType, null).ConfigureAwait(continueOnCapturedContext: false);
		return true;
	}

	public async Task<bool> SetFilterStateAsync(string sourceName, string filterName, int mode)
	{
		FilterInfo filter = await LookupAsync(sourceName, filterName).ConfigureAwait(continueOnCapturedContext: false);
		// False means only that the filter was not found.
		if (filter == null)
		{
			return false;
		}
		JObject payload = new JObject();
		payload.Add(_MvCJtB8XhBjHvjMatiAIwv2g_uzd.p<string>(1420207749), sourceName);
		payload.Add(_MvCJtB8XhBjHvjMatiAIwv2g_uzd.s<string>(228929443), filterName);
		// Mode 2 flips the state read above; any other mode enables only when it is 0.
		if (mode != 2)
		{
			payload.Add(_MvCJtB8XhBjHvjMatiAIwv2g_uzd.s<string>(23657735), mode == 0);
		}
		else
		{
			payload.Add(_MvCJtB8XhBjHvjMatiAIwv2g_uzd.r<string>(-1147389585), !filter.FilterEnabled);
		}
		await RequestAsync(_MvCJtB8XhBjHvjMatiAIwv2g_uzd.r<string>(545530964), payload).ConfigureAwait(continueOnCapturedContext: false);
		return true;
	}
}
