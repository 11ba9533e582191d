/*
 * Currency kinds for JSON. Each alias reuses its base member's value and token, so GOLD, Golden or
 * CURRENCY_TYPE_GOLD all write _CG and read back as Gold (1).
 */
namespace Dravalix.MWKShareLib
{
    public enum CurrencyType
    {
        [JsonFx.Json.JsonName("_CG")]
        Gold = 1,
        [JsonFx.Json.JsonName("_CD")]
        Gem = 2,
        [JsonFx.Json.JsonName("_RM")]
        RMB = 3,
        // Other spellings the game's scripts use for the same currencies.
        [JsonFx.Json.JsonName("_CG")] GOLD = Gold,
        [JsonFx.Json.JsonName("_CG")] Golden = Gold,
        [JsonFx.Json.JsonName("_CG")] CURRENCY_TYPE_GOLD = Gold,
        [JsonFx.Json.JsonName("_CD")] GEM = Gem,
        [JsonFx.Json.JsonName("_CD")] Diamond = Gem,
    }
}
