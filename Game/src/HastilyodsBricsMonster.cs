/*
 * A brick block that checks, at a fixed interval rather than every frame, whether it has fallen
 * below the screen bottom, and then hands itself to its recycle delegate; touching a Character
 * plays a bullet effect at the player.
 */
using UnityEngine;
using Define;
public class HastilyodsBricsMonster: HastilyRodsBaseMonster
{
    public delegate void RecycleHastilyRodsMonster(HastilyodsBricsMonster monster);
    public RecycleHastilyRodsMonster mDelRecycleHastilyRodsMonster;

    #region UnityFunction
    protected override  void Update()
    {
        if (Time.time - mLastCheckRecycleTime > RECYCLE_CHECK_DELAY)
        {
            mLastCheckRecycleTime = Time.time;
            if (GetCacheWorldPos.y < mV3ButtomScreenPos.y)
            {
                mDelRecycleHastilyRodsMonster(this);
            }
        }
    }

    public override void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Character"))
        {
            MainManage.GetEffectManage().PlayerBulletEffectDequeue(MainManage.GetPlayer().position, Vector3.one * 2, false);
        }
    }
    #endregion

}
