/*
 * Sources of friend points, each written to JSON as its JsonName token; Give is 0, so an unset
 * value reads as Give.
 */
namespace Dravalix.MWKShareLib
{
    public enum FriendPointSource
    {
        [JsonFx.Json.JsonName("_FG")]
        Give = 0,
        [JsonFx.Json.JsonName("_FA")]
        Activity = 1,
        [JsonFx.Json.JsonName("_FV")]
        VIP = 2,
        [JsonFx.Json.JsonName("_FC")]
        Complex = 3,
        [JsonFx.Json.JsonName("_DP")]
        DoublePlayer = 4,
    }
}
