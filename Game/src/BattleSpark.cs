/*
 * Spark effect on the player's ship or the friend's ship, chosen by m_bIsMe. Start destroys it
 * when there is no battle friend; otherwise it offsets the spark for the side's role ID and keeps
 * jittering it. Each PlayerBullet hit refreshes a 0.5 s spark timer, plays a sound at most once
 * per 0.2 s and spawns a pair of spark bullets that carry that side's max-level state.
 */
using UnityEngine;
using System.Collections;

public class BattleSpark : MonoBehaviour {

    public GameObject m_objSpark;
    private float m_fSparkTime;
    private bool m_bIsMax;
    private Transform m_traCache;
    private bool m_bIsPlay = false;
    public bool m_bIsMe = true;

	void Start () {
        if (GameData.Instance.BattleFriend == null)
        {
            Destroy(gameObject);
            return;
        }
        m_traCache = transform;
	    if(m_bIsMe)
        Location(GameData.Instance.ActorData.UseRoleID);
        else
            Location(GameData.Instance.BattleFriend.RoleID);
	}

    void Location(int nNum)
    {
        Vector3 v3Position = Vector3.zero;
        // Roles 1 and 5 sit 0.8 below the parent, and roles 2 and 3 sit 1 below and 0.3 forward in
        // z; role 4 and any other ID stay at the parent's origin.
        switch (nNum)
        {
            case 1:
            case 5:
                v3Position.y = -.8f;
                break;
            case 2:
            case 3:
                v3Position.y = -1f;
                v3Position.z = -0.3f;
                break;
            case 4:
                
                break;
        }
        m_traCache.localPosition = v3Position;
        StartCoroutine(KeepMove());
    }

    IEnumerator KeepMove()
    {
        Vector3 position = m_traCache.localPosition;
        while (true)
        {
            // x is replaced every 0.1 s with a value within ±0.001 of zero; the role offset in y
            // and z is kept.
            position.x = Random.Range(-.001f, .001f);
            m_traCache.localPosition = position;
            yield return new WaitForSeconds(.1f);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("PlayerBullet"))
        {
            // Every hit resets the timer, so a running ShowSpark keeps the spark visible while
            // hits continue and hides it about 0.5 s after the last one.
            m_fSparkTime = 0.5f;
            if (!m_bIsPlay)
            {
                m_bIsPlay = true;
                StartCoroutine(PlayBattleSpark());
            }
            if (!m_objSpark.activeSelf)
            {
                StartCoroutine(ShowSpark());
            }
			if(MainManage.battleFriendAI != null)
			{
                // Max level comes from the drop manager for the player and from the friend AI for
                // the friend.
                m_bIsMax = m_bIsMe ?  MainManage.GetGetdrop().IsMaxLv() :  MainManage.battleFriendAI.IsMaxLV();
	            // Two sparks are spawned per hit, one with true and one with false; both need a
	            // live friend.
	            MainManage.GetBulletManage().SparkBulletDequeue(m_traCache.position, true, m_bIsMe, m_bIsMax);
	            MainManage.GetBulletManage().SparkBulletDequeue(m_traCache.position, false, m_bIsMe, m_bIsMax);
			}
        }
    }

    IEnumerator PlayBattleSpark()
    {
        MainManage.GetAudioManage().PlayBattleSpark();
        yield return new WaitForSeconds(0.2f);
        m_bIsPlay = false;
    }
    IEnumerator ShowSpark()
    {
        m_objSpark.SetActive(true);
        while (m_fSparkTime > 0)
        {
            m_fSparkTime -= 0.1f;
            yield return new WaitForSeconds(0.1f);
        }
        m_objSpark.SetActive(false);
    }
}
