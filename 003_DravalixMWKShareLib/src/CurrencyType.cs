namespace Dravalix.MWKShareLib
{
    /// <summary>
    /// The wire names are "_CG", "_CD" and "_RM". Values start at 1.
    /// </summary>
    public enum CurrencyType
    {
        [JsonFx.Json.JsonName("_CG")]
        Gold = 1,
        [JsonFx.Json.JsonName("_CD")]
        Gem = 2,
        [JsonFx.Json.JsonName("_RM")]
        RMB = 3,
    }
}
