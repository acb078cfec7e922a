using System;

/// <summary>
/// 时间类
/// </summary>
public class Timestamp
{
    /// <summary>
    /// 获取1970年1月1日0時至今经历的天数
    /// </summary>
    public static int Day
    {
        get
        {
            //每天 24h * 60m * 60s * 10000 * 1000 的倒数
            double dayNum = 1.15740740740740740740740740740741e-12;
            // 621355968000000000 is the tick count at 1970-01-01 00:00 UTC. A day is
            // 864,000,000,000 ticks, so this multiplies by the reciprocal and truncates toward
            // zero.
            return (int)((DateTime.UtcNow.Ticks - 621355968000000000) * dayNum);
        }
    }

    /// <summary>
    /// 获取1970年1月1日0時至今经历的秒数
    /// </summary>
    public static long SecondL
    {
        get
        {
            //每秒 10000 * 1000 的倒数
            double sencondNum = 0.0000001;
            // A tick is 100 ns, which gives 10,000,000 ticks per second; the double product is
            // truncated to whole seconds.
            return (long)((DateTime.UtcNow.Ticks - 621355968000000000) * sencondNum);
        }
    }

    /// <summary>
    /// 获取1970年1月1日0時至今经历的秒数32位
    /// </summary>
    public static int Second
    {
        get
        {
            //每秒 10000 * 1000 的倒数
            double sencondNum = 0.0000001;
            return (int)((DateTime.UtcNow.Ticks - 621355968000000000) * sencondNum);
        }
    }

    /// <summary>
    /// 获取1970年1月1日0時至今经历的毫秒数
    /// </summary>
    public static long MilliSecondL
    {
        get
        {
            //每毫秒 10000 的倒数
            double milliSecondNum = 0.0001;
            return (long)((DateTime.UtcNow.Ticks - 621355968000000000) * milliSecondNum);
        }
    }

    /// <summary>
    /// 获取1970年1月1日0時至今经历的毫秒数的低32位，会回绕，只用于求时间差
    /// </summary>
    public static int MilliSecond
    {
        get
        {
            //每毫秒 10000 的倒数
            double milliSecondNum = 0.0001;
            // The value is cast to long first and then narrowed to int, which keeps only the low
            // 32 bits. It wraps about every 49.7 days, so only differences below about 24.8 days
            // between two readings are meaningful.
            return (int)(long)((DateTime.UtcNow.Ticks - 621355968000000000) * milliSecondNum);
        }
    }
}
