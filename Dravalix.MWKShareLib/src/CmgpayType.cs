/*
 * Cmgpay product kinds, numbered 0, 1 and 2 like GooglePlayBillType but written with their own
 * tokens.
 */
namespace Dravalix.MWKShareLib
{
    public enum CmgpayType
    {
        [JsonFx.Json.JsonName("_CTNO")]
        None = 0,
        [JsonFx.Json.JsonName("_CTBG")]
        BuyGem = 1,
        [JsonFx.Json.JsonName("_CTR")]
        Relive = 2,
    }
}
