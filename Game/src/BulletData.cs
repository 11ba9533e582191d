using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 子弹的一些需要的信息
/// </summary>
public class BulletData 
{
    public float mMoveTime;         // 子弹的飞行总时间
    public BulletMoveType mBulletMoveType;      // 子弹类型
    public Vector3 mV3ShootTarget;              // 子弹的目标点

    /// <summary>
    /// These are the waypoints for Path bullets; they are passed to iTween as they stand.
    /// </summary>
    public List<Vector3> mListBulletWayPoint = new List<Vector3>();            // 子弹飞行的路径节点

    /// <summary>
    /// This direction drives the per-frame drift in Update, and reversed, it sets the facing of the
    /// trail effect.
    /// </summary>
    public Vector3 mV3MoveDir;                  // 子弹移动的朝向
}
