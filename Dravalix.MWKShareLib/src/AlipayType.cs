/*
 * Alipay product kinds, each written to JSON as the short token in its JsonName.
 */
namespace Dravalix.MWKShareLib
{
    public enum AlipayType
    {
        [JsonFx.Json.JsonName("_ATNO")]
        None = 0,
        [JsonFx.Json.JsonName("_ATBG")]
        BuyGem = 23,
        [JsonFx.Json.JsonName("_ATR")]
        Relive = 26,
    }
}
