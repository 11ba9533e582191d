/*
 * Fires a boss stream of m_nBulletCount bullets spaced 0.1 s apart, each facing the emitter's
 * direction. Once all are out they move under the boss-skill root together. The emitter then
 * recovers, restores its rotation and returns to the Long pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// boss长条弹幕
/// </summary>
public class LongBulletShape : BaseBulletShape
{
	//生成弹幕
	protected override void CreateShape()
	{
		StartCoroutine("LongShape");
	}

	void Start()
	{

	}

    /// <summary>
    /// 弹丸
    /// </summary>
    private IEnumerator LongShape()
    {
        //每隔0.1秒生成一颗弹
        for (int i = 0; i < m_nBulletCount; i++)
        {
            //生成弹幕
            Transform traBullet = InitBullet(m_traCache.position, true);

            // Kept so all fired bullets can be reparented at the end or in GoddessBomb.
            m_listTraBullets.Add(traBullet);

            yield return new WaitForSeconds(0.1f);
        }

        //设置弹的父对象
        for (int i = 0; i < m_listTraBullets.Count; i++)
        {
            // Until this point earlier bullets are still children of the emitter and follow any
            // movement or rotation it has.
            m_listTraBullets[i].parent = m_bm.GetBossSkillTransform();
        }

        Recover();
    }

    /// <summary>
    /// 弹丸回收
    /// </summary>
    private void Recover()
    {
        //基类回收
        BaseRecover();

		//角度重置
		m_traCache.eulerAngles = m_v3EulerAngles;

        //回队
        m_bm.LongBulletEnqueue(m_objCache);
    }

    /// <summary>
    /// 女神炸蛋销毁
    /// </summary>

    public override void GoddessBomb()
    {
        StopCoroutine("LongShape");

        for (int i = 0; i < m_listTraBullets.Count; i++)
        {
            // Only bullets fired before the coroutine stopped are in the list; they go to the
            // regular root before the emitter is deactivated.
            m_listTraBullets[i].parent = m_bm.GetTransform();
        }

        Recover();
    }
}
