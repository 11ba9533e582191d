namespace Dravalix.MWKShareLib
{
    /// <summary>
    /// The wire names run "_FSA" to "_FSH" in value order, so the letter tracks the number and not
    /// the meaning. Append new members with the next letter.
    /// </summary>
    public enum FriendSlotType
    {
        [JsonFx.Json.JsonName("_FSA")]
        Gold = 1,
        [JsonFx.Json.JsonName("_FSB")]
        EP = 2,
        [JsonFx.Json.JsonName("_FSC")]
        GEM = 3,
        [JsonFx.Json.JsonName("_FSD")]
        Item = 4,
        [JsonFx.Json.JsonName("_FSE")]
        RoleChip = 5,
        [JsonFx.Json.JsonName("_FSF")]
        PetChip = 6,
        [JsonFx.Json.JsonName("_FSG")]
        EXP = 7,
        [JsonFx.Json.JsonName("_FSH")]
        GAIN = 8,
    }
}
