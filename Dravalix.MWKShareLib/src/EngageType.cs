/*
 * Engagement points with explicit numbers 0 to 18, so reordering keeps each value stable; unlike
 * most enums here, it has no JsonName tokens.
 */
namespace Dravalix.MWKShareLib
{
    public enum EngageType
    {
        SinglePlay = 0,
        DoublePlay = 1,
        Role = 2,
        Pet = 3,
        Equipment = 4,
        GiveFriendPoint = 5,
        FriendLottery = 6,
        BuyGem = 7,
        BuyGold = 8,
        BuyEnergy = 9,
        Signin = 10,
        Friend = 11,
        Mail = 12,
        Item = 13,
        Chest = 14,
        RoleInfo = 15,
        FrinedInfo = 16,
        Help = 17,
        Setting = 18,
    }
}
