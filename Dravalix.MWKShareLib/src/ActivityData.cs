/*
 * Plain data holders for activities, with no behaviour of their own: ActivityValue carries one
 * setting in several typed forms, ActivityPlayer pairs an Actor with a join time, and
 * ActivityTimeRecord keeps the fields of one activity schedule record. Nothing here validates
 * these values or links them together.
 */
using System;
namespace Dravalix.MWKShareLib
{
    /// <summary>
    /// 活動數值
    /// </summary>
    public class ActivityValue
    {
        public string valueString;
        public TimeSpan valueTimeSpan;
        public TimeSpan valueTimeSpan2;
        public DateTime valueStartTime;
        public DateTime valueEndTime;
        public long valueBigint = 0L;
        public int valueInt = 0;
    }

    /// <summary>
    /// 參加活動的玩家
    /// </summary>
    public class ActivityPlayer
    {
        public Actor player;
        public int joinTime = 0;
    }

    /// <summary>
    /// 活動時間設定
    /// </summary>
    public class ActivityTimeRecord
    {
        public int n_ID;
        public int n_CONTENT;
        public int n_OPEN_MONTH;
        public int n_OPEN_DAY;
        public int n_OPEN_WEEK;
        public string s_OPEN_TIME;
        public int n_END_MINUTE;
        public int n_COOLDOWN_MINUTE;
        public int n_OPEN_COUNT;
        public int n_CONTROL;
    }
}
