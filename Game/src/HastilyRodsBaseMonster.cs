/*
 * Common base for the falling blocks: subclasses override Update and OnTriggerEnter, and compare
 * GetCacheWorldPos with mV3ButtomScreenPos to decide when to hand themselves back to their pool.
 * The empty virtual hooks here do nothing.
 */
using UnityEngine;
using Define;

/// <summary>
/// Shared base for the blocks: caches the transform and game object, and holds the recycle line one
/// unit below the bottom of the screen.
/// </summary>
public abstract class HastilyRodsBaseMonster : MonoBehaviour
{
    /// <summary>
    /// Seconds between recycle checks, for subclasses that throttle them.
    /// </summary>
    protected const float RECYCLE_CHECK_DELAY = 0.5f;

    private Transform mTraCache;
    private GameObject mObjCache;

    protected float mLastCheckRecycleTime = 0.0f;

    protected Vector3 mV3ButtomScreenPos;


    #region UnityFunction
    protected virtual void Start()
    {

        // This is set only in Start, so a subclass that overrides Start must call base.Start
        // first, or the line stays at zero.
        mV3ButtomScreenPos = MainManage.GetGamePlayUI().ComputePoint(0f, 0f) - new Vector3(0, 1, 0);

    }

    protected virtual void Update()
    {
        
    }

    protected virtual void DeadEvent()
    {

    }

    protected virtual void Damage()
    {

    }


    protected virtual void MonsterOut()
    {

    }

    public abstract void OnTriggerEnter(Collider other);


    #endregion

    #region Publicfunction

    public Transform GetTraCache
    {
        get
        {
            // Looked up once on first access, then reused.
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
    #endregion

}
