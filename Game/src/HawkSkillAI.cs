using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HawkSkillAI : BaseSkill
{

    public Transform m_traHawk;
    bool m_bIsOpenFastEffect = false;
    // Use this for initialization
	void Start () {
        StartCoroutine(Move());
	}

    /// <summary>
    /// Climbs the hawk at 11 units per second while the skill plays, then tweens it to height 30
    /// over two seconds, matching the wait below, before ending and destroying the skill.
    /// </summary>
    IEnumerator Move()
    {
        while (IsPlaying())
        {
            m_traHawk.Translate(Vector3.up * Time.deltaTime * 11);
            yield return null;
        }
        m_am.PlayCharacterSkillSound(m_nSkillID - 1);
        //get free drop
        if (!m_gpu.m_sm.IsBossTime())
        {
            // Set only outside boss time, so the fast drop is later ended only if it was opened.
            m_bIsOpenFastEffect = true;
            MainManage.GetGetdrop().OpenFastByServer(true, 0f);
        }
        
        Vector3 v3To = m_traHawk.position;
        // Only the height changes; x and z stay where the hawk is.
        v3To.y = 30;
        TweenPosition.Begin(m_traHawk.gameObject, 2f, v3To);
        yield return new WaitForSeconds(2);
        if (m_bIsOpenFastEffect)
        {
            m_bIsOpenFastEffect = false;
            MainManage.GetGetdrop().EndFastByServer();
        }
        SkillEnd();
        Destroy(gameObject);
    }
}
