using UnityEngine;
//根据ItemType来指出具体的类型.
public enum ItemType
{
    Exp = 0,
    Coin,
    RedGem,
    GreenGem,
    BlueGem,
    DoubleFire,
    DoubleBonus,
    Fast150,
    Magnet,
    Goddess,
    Protect,
    Hp,
    MaxLv,
    Lucky,
    Fragment,
 }

/// <summary>
/// The first five members share names and values with ItemType, so casts between the two agree only
/// for those.
/// </summary>
public enum HastilyodsItemType
{
    Exp = 0,
    Coin,
    RedGem,
    GreenGem,
    BlueGem,
    Brics,
    BricsButShoot,
}

public enum LuckyType
{
    L,
    U,
    C,
    K,
    Y,
    Lucky,
}
