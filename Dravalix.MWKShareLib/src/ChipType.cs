/*
 * Chip kinds Role (1) and Pet (2), written to JSON as JsonName tokens; 0 has no name.
 */
namespace Dravalix.MWKShareLib
{
    public enum ChipType
    {
        [JsonFx.Json.JsonName("_CTR")]
        Role = 1,
        [JsonFx.Json.JsonName("_CTP")]
        Pet = 2,
    }
}
