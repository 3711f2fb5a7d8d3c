/*
 * Unix-second helpers: one reads the current UTC time, and the other counts local calendar days
 * between two stamps.
 */
using System;

/// <summary>
/// 时间戳工具（秒）
/// </summary>
public static class TimeUtility
{
    /// <summary>
    /// 当前 Unix 时间戳（秒）
    /// </summary>
    public static long GetCurrentTimeStamp()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// 两个时间戳相差的天数（按本地日历日）
    /// </summary>
    public static int GetDayDifference(long timeStamp, long otherTimeStamp)
    {
        DateTime day = DateTimeOffset.FromUnixTimeSeconds(timeStamp).LocalDateTime.Date;
        DateTime otherDay = DateTimeOffset.FromUnixTimeSeconds(otherTimeStamp).LocalDateTime.Date;
        // Times of day drop out, so 23:59 and 00:01 on the next local day give 1. The result is
        // positive when timeStamp is the later day.
        return (day - otherDay).Days;
    }
}
