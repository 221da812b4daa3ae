using System;

internal static class Clock
{
    internal static DateTime Now()
    {
        return DateTime.Now;
    }
}
