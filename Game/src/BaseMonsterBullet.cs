/*
 * Moves a monster bullet and returns it to its owner through the mDelRecycleBullet callback. Shoot
 * starts an iTween move, either along the waypoint path or straight to a target, and aims the
 * trail effect opposite the move direction. Update also pushes the bullet along mV3MoveDir every
 * frame and checks about once per second whether it has left the padded screen bounds. Leaving the
 * screen, touching a "Character" collider, or finishing the path tween all lead to Recycle.
 * Recycle deactivates the object before invoking the callback, so only the first of these triggers
 * takes effect.
 */
using UnityEngine;
using System;

// 怪物可发射子弹的基础信息
public class BaseMonsterBullet : MonoBehaviour 
{
    /// <summary>
    /// Time.time must exceed the last check by more than this before bounds are tested again.
    /// Because mLastCheckTime starts at 0, the first check happens after one second of game time.
    /// </summary>
    private const float RECYCLE_DELAY = 1f;             // 多少秒检查一次出不出边界

    public delegate void RecycleBullet(BaseMonsterBullet bullet);

    public BulletData mBulletData;

    protected Vector3 mV3TopPos;                          // 右上角的世界坐标
    protected Vector3 mV3ButtomPos;                       // 左下角的世界坐标

    private Transform mTraCache;
    private GameObject mObjCache;
    public Transform mTraBulletMoveEffect;

    private float mLastCheckTime = 0;

    /// <summary>
    /// Recycle does nothing while this is null, so the pool owner must assign it before the bullet
    /// can be returned.
    /// </summary>
    public RecycleBullet mDelRecycleBullet = null;              // 回收子弹方法

    /// <summary>
    /// Caches transform on first access so later reads skip the component lookup.
    /// </summary>
    public Transform GetTraCache
    {
        get
        {
            if (null == mTraCache)
            {
                mTraCache = transform;
            }

            return mTraCache;
        }
    }

    public GameObject GetObjCache
    {
        get
        {
            if (null == mObjCache)
            {
                mObjCache = gameObject;
            }

            return mObjCache;
        }
    }

    public Vector3 GetCacheWorldPos
    {
        get
        {
            return GetTraCache.position;
        }
    }

    public void Shoot()
    {
        // Reads mBulletData before Move's null check, so mBulletData must be assigned before Shoot
        // is called.
        if (mBulletData.mBulletMoveType == BulletMoveType.Path)
        {
            Action MoveMethod = () =>
                {
                    // iTween sends the "oncomplete" method name as a message to the target object
                    // when the path ends, which calls this class's private Recycle.
                    iTween.MoveTo(GetObjCache, iTween.Hash("path", mBulletData.mListBulletWayPoint.ToArray(), "time", mBulletData.mMoveTime, "easetype", iTween.EaseType.linear, "oncomplete", "Recycle"));    
                };

            Move(MoveMethod);
        }
        else if (mBulletData.mBulletMoveType == BulletMoveType.LinerMove)
        {
            Action MoveMethod = () =>
                {
                    iTween.MoveTo(GetObjCache, mBulletData.mV3ShootTarget, mBulletData.mMoveTime);  
                };

            Move(MoveMethod);
        }

        // 设置子弹移动特效的朝向
        SetBulletEffectDir();
    }

    #region MonoBehavior

    private void Awake()
    {
        // The screen corners are widened by one world unit on each side, so a bullet counts as out
        // only once it is fully past the edge.
        mV3TopPos = PetBattleManage.Instance.GetScreenRightTop + new Vector3(1f, 1f, 0f);
        mV3ButtomPos = PetBattleManage.Instance.GetScreenLeftButtom - new Vector3(1f, 1f, 0f);
    }
    #endregion

    /// <summary>
    /// 设置子弹移动方向
    /// </summary>
    private void SetBulletEffectDir()
    {
        Vector3 dir = Vector3.zero;
        // The effect's forward is set to the reverse of the travel direction, so the trail points
        // back along the path.
        dir = mBulletData.mV3MoveDir * -1;

        mTraBulletMoveEffect.forward = dir;
    }

    /// <summary>
    /// 移动
    /// </summary>
    private void Move(Action MoveMethod)
    {
        if (mBulletData != null && GetObjCache != null && MoveMethod != null)
        {
            MoveMethod();
        }
    }

    private void Update()
    {
        if (Time.time - mLastCheckTime > RECYCLE_DELAY)
        {
            mLastCheckTime = Time.time;

            // 检测自己是否离开边界
            if (IsOutScreen())
            {
                Recycle();
                return;
            }
        }

        // This movement runs every frame in addition to any iTween move, at four units per second
        // times mV3MoveDir.
        transform.position = transform.position + mBulletData.mV3MoveDir * Time.deltaTime * 4;
    }

    // 判断是否超出屏幕
    private bool IsOutScreen()
    {
        if (GetCacheWorldPos.y < mV3ButtomPos.y ||
          GetCacheWorldPos.x < mV3ButtomPos.x ||
          GetCacheWorldPos.x > mV3TopPos.x || GetCacheWorldPos.y > mV3TopPos.y)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 碰撞检测
    /// </summary>
    /// <param name="other"></param>
    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Character"))
        {
            Recycle();
        }
    }

    /// <summary>
    /// Recycle this item.
    /// </summary>
    void Recycle()
    {
        // The activeSelf test makes a second call a no-op once the bullet has been deactivated by
        // an earlier trigger.
        if (mDelRecycleBullet != null && GetObjCache != null && GetObjCache.activeSelf)
        {
            // Deactivation and iTween.Stop happen before the callback so the pool receives a
            // bullet that is already idle.
            NGUITools.SetActive(GetObjCache, false);

            if (GetObjCache != null)
            {
                iTween.Stop(GetObjCache);
            }

            mDelRecycleBullet(this);
        }
    }

    /// <summary>
    /// Recycle this item.
    /// </summary>
    private void DestroyBullet()
    {
        Recycle();
    }
}
