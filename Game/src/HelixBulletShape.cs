/*
 * Fires a boss spiral. The emitter first turns by the angle from SetStartAngle, then fires one
 * bullet every 0.1 s until the bullet count is used up, turning 12° after each shot. When all are
 * fired it recovers and enqueues itself through RowBulletEnqueue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// boss螺旋弹幕
/// </summary>
public class HelixBulletShape : BaseBulletShape
{
    private float m_fStartAngle;

    //生成弹幕
    protected override void CreateShape()
    {
        StartCoroutine("HelixShape");
    }

    void Start()
    {
       
    }

    /// <summary>
    /// 设置起始角度
    /// </summary>
    /// <param name="fAngle"></param>
    public void SetStartAngle(float fAngle)
    {
        m_fStartAngle = fAngle;
    }

    /// <summary>
    /// 螺旋
    /// </summary>
    private IEnumerator HelixShape()
    {
        int nCount = m_nBulletCount;
        int i = 0;

        m_traCache.Rotate(Vector3.up, m_fStartAngle);

        while (nCount > 0)
        {
            //生成子弹
            Transform traBullet = GetBullet(m_traCache.position);

            //将子弹的父对象设置为射击器
            traBullet.parent = m_traCache;

            // Briefly parenting to the emitter with zero local angles copies the emitter's facing;
            // moving to the regular root afterwards keeps that world rotation.
            traBullet.localEulerAngles = Vector3.zero;

            // i matches the bullet just taken because GetBullet appends exactly one entry to
            // m_listBB per shot.
            m_listBB[i].m_speed = m_fSpeedBullet;
            m_listBB[i].Init();

            //设置子弹的父对象为管理器
            traBullet.parent = m_bm.GetTransform();

            //射击器设置角度
            m_traCache.Rotate(Vector3.up, 12);

            nCount--;

            i++;

            yield return new WaitForSeconds(0.1f);
        }

		//回收
		Recover();
    }

	//回收
	private void Recover()
	{
		//基类回收
		BaseRecover();

		//入队
		m_bm.RowBulletEnqueue(m_objCache);
	}

    /// <summary>
    /// 女神炸蛋销毁
    /// </summary>

    public override void GoddessBomb()
    {
        StopCoroutine("HelixShape");

        for (int i = 0; i < m_listTraBullets.Count; i++)
        {
            // Bullets here are parented to the regular root as they are fired, so this pass only
            // reparents what m_listTraBullets holds.
            m_listTraBullets[i].parent = m_bm.GetTransform();
        }

		Recover();
    }
}
