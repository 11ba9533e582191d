/*
 * Category argument that CommandTesting takes; members number from 0 in order, so Uncategorized is
 * 0, CheatCode is 14, and an inserted member shifts every later value.
 */
namespace Dravalix.MWKShareLib
{
    public enum CommandCategory
    {
        Uncategorized,
        Login,
        Actor,
        Reward,
        ItemMall,
        Mail,
        Pet,
        Role,
        Game,
        Friend,
        Battle,
        Equip,
        Chip,
        Utility,
        CheatCode,
    }
}
