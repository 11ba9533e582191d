/*
 * Client operating system, written to JSON as the one-letter tokens a and b.
 */
namespace Dravalix.MWKShareLib
{
    public enum MobileOSType
    {
        [JsonFx.Json.JsonName("a")]
        Android = 0,
        [JsonFx.Json.JsonName("b")]
        iOS = 1,
    }
}
