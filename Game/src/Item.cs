/*
 * Declares item kinds for normal play and the Hastilyods mode, plus LuckyType: L, U, C, K, Y, then
 * Lucky.
 */
using UnityEngine;
//根据ItemType来指出具体的类型.
public enum ItemType
{
    /// <summary>
    /// The fast-mode names after Fragment reuse 0 to 4, sharing values with Exp through BlueGem.
    /// </summary>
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
    // Battle item-event numbers for fast mode (GetDrop.OpenFastByServer/EndFastByServer send them).
    NoTime_open = 0, NoTime_close = 1, speedLow_open = 2, speedMiddle_open = 3, speedHigh_open = 4,
 }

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
