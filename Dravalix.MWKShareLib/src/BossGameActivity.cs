/*
 * BossGameActivity adds nothing to Activity; isPassStart defaults to false, which keeps an
 * in-progress window.
 */
using JsonFx.Json;
using UtilityLib;
using System.Timers;


namespace Dravalix.MWKShareLib
{
    public class BossGameActivity:Activity
    {
        public BossGameActivity(ActivityType type, ActivityTimeRecord record, bool isPassStart = false)
            : base(type, record, isPassStart)
        {
        }
    }
}
