/*
 * Runs a boss pattern that stacks m_nBulletCount bullets on the emitter and lowers it with Run
 * until it passes GamePlayUI's bullet border minimum. After 0.5 s, Scatter slides the left and
 * right control points apart at 2.5 units/s. Meanwhile RowShape hands bullets from the end of the
 * list to them in pairs every 0.2 s. Scatter stops when the handing-out ends. Recover moves every
 * bullet to the regular root, resets the control points and enqueues the emitter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// boss十列弹幕
/// </summary>
public class RowBulletShape : BaseBulletShape
{
    //左右控制点
	public Transform m_traLeft;
	public Transform m_traRight;

    /// <summary>
    /// Keeps Scatter running; RowShape sets it true at start and false once the last pair is handed
    /// out.
    /// </summary>
    bool m_bScatter = true;

    //生成弹幕
    protected override void CreateShape()
    {
        StartCoroutine("RowShape");
    }

    void Start ()
    {
    	
    }

    /// <summary>
    /// 十列
    /// </summary>
    private IEnumerator RowShape()
    {
        m_bScatter = true;

        //生成待发射的子弹
        for (int i = 0; i < m_nBulletCount; i++)
        {
            Transform traBullet = GetBullet(m_traCache.position);

            traBullet.parent = m_traCache;

            // Every bullet starts at the emitter's origin, forming one stacked column.
            traBullet.localPosition = Vector3.zero;

            m_listTraBullets.Add(traBullet);
        }

        StartCoroutine(Run());

        yield return new WaitForSeconds(0.5f);

        //往两边移动
        StartCoroutine(Scatter());

        //设置另外的子弹父对象
        for (int i = m_nBulletCount; i > 2; )
        {
            // With count 10, indices 9/8, 7/6, 5/4 and 3/2 go left/right and the loop stops at i =
            // 2, so bullets 0 and 1 stay on the emitter.
            i--;
            m_listTraBullets[i].parent = m_traLeft;

            i--;
            m_listTraBullets[i].parent = m_traRight;

            yield return new WaitForSeconds(0.2f);
        }

        m_bScatter = false;
    }

    private IEnumerator Run()
    {

        // Translate uses the emitter's own space, and the loop ends once its world y drops below
        // the border minimum.
        while (m_traCache.position.y > m_gpu.m_v3BulletBorderMin.y)
        {
            m_traCache.Translate(m_traCache.up * Time.deltaTime * m_fSpeedCache);

            yield return null;
        }
        
        Recover();
    }

    private IEnumerator Scatter()
    {
        Vector3 v3Left = m_traLeft.localPosition;
        Vector3 v3Right = m_traRight.localPosition;

        while (m_bScatter)
        {
            // Each point moves 2.5 units per second in its parent's space, in opposite directions.
            v3Left.x -= Time.deltaTime * 2.5f;
            v3Right.x += Time.deltaTime * 2.5f;

            m_traLeft.localPosition = v3Left;
            m_traRight.localPosition = v3Right;

            yield return null;
        }
    }

    /// <summary>
    /// 回收
    /// </summary>
    private void Recover()
    {
		//将子弹的父对象设置为管理器
		for(int i = 0; i < m_listTraBullets.Count; i++)
		{
			// Bullets leave the emitter and the control points before BaseRecover deactivates
			// them.
			m_listTraBullets[i].parent = m_bm.GetTransform();
		}

        //基类回收
        BaseRecover();

        // The control points return to the centre for the next use.
        m_traLeft.localPosition = Vector3.zero;
        m_traRight.localPosition = Vector3.zero;
        //入队
        m_bm.RowBulletEnqueue(m_objCache);
    }

    /// <summary>
    /// 女神炸蛋销毁
    /// </summary>

    public override void GoddessBomb()
    {
        StopCoroutine("RowShape");

        for (int i = 0; i < m_listTraBullets.Count; i++)
        {
            m_listTraBullets[i].parent = m_bm.GetTransform();
        }

        Recover();
    }
}
