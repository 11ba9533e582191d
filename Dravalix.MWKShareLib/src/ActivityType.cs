/*
 * Kinds of activity; BossGame is 1, so the default value 0 has no member name.
 */
namespace Dravalix.MWKShareLib
{
    public enum ActivityType
    {
        BossGame = 1,
    }
}
