/*
 * Spawns a monster ring in a single call: eight bullets from the emitter, each turned 45° more
 * than the last, are detached to the regular bullet root, and the emitter goes straight back to
 * the Circle pool.
 */
using UnityEngine;

/// <summary>
/// 怪物圆型弹幕
/// </summary>
public class CircleBulletShape : BaseBulletShape
{
	//生成弹幕
	protected override void CreateShape()
	{
		CircleShape();
	}

	void Start ()
	{
	
	}

    /// <summary>
    /// 圆形弹幕
    /// </summary>
    private void CircleShape()
	{
        //将创建出来的子弹转动45度
        for (int i = 0; i < 8; i++ )
        {
            Transform traBullet = InitBullet(m_traCache.position, false);

            m_listTraBullets.Add(traBullet);

            // Index i matches the new bullet because BaseRecover empties the lists before each
            // use; i = 3 turns it 135°.
            m_listTraBullets[i].Rotate(Vector3.up * 45 * i);

			m_listBB[i].m_speed = m_fSpeedBullet;
        }

        foreach (Transform traBullet in m_listTraBullets)
        {
            // Detaching first keeps the bullets active when Recover deactivates their former
            // parent.
            traBullet.parent = m_bm.GetTransform();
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

        //入队
        m_bm.CircleBulletEnqueue(m_objCache);
    }
}
