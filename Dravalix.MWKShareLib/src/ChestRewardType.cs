/*
 * Kinds of chest reward, each written to JSON as its JsonName token; 0 has no member.
 */
namespace Dravalix.MWKShareLib
{
    public enum ChestRewardType
    {
        [JsonFx.Json.JsonName("_CRTR")]
        RoleChip = 1,
        [JsonFx.Json.JsonName("_CRTP")]
        PetChip = 2,
        [JsonFx.Json.JsonName("_CRTT")]
        Item = 3,
    }
}
