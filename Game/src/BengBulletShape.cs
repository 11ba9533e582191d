/*
 * Fires a boss pattern of five bullets spaced 0.1 s apart, each curved by its own BendBullet
 * coroutine and then aimed at the target given to SetParameter. BengShape waits until all five
 * coroutines have counted themselves done in m_nEndCount. It then recovers the emitter into the
 * Beng pool. SetParameter has to be called before Init, because Init starts the pattern and
 * BendBullet reads the target at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// boss旋转弹幕
/// </summary>
public class BengBulletShape : BaseBulletShape
{
	private int m_nEndCount;			//下一波的弹刚结束的个数
	/// <summary>
	/// Its sign sets which way the bullets curve, since every rotation step is multiplied by it.
	/// </summary>
	private int m_nLeft = 1;			//左右旋转
	private Vector3 m_v3Target = Vector3.zero;	//弹的目标

	public void SetParameter(Vector3 v3Target, int nLeft)
	{
		m_v3Target = v3Target;
		m_nLeft = nLeft;
	}

	//生成弹幕
	protected override void CreateShape()
	{
		StartCoroutine("BengShape");
	}

	void Start () 
	{
	
	}

    /// <summary>
    /// 弧度运动
    /// </summary>
    /// <param name="m_traBulle"></子弹>
    /// <returns></returns>
    private IEnumerator BendBullet(Transform m_traBulle)
    {
        //子弹起始点的位置
        Vector3 v3Origin = m_traCache.position;
        // Copying the target's z means the distance below ignores any depth difference between
        // emitter and target.
        v3Origin.z = m_v3Target.z;

		//两者之间的距离绝对值
		float fDistance = Mathf.Abs(Vector3.Distance(v3Origin, m_v3Target));

        // Counts 0.1 s steps to cover the distance at bullet speed, for example distance 6 and
        // speed 3 give 60 / 3 = 20 steps.
        int nTime = Mathf.RoundToInt(fDistance * 10 / m_fSpeedBullet);

        // Pre-turns by -3·n, then the loop adds 6° for n−2 steps, a net 3n−12 degrees; with n = 20
        // that is -60 + 108 = 48°.
        m_traBulle.Rotate(Vector3.up, -3 * nTime * m_nLeft);

        for (int i = 2; i < nTime; i++)
        {
            m_traBulle.Rotate(Vector3.up, 6 * m_nLeft);

            yield return new WaitForSeconds(0.1f);
        }

        //弹丸转向玩家
        m_traBulle.LookAt(m_v3Target, m_traPlayer.forward);

        // Counted only after the final LookAt, so BengShape's wait ends when every bullet has been
        // aimed.
        m_nEndCount++;
    }

    /// <summary>
    /// 生成弹幕
    /// </summary>
    private IEnumerator BengShape()
	{
		//生成弹
		for (int i = 0; i < 5; i++)
		{
			//生成弹幕，子弹母体位置的，弹的角度互相抵消
			Transform traBullet = InitBullet(m_traCache.position, true);

			// Kept so the bullets can be reparented after spawning and moved off the emitter in
			// GoddessBomb.
			m_listTraBullets.Add(traBullet);

            //弧度运动
            StartCoroutine(BendBullet(traBullet));

			yield return new WaitForSeconds(0.1f);
		}

		//设置弹的父对象
		for (int i = 0; i < m_listTraBullets.Count; i++)
		{
			// Once all five exist they move under the boss-skill root and stop following the
			// emitter, while BendBullet keeps rotating them.
			m_listTraBullets[i].parent = m_bm.GetBossSkillTransform();
		}

        //直到5波弹全完成
        while(m_nEndCount < 5)
        {
            // Checks once per frame until every BendBullet coroutine has finished.
            yield return null;
        }

		// The counter lives on the pooled component, so it is reset for the next use.
		m_nEndCount = 0;

		Recover();
	}

    /// <summary>
    /// 弹回收
    /// </summary>
    private void Recover()
	{
		//基类回收
		BaseRecover();

		//角度重置
		m_traCache.eulerAngles = m_v3EulerAngles;

		//回队
		m_bm.BengBulletEnqueue(m_objCache);
	}

    /// <summary>
    /// 女神炸蛋销毁
    /// </summary>

    public override void GoddessBomb()
    {
        // Bullets already spawned are handed to the regular root before Recover deactivates the
        // emitter.
        StopCoroutine("BengShape");

        for (int i = 0;i < m_listTraBullets.Count;i ++)
        {
            m_listTraBullets[i].parent = m_bm.GetTransform();
        }

        Recover();
    }
}
