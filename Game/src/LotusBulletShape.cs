/*
 * Drives a boss pattern with two child layers: m_traRotate spins and m_traMove sinks. LotusShape
 * places 7 × count bullets on the rotate layer at 51° steps without effects and starts Run. Every
 * 0.1 s it then moves one group of seven still-active bullets to the move layer, giving them their
 * speed and calling Init. Run keeps moving and spinning until the move layer has at most one child
 * and the rotate layer none. It then recovers and resets both layers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// boss荷花弹幕
/// </summary>
public class LotusBulletShape : BaseBulletShape
{
	//移动层
	public Transform m_traMove;

	//转动层
	public Transform  m_traRotate;

    //生成弹幕
    protected override void CreateShape()
    {
		StartCoroutine("LotusShape");
	}

	void Start ()
	{
	
	}

    /// <summary>
    /// 荷花弹幕
    /// </summary>
    private IEnumerator LotusShape()
    {
        // Run's sink speed starts at m_fSpeedCache and drops to 1 after the last group is
        // released.
        m_fSpeed = m_fSpeedCache;

        //生成弹幕
        for (int i = 0; i < 7 * m_nBulletCount; i++)
        {
            Transform traBullet = GetBullet(m_traRotate.position);

            //设置子弹首层的父对象为转动对象
            traBullet.parent = m_traRotate;

            // Seven steps of 51° cover 357°, so each group is nearly a full circle; bullet i = 7
            // sits at 357°.
            traBullet.Rotate(Vector3.up * 51 * i);

            // Zeroing local position stacks every bullet on the rotate layer's origin.
            traBullet.localPosition = Vector3.zero;

            m_listTraBullets.Add(traBullet);

            //不加特效
            m_listBB[i].NoEffect();
        }

		StartCoroutine(Run());

        yield return new WaitForSeconds(0.15f);

        //设置父对象
        int nNum = 0;
        for (int i = 0; i < m_nBulletCount; i++)
        {
            for (int j = 0; j < 7; j++)
            {
                // Group i, slot j maps to i·7 + j, so group 2 slot 3 is index 17; all three lists
                // share this order because they are filled in the same loop.
                nNum = i * 7 + j;

                // Bullets that were deactivated during the wait are left where they are.
                if (m_listObjBullets[nNum].activeSelf)
                {
                    m_listTraBullets[nNum].parent = m_traMove;

                    m_listBB[nNum].m_speed = m_fSpeedBullet;
                    m_listBB[nNum].Init();
                }
            }

            yield return new WaitForSeconds(0.1f); 
        }

		m_fSpeed = 1;

		yield return null;
    }
	
	private float m_fSpeed;
	
    private IEnumerator Run()
    {
		Vector3 position = m_traMove.position;
		
        while (m_traMove.childCount > 1 || m_traRotate.childCount > 0)
        {
			// Only the stored y changes, so the move layer sinks in world space at m_fSpeed units
			// per second.
			position.y -= Time.deltaTime * m_fSpeed;

			m_traMove.position = position;

            // Vector3.down times −80 is a spin of 80° per second about the up axis.
            m_traRotate.Rotate(Vector3.down * Time.deltaTime * -80);

            yield return null;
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

        // Both layers reset from m_v3EulerAngles, which was captured from the emitter root in
        // Awake.
        m_traRotate.eulerAngles = m_v3EulerAngles;

        m_traMove.localPosition = Vector3.zero;

        //入队
        m_bm.LotusBulletEnqueue(m_objCache);
    }

    /// <summary>
    /// 女神炸蛋销毁
    /// </summary>

    public override void GoddessBomb()
    {
        StopCoroutine("LotusShape");

        for (int i = 0; i < m_listTraBullets.Count; i++)
        {
            m_listTraBullets[i].parent = m_bm.GetTransform();
        }

        Recover(); 
    }
}
