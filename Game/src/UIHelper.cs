using System;
using Dravalix.MWKShareLib;

/// <summary>
/// Small helpers for the screens: copies of actor and friend data, time texts and enum names.
/// </summary>
public static class UIHelper
{
    /// <summary>
    /// A new actor with the fields Actor.CopyTo copies; null gives null.
    /// </summary>
    public static Actor Clone(Actor source)
    {
        if (source == null)
        {
            return null;
        }
        Actor copy = new Actor();
        source.CopyTo(copy);
        return copy;
    }

    public static FriendData Clone(FriendData source)
    {
        return source == null ? null : source.Clone();
    }

    /// <summary>
    /// How long ago time was, by server time: "刚刚", "N分钟前", "N小时前" or "N天前".
    /// </summary>
    public static string GetBeforeTimeString(DateTime time)
    {
        TimeSpan span = Singleton<ServerTimeSystem>.Instance.ServerTime - time;
        if (span.TotalDays >= 1)
        {
            return (int)span.TotalDays + "天前";
        }
        if (span.TotalHours >= 1)
        {
            return (int)span.TotalHours + "小时前";
        }
        if (span.TotalMinutes >= 1)
        {
            return (int)span.TotalMinutes + "分钟前";
        }
        return "刚刚";
    }

    /// <summary>
    /// The time left of a cool-down of seconds that started at startTime, as "mm:ss" (or "h:mm:ss");
    /// left is zero once it has run out.
    /// </summary>
    public static string GetColdDownTime(DateTime now, DateTime startTime, float seconds, out TimeSpan left)
    {
        left = startTime.AddSeconds(seconds) - now;
        if (left < TimeSpan.Zero)
        {
            left = TimeSpan.Zero;
        }
        if (left.TotalHours >= 1)
        {
            return string.Format("{0}:{1:D2}:{2:D2}", (int)left.TotalHours, left.Minutes, left.Seconds);
        }
        return string.Format("{0:D2}:{1:D2}", left.Minutes, left.Seconds);
    }

    public static string GetEnumName(Enum value)
    {
        return value.ToString();
    }

    public static bool IsTheSameDate(DateTime a, DateTime b)
    {
        return a.Date == b.Date;
    }
}
