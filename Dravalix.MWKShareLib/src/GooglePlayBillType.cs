/*
 * Google Play billing product kinds 0 to 2, the same numbers CmgpayType uses, written with _GP
 * tokens.
 */
namespace Dravalix.MWKShareLib
{
    public enum GooglePlayBillType
    {
        [JsonFx.Json.JsonName("_GPNO")]
        None = 0,
        [JsonFx.Json.JsonName("_GPBG")]
        BuyGem = 1,
        [JsonFx.Json.JsonName("_GPR")]
        Relive = 2,
    }
}
