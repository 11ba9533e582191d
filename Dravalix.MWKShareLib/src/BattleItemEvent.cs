/*
 * Battle item events, written to JSON as JsonName tokens; None is 0, the value of an unset field.
 */
namespace Dravalix.MWKShareLib
{
    public enum BattleItemEvent
    {
        [JsonFx.Json.JsonName("_NO")]
        None = 0,
        [JsonFx.Json.JsonName("_SP")]
        Sprint = 1,
    }
}
