/*
 * Runs a boss pattern that stacks m_nBulletCount bullets on the emitter and lowers it for 0.2 s at
 * m_fSpeedCache. It then releases each still-active bullet to the regular root, turned so the
 * bullets fan out in 30° steps, with speed set and Init called. Finally it recovers into the
 * Scatter pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// boss散射弹幕
/// </summary>
public class ScatterBulletShape : BaseBulletShape
{

	//生成弹幕
	protected override void CreateShape()
	{
		StartCoroutine("ScatterShape");
	}

	void Start ()
	{
	
	}

    /// <summary>
    /// 散射弹幕
    /// </summary>
    private IEnumerator ScatterShape()
    {
        //生成弹幕
        for (int i = 0; i < m_nBulletCount; i++)
        {
            Transform traBullet = GetBullet(m_traCache.position);

            traBullet.parent = m_traCache;

            traBullet.localPosition = Vector3.zero;

            m_listTraBullets.Add(traBullet);
        }

        Vector3 position = m_traCache.position;
        float fTime = 0.2f;

        //在限定时间内向下移动
        while (fTime > 0)
        {
            // The loop runs for about 0.2 s, so a speed of 5 lowers the emitter about 1 unit.
            fTime -= Time.deltaTime;

            position.y -= Time.deltaTime * m_fSpeedCache;

            m_traCache.position = position;

            yield return null;
        }

        //设置父对象
        for (int i = 0; i < m_listTraBullets.Count; i++)
        {
            // m_listObjBullets and m_listTraBullets share index i because GetBullet and the Add
            // above fill them in the same order.
            if (m_listObjBullets[i].activeSelf)
            {
                m_listTraBullets[i].parent = m_bm.GetTransform();
                // Bullet 0 turns −30°, bullet 1 0° and bullet 2 +30° about the down axis; three
                // bullets give a symmetric fan.
                m_listTraBullets[i].Rotate(Vector3.down * (i * 30 - 30));

                m_listBB[i].m_speed = m_fSpeedBullet;
                m_listBB[i].Init();
            }
        }

        Recover();
    }

    /// <summary>
    /// 回收
    /// </summary>
    private void Recover()
    {
        //基类回收
        BaseRecover();

		//角度重置
		m_traCache.eulerAngles = m_v3EulerAngles;

        //入队
        m_bm.ScatterBulletEnqueue(m_objCache);
    }

    /// <summary>
    /// 女神炸蛋销毁
    /// </summary>

    public override void GoddessBomb()
    {
        StopCoroutine("ScatterShape");

        for (int i = 0; i < m_listTraBullets.Count; i++)
        {
            m_listTraBullets[i].parent = m_bm.GetTransform();
        }

        Recover();
    }
}
