using System;

public static class DateTimeExtensions
{
    /// <summary>
    /// True once the local clock has reached eta; a default (MinValue) eta counts as passed.
    /// </summary>
    public static bool IsNowPassedETA(this DateTime eta)
    {
        return DateTime.Now >= eta;
    }

    /// <summary>
    /// The current unix time in seconds.
    /// </summary>
    public static long GetCurTimestamp()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }
}
