/*
 * Slot contents numbered 1 to 8, each written to JSON as a token. Every alias below reuses a base
 * member's value and token, so a stored alias string and its base name map to the same number;
 * FishFood, for example, is EP (2) and writes _FSB.
 */
namespace Dravalix.MWKShareLib
{
    public enum FriendSlotType
    {
        [JsonFx.Json.JsonName("_FSA")]
        Gold = 1,
        [JsonFx.Json.JsonName("_FSB")]
        EP = 2,
        [JsonFx.Json.JsonName("_FSC")]
        GEM = 3,
        /// <summary>
        /// Item (4) has no alias below, so only this name maps to 4 and to _FSD.
        /// </summary>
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
        // The slot-type names LocalPlayerprefsData saves and reads back, one per value above.
        [JsonFx.Json.JsonName("_FSA")] GoldItem = Gold,
        /// <summary>
        /// When a value has two names, Enum.ToString may return either one, so compare by value
        /// rather than by name string.
        /// </summary>
        [JsonFx.Json.JsonName("_FSB")] FishFood = EP,
        [JsonFx.Json.JsonName("_FSC")] Shell = GEM,
        [JsonFx.Json.JsonName("_FSE")] Puzzle = RoleChip,
        [JsonFx.Json.JsonName("_FSF")] Equip = PetChip,
        [JsonFx.Json.JsonName("_FSG")] Bill = EXP,
        [JsonFx.Json.JsonName("_FSH")] FishingPole = GAIN,
    }
}
