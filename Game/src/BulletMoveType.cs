/*
 * Lists the ways a bullet can move, numbered from zero.
 */
using UnityEngine;

public enum BulletMoveType
{
    CurveMove,
    LinerMove,
    DirMove,
    Path,
}
