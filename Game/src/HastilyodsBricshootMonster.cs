/*
 * Runs one shooting block through a fixed cycle each frame: it recycles itself once below the
 * screen, arms on crossing the firing height, then fires from its own bullet pool after the start
 * delay. The pool manager subscribes the recycle callback when the block is created, calls Reset
 * when taking it back, and calls InitializeMonster after placing it, while Start runs once per
 * instance. Bullets return to this block's queue through RecycleBullet, so each block keeps its
 * own pool.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Define;

/// <summary>
/// A block that waits until it falls below 80% of the screen height, then fires one bullet once 1.5
/// seconds have passed since its last reset.
/// </summary>
public class HastilyodsBricshootMonster : HastilyRodsBaseMonster
{

    public delegate void RecycleHastilyRodsMonster(HastilyodsBricshootMonster monster);
    /// <summary>
    /// Update invokes this without a null check, so it must be subscribed before the first frame.
    /// </summary>
    public RecycleHastilyRodsMonster mDelRecycleHastilyRodsMonster;

    public Animation mAnimation;

    /// <summary>
    /// The delay is measured from mCurShootTime, which Start and Reset set, not from the moment of
    /// arming; a block reset at 10 s and armed at 12 s fires at once.
    /// </summary>
    protected float mShootDelay; 

    protected float mCurShootTime; 

    /// <summary>
    /// Passed unchanged as the bullet's move time for every shot.
    /// </summary>
    protected float mBulletMoveTime;

    public GameObject mPreBullet; 
    public Transform mShootBulletPt;

    private bool mToShoot;

    /// <summary>
    /// Only its y is read, as the arming height at 80% of the screen.
    /// </summary>
    Vector3 mV3CenterScreenPos;

    /// <summary>
    /// Zero means aim near the player; the manager sets it only for a direction other than Null.
    /// </summary>
    public Vector3 mV3ShootBulletDir;

    float mShootOnceDelay;

    /// <summary>
    /// Time of the last shot; Reset leaves it unchanged.
    /// </summary>
    float mCurshootOnceTime;

    /// <summary>
    /// Bullets left to fire in this life; Reset sets it back to 1.
    /// </summary>
    int mBulletCount;

    /// <summary>
    /// Holds this block's idle bullets; new bullets are made only when it is empty.
    /// </summary>
    protected Queue<BaseMonsterBullet> mQueueBaseMonsterBullet = new Queue<BaseMonsterBullet>();

    #region UnityFunction
    protected override void Start()
    {
        base.Start();
        mShootDelay = 1.5f;
        mBulletMoveTime = 50;
        mShootOnceDelay = 0.5f;
        mV3CenterScreenPos = MainManage.GetGamePlayUI().ComputePoint(1f, 0.8f);
        mCurShootTime = Time.time; 
        mToShoot = false;
        mBulletCount = 1;

    }

    public void InitializeMonster()
    {
        PlayAnim("attack");
    }

    public void Reset()
    {
        // Restores the firing state for a block taken from the pool; Start runs only once per
        // instance.
        mBulletCount = 1;
        mToShoot = false;
        mCurShootTime = Time.time; 
    }

    protected override void Update()
    {
        // Checked every frame, unlike the plain block's half-second check.
        if (GetCacheWorldPos.y < mV3ButtomScreenPos.y)
        {
            mDelRecycleHastilyRodsMonster(this);
            // Returning here keeps a block that was just recycled from arming or firing in the
            // same frame.
            return;
        }
        if(!mToShoot)
        {
            if(GetCacheWorldPos.y<mV3CenterScreenPos.y)
            {
                mToShoot = true;
            }
            return;
        }
        if (Time.time - mCurShootTime > mShootDelay)
        {
            if (mBulletCount > 0)
            {
                // Both gates must pass: with a Reset at 10 s and a last shot at 11.8 s, the next
                // shot comes only after 12.3 s.
                if (Time.time - mCurshootOnceTime > mShootOnceDelay)
                {
                    Vector3 v3ShootDir=Vector3.zero;
                    if (mV3ShootBulletDir == Vector3.zero)
                    {
                        // Int Random.Range gives -5 to 4, so the aim can be up to 5 units off the
                        // player.
                        Vector3 temp = MainManage.GetPlayer().transform.position + new Vector3(UnityEngine.Random.Range(-5, 5), UnityEngine.Random.Range(-5, 5), 0);
                        // The direction is not normalised, so its length grows with the distance
                        // to the aim point.
                        v3ShootDir = temp - mShootBulletPt.position;
                    }
                    else
                    {
                        v3ShootDir = mV3ShootBulletDir;
                    }
                    
                    ShootOnce(v3ShootDir);
                    // With one bullet per life, this ends firing until the next Reset.
                    mBulletCount -= 1;
                    mCurshootOnceTime = Time.time;
                    PlayAnim("attack");
                }
            }

        }
       
    }

    #endregion

  
    #region Function

    /// <summary>
    /// Reads targetpos[0] to targetpos[count-1], so the list needs at least count entries.
    /// </summary>
    private void ShootBullet(int count, List<Vector3> targetpos)
    {
        for (int i = 0; i < count; i++)
        {
            ShootOnce(targetpos[i], mBulletMoveTime);
        }
    }

    private void ShootOnce(List<Vector3> listWaypt, float bulletMoveTime)
    {
        BaseMonsterBullet monsterBullet = null;

        if (null == mQueueBaseMonsterBullet ||
           mQueueBaseMonsterBullet.Count <= 0)
        {
            GameObject objTemp = Instantiate(mPreBullet) as GameObject;
            monsterBullet = objTemp.GetComponent<BaseMonsterBullet>();
            // Bullets are parented to the block, so they move with the scrolling stage.
            monsterBullet.GetTraCache.parent = GetTraCache;

            // Only fresh bullets subscribe, so pooled ones keep a single handler.
            monsterBullet.mDelRecycleBullet += RecycleBullet;
        }
        else
        {
            monsterBullet = mQueueBaseMonsterBullet.Dequeue();
            NGUITools.SetActive(monsterBullet.GetObjCache, true);
        }

        // Bullet data is created once per bullet and overwritten on later shots.
        if (monsterBullet.mBulletData == null)
        {
            monsterBullet.mBulletData = new BulletData();
        }

        monsterBullet.GetTraCache.localPosition =  mShootBulletPt.localPosition;
        // The list is stored as given, not copied.
        monsterBullet.mBulletData.mListBulletWayPoint = listWaypt;
        monsterBullet.mBulletData.mMoveTime = bulletMoveTime;
        monsterBullet.mBulletData.mBulletMoveType=BulletMoveType.CurveMove;
        monsterBullet.Shoot();
    }

    private void ShootOnce(Vector3 targetpos, float bulletMoveTime)
    {
        BaseMonsterBullet monsterBullet = null;

        if (null == mQueueBaseMonsterBullet ||
           mQueueBaseMonsterBullet.Count <= 0)
        {
            GameObject objTemp = Instantiate(mPreBullet) as GameObject;
            monsterBullet = objTemp.GetComponent<BaseMonsterBullet>();
            monsterBullet.GetTraCache.parent = GetTraCache;

            monsterBullet.mDelRecycleBullet += RecycleBullet;
        }
        else
        {
            monsterBullet = mQueueBaseMonsterBullet.Dequeue();
            NGUITools.SetActive(monsterBullet.GetObjCache, true);
        }

        if (monsterBullet.mBulletData == null)
        {
            monsterBullet.mBulletData = new BulletData();
        }

        monsterBullet.GetTraCache.localPosition = mShootBulletPt.localPosition;
        monsterBullet.mBulletData.mV3ShootTarget = targetpos;
        monsterBullet.mBulletData.mMoveTime = bulletMoveTime;
        monsterBullet.mBulletData.mBulletMoveType = BulletMoveType.LinerMove;
        monsterBullet.Shoot();

    }

    private void ShootOnce(Vector3 v3Dir)
    {
        BaseMonsterBullet monsterBullet = null;

        if (null == mQueueBaseMonsterBullet ||
           mQueueBaseMonsterBullet.Count <= 0)
        {
            GameObject objTemp = Instantiate(mPreBullet) as GameObject;
            monsterBullet = objTemp.GetComponent<BaseMonsterBullet>();
            monsterBullet.GetTraCache.parent = GetTraCache;

            monsterBullet.mDelRecycleBullet += RecycleBullet;
        }
        else
        {
            monsterBullet = mQueueBaseMonsterBullet.Dequeue();
            NGUITools.SetActive(monsterBullet.GetObjCache, true);
        }

        if (monsterBullet.mBulletData == null)
        {
            monsterBullet.mBulletData = new BulletData();
        }



        // This overload places the bullet by world position, unlike the other two, which copy the
        // fire point's local position.
        Vector3 mV3Pos=mShootBulletPt.position;
        // Keeps bullets on the z 0 plane.
        mV3Pos.z=0;
        monsterBullet.GetTraCache.position = mV3Pos;
        monsterBullet.mBulletData.mV3MoveDir = v3Dir;
        monsterBullet.mBulletData.mMoveTime = mBulletMoveTime;
        monsterBullet.mBulletData.mBulletMoveType = BulletMoveType.DirMove;
        monsterBullet.Shoot();

    }

    #endregion

    #region Publicfunction
    private void RecycleBullet(BaseMonsterBullet bullet)
    {
        // Queued bullets stay children of this block.
        mQueueBaseMonsterBullet.Enqueue(bullet);
    }

    private void PlayAnim(string animName)
    {
        // The Animation component needs a clip named attack.
        mAnimation.Play(animName);
    }

    public override void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Character"))
        {
            MainManage.GetEffectManage().PlayerBulletEffectDequeue(MainManage.GetPlayer().position, Vector3.one*2, false);
        }
    }
    #endregion
}
