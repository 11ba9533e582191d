/*
 * Chance kinds with JSON tokens; Friend is 0, so an unset value reads as Friend.
 */
namespace Dravalix.MWKShareLib
{
    public enum ChanceType
    {
        [JsonFx.Json.JsonName("_CHTF")]
        Friend = 0,
        [JsonFx.Json.JsonName("_CHTC")]
        Chest1 = 1,
    }
}
