/*
 * Converts a nine-way alignment and a distance into signed per-axis offsets: left or top keeps the
 * offset, right or bottom negates it, and a centered axis yields zero.
 */
#nullable enable

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Serilog;
using System.Collections.Concurrent;
using WebSocketSharp;

public partial class ApiClient : IRequestClient
{
	private static double GetHorizontalOffset(
		Alignment alignment,
		double offset
	)
	{
		switch (alignment)
		{
			case Alignment.TopCenter:
			case Alignment.Center:
			case Alignment.BottomCenter:
				return 0;
			case Alignment.TopLeft:
			case Alignment.CenterLeft:
			case Alignment.BottomLeft:
				return offset;
			case Alignment.TopRight:
			case Alignment.CenterRight:
			case Alignment.BottomRight:
				// With offset 5, TopRight gives -5 here, while its vertical offset is +5.
				return -offset;
		}

		// Any alignment outside the nine listed cases gives zero.
		return 0;
	}
	
	private static double GetVerticalOffset(
		Alignment alignment,
		double offset
	)
	{
		switch (alignment)
		{
			case Alignment.TopCenter:
			case Alignment.TopLeft:
			case Alignment.TopRight:
				return offset;
			case Alignment.Center:
			case Alignment.CenterLeft:
			case Alignment.CenterRight:
				return 0;
			case Alignment.BottomCenter:
			case Alignment.BottomLeft:
			case Alignment.BottomRight:
				return -offset;
		}

		// Any alignment outside the nine listed cases gives zero.
		return 0;
	}
}
