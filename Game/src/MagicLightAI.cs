/*
 * Drops nine magic lights one after another at random screen spots, and each light damages what it
 * touches for a short window. RandomPosition fills the spot list first and Show consumes it, so
 * the list must hold at least m_nLightCout entries when Show runs. After the last light the skill
 * ends, and the object is destroyed a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MagicLightAI : BaseSkill
{

    public GameObject m_preMagicLight;

    private int m_nLightCout = 9;
    /// <summary>
    /// Per-light percentage ranges: x is 20 to 80 for all lights; y falls in three bands, 40 to 60,
    /// 60 to 80 and 80 to 100, with three lights each.
    /// </summary>
    private int[] m_nMinX = { 20, 20, 20, 20, 20, 20, 20, 20, 20 };
    private int[] m_nMaxX = { 80, 80, 80, 80, 80, 80, 80, 80, 80 };
    private int[] m_nMinY = { 40, 40, 40, 60, 60, 60, 80, 80, 80 };
    private int[] m_nMaxY = { 60, 60, 60, 80, 80, 80, 100, 100, 100 };

    List<Vector3> m_v3RandomPosition = new List<Vector3>();

    protected override void ChildAwake()
    {
        RandomPosition();
        StartCoroutine(Show());
    }

    private void RandomPosition()
    {
        float x = 0;
        float z = 0; 
        for (int i = 0; i < m_nLightCout; i++)
        {
            // Integer Random.Range excludes the maximum, so x is 0.20 to 0.79 of the screen; for
            // example, a roll of 45 gives 0.45.
            x = UnityEngine.Random.Range(m_nMinX[i], m_nMaxX[i]) * 0.01f;
            z = UnityEngine.Random.Range(m_nMinY[i], m_nMaxY[i]) * 0.01f;
            Vector3 v3 = m_gpu.ComputePoint(x, z);
            v3.y += 1.1f;
            m_v3RandomPosition.Add(v3);
        }
    }
    private IEnumerator Show()
    {
        int nNum = 0;

        for (int i = 0; i < m_nLightCout;i++ )
        {
            GameObject objMagicLight = Instantiate(m_preMagicLight) as GameObject;

            m_am.PlayCharacterSkillSound(m_nSkillID - 1);

            // A random remaining spot is taken and removed, so no two lights share a spot and the
            // band order is shuffled.
            nNum = UnityEngine.Random.Range(0, m_v3RandomPosition.Count);
            objMagicLight.transform.parent = m_traCache;
            objMagicLight.transform.position = m_v3RandomPosition[nNum];
            m_v3RandomPosition.RemoveAt(nNum);

            SkillTrigger trigger = objMagicLight.GetComponent<SkillTrigger>();
            trigger.m_colliderDelegate = Trigger;
            Collider colliderMagicLight = objMagicLight.GetComponent<Collider>();
            // The collider is live from 0.2 to 0.5 seconds after each light appears, so nine
            // lights take about 4.5 seconds.
            yield return new WaitForSeconds(0.2f);
            colliderMagicLight.enabled = true;
            yield return new WaitForSeconds(0.3f);
            colliderMagicLight.enabled = false;
        }

        SkillEnd();
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }
    /// <summary>
    /// Unlike SkillTrigger's default rules, this handler ignores bullets and skill monsters.
    /// </summary>
    private void Trigger(Collider other, DamageData m_dd)
    {
        if (other.CompareTag("Monster"))
        {
            MainManage.GetAudioManage().PlayPlayerBulletHitSound();
            if (other.gameObject.activeSelf)
            {
                other.SendMessage("DeadEvent");
            }
        }
        else if (other.CompareTag("Boss"))
        {
            if (other.gameObject.activeSelf)
            {
                other.SendMessage("DamagePercent", m_dd);
            }
        }
    }
}
