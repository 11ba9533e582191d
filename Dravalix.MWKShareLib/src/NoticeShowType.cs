/*
 * Where a notice is shown; Both (2) is a value of its own, not Notice and Marquee combined as
 * flags.
 */
namespace Dravalix.MWKShareLib
{
    public enum NoticeShowType
    {
        [JsonFx.Json.JsonName("_NSTN")]
        Notice = 0,
        [JsonFx.Json.JsonName("_NSTM")]
        Marquee = 1,
        [JsonFx.Json.JsonName("_NSTB")]
        Both = 2,
    }
}
