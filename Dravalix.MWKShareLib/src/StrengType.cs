/*
 * Strengthening currency, numbered from 0 in order; Diamond is an alias of Gem (1).
 */
namespace Dravalix.MWKShareLib
{
    public enum StrengType
    {
        Gold,//將戰魂強化到下一級。
        Gem,
        Lady, //高階戰魂才可以強化到的一種貨幣，用來激活該戰魂全部等級。
        Diamond = Gem,
    }
}
