/*
 * Trigger zone that raises a protective field between the player and the battle friend. Start
 * destroys it when there is no battle friend; otherwise OpenCollider enables the collider after 9
 * s and gathers the player and friend transforms. Staying inside for 2 s shows the field, which
 * fires lightning bursts and follows the midpoint of the two ships. Leaving cancels the pending
 * field or tears down the shown one. Once the friend reference is cleared, the field and this
 * object are destroyed.
 */
using UnityEngine;
using System.Collections;

public class BattleProtectTrigger : MonoBehaviour
{
    public GameObject m_objBattleProtect;
	public GameObject m_objMeLable;
	public GameObject m_objFriendLable;

    private bool m_bIsShow = false;

    private Transform m_traPlayer;
    private Transform m_traFriend;
    private Transform m_trBattleProtect;
    // Use this for initialization
    void Start()
    {
        if (GameData.Instance.BattleFriend == null)
        {
            Destroy(gameObject);
            return;
        }

        m_trBattleProtect = m_objBattleProtect.transform;
        StartCoroutine(OpenCollider());
        StartCoroutine(Move());
    }

    IEnumerator Move()
    {
        Transform traCache = transform;
        Vector3 position = traCache.localPosition;
        while (true)
        {
            // x is replaced every 0.2 s with a value within ±0.001 of zero; y and z keep their
            // start values.
            position.x = Random.Range(-.001f, .001f);
            traCache.localPosition = position;
            yield return new WaitForSeconds(.2f);
        }
    }

    void OnTriggerEnter(Collider other)
    {
		// A field that is already shown ignores further entries; otherwise the 2 s countdown
		// restarts on each entry.
		if (m_bIsShow)
			return;
		StopCoroutine("OpenEffect");
		StartCoroutine("OpenEffect");
    }

	IEnumerator OpenEffect()
	{
		yield return new WaitForSeconds(2f);
		StartCoroutine(ShowLable());
		m_objBattleProtect.SetActive(true);
		m_bIsShow = true;
		// Both loops are started by name so that OnTriggerExit can stop them.
		StartCoroutine("ShootLightning");
		StartCoroutine("UpdatePosition");
	}

	IEnumerator ShowLable()
	{
		// With no friend left, no labels are shown.
		if(MainManage.battleFriendAI == null)
			yield break;
		
		Vector3 v3Player = MainManage.GetPlayer().position;
		Vector3 v3Friend = MainManage.battleFriendAI.transform.position;
		v3Player.z = -1;
		v3Friend.z = -1;
		
		m_objMeLable.transform.position = v3Player;
		m_objFriendLable.transform.position = v3Friend;
		
		m_objMeLable.SetActive(true);
		m_objFriendLable.SetActive(true);
		
		yield return new WaitForSeconds(2f);
		
		m_objMeLable.SetActive(false);
		m_objFriendLable.SetActive(false);
	}
	
    void OnTriggerExit(Collider other)
    {
        if (m_bIsShow)
        {
            m_bIsShow = false;
            // The lightning bullets are children of the field, so they are returned to the pool
            // before the field is hidden.
            LightningBullet[] lbs = m_objBattleProtect.GetComponentsInChildren<LightningBullet>();
            foreach (LightningBullet lb in lbs)
            {
                lb.BulletEnqueue();
            }
            m_objBattleProtect.SetActive(false);
            StopCoroutine("UpdatePosition");
            StopCoroutine("ShootLightning");
        }
        else
        {
			// Leaving before the 2 s delay cancels the pending field.
			StopCoroutine("OpenEffect");
        }
    }

    IEnumerator ShootLightning()
    {
		float angle = 0;
        Vector3 v3Angle = Vector3.zero;
        GameObject objLightning = null;
        while (true)
        {
			yield return new WaitForSeconds(1f);

			MainManage.GetAudioManage().PlayLightningBullet();
			// Eight bullets per burst. The angle is a random 0 to 89 degrees plus i times 90, so i
			// and i+4 land in the same quarter and each quarter gets two bullets. Bursts repeat
			// about every 3 s.
			for(int i = 0 ; i < 8 ; i++)
			{
				objLightning = MainManage.GetBulletManage().LightningBulletDequeue(m_trBattleProtect.position, m_trBattleProtect);
				objLightning.transform.localEulerAngles = Vector3.zero;
				angle = UnityEngine.Random.Range(0, 90) + (i * 90) ; 
				v3Angle.z = angle;
				objLightning.transform.Rotate(v3Angle);
			}
			yield return new WaitForSeconds(2f);
        }
    }
    IEnumerator UpdatePosition()
    {
        Vector3 position = Vector3.zero;
        while (MainManage.battleFriendAI != null)
        {
            // Only x and y follow the midpoint; z stays 0.
            position.x = (m_traPlayer.position.x + m_traFriend.position.x) * 0.5f;
            position.y = (m_traPlayer.position.y + m_traFriend.position.y) * 0.5f;
            m_trBattleProtect.position = position;
            yield return null;
        }
		m_objMeLable.SetActive(false);
		m_objFriendLable.SetActive(false);
        Destroy(m_objBattleProtect);
        Destroy(gameObject);
    }

    IEnumerator OpenCollider()
    {
        yield return new WaitForSeconds(9f);
        collider.enabled = true;
        m_traPlayer = MainManage.GetPlayer();
        // Polls every 0.3 s until a friend reference appears.
        while (m_traFriend == null)
        {
            if (MainManage.battleFriendAI != null)
            {
                m_traFriend = MainManage.battleFriendAI.transform;
            }
            yield return new WaitForSeconds(0.3f);
        }
    }

}
