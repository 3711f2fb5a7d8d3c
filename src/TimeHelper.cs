using System;

public static class TimeHelper
{
    /// <summary>
    /// DateTime 转 Unix 时间戳（秒）; a time without a kind counts as local time.
    /// </summary>
    public static long ConvertDateTimeInt(DateTime time)
    {
        return new DateTimeOffset(time).ToUnixTimeSeconds();
    }
}
