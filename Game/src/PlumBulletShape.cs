/*
 * Drives a boss pattern on two layers like the lotus, but with groups of five bullets at 72°
 * steps. The move layer can first face the player when Follow(true) is set. Groups are released to
 * the move layer every 0.05 s. After the last group the move speed becomes 2, and any bullet still
 * on the move layer is stopped and put back on the rotate layer. Run moves the move layer and
 * spins the rotate layer at m_fRotateSpeed until both are empty, then recovers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// boss梅花弹幕
/// </summary>
public class PlumBulletShape : BaseBulletShape
{
	//移动层
	public Transform m_traMove;
	
	//转动层
	public Transform m_traRotate;
	
	private float m_fSpeed;
	
	private bool m_bMoveFollow;

    public void RotateSpeed(float fRotateSpeed)
    {
        m_fRotateSpeed = fRotateSpeed;
    }

    /// <summary>
    /// Used as Vector3.down × speed in Run, so the default −120 spins 120° per second about the up
    /// axis.
    /// </summary>
    private float m_fRotateSpeed = -120;
	
	//生成弹幕
	protected override void CreateShape()
	{
		StartCoroutine("PlumShape");
	}
	
	void Start ()
	{
	
	}
	
	public void Follow(bool bFollow)
	{
		m_bMoveFollow = bFollow;
	}
	
	/// <summary>
	/// 梅花弹幕
	/// </summary>
	private IEnumerator PlumShape()
	{
		//是否一开始就跟着玩家
		if (m_bMoveFollow)
		{
			m_traMove.LookAt(m_traPlayer, m_traPlayer.forward);
		}
		
		m_fSpeed = m_fSpeedCache;
		
		//生成弹幕
		for (int i = 0; i < 5 * m_nBulletCount; i++)
		{
			Transform traBullet = GetBullet(m_traRotate.position);
			
			//设置子弹首层的父对象为转动对象
			traBullet.parent = m_traRotate;
			
			// Five steps of 72° make a full turn, so each group is a closed pentagon; i = 6 lands
			// at 432° = 72°.
			traBullet.Rotate(Vector3.up * 72 * i);
			
			traBullet.localPosition = Vector3.zero;
			
			m_listTraBullets.Add(traBullet);
			
			//不加特效
			m_listBB[i].NoEffect();
		}
		
		// Started before the release loop so the layers move from the first group on.
		StartCoroutine(Run());
		
		//设置父对象
		int nNum = 0;
		for (int i = 0; i < m_nBulletCount; i++)
		{
			for (int j = 0; j < 5; j++)
			{
				// Group i, slot j is index i·5 + j in all three lists, because they are filled
				// together above.
				nNum = i * 5 + j;
				
				if (m_listObjBullets[nNum].activeSelf)
				{
					m_listTraBullets[nNum].parent = m_traMove;

                    m_listBB[nNum].m_speed = m_fSpeedBullet;
					m_listBB[nNum].Init();
				}
			}
			
			yield return new WaitForSeconds(0.05f);
		}
		
		// Run reads this every frame, so the move layer speeds up to 2 units per second from here
		// on.
		m_fSpeed = 2;
		
		//初始为0速度
		for (int i = 0; i < m_listBB.Count; i++)
		{
			// Every bullet still on the move layer stops and goes back onto the rotate layer, so the whole pattern then
			// orbits instead of flying outward.
			if (m_listObjBullets[i].activeSelf && m_listTraBullets[i].parent == m_traMove)
			{
				m_listBB[i].m_speed = 0;

				//转换为转动层的子对象
				m_listTraBullets[i].parent = m_traRotate;
			}
		}
		
		yield return null;
	}
	
    private IEnumerator Run()
    {
        while (m_traMove.childCount > 1 || m_traRotate.childCount > 0)
        {
            // Transform.Translate defaults to the move layer's own space, so the emitter's up
            // vector is applied along the move layer's local axes.
            m_traMove.Translate(m_traCache.up * Time.deltaTime * m_fSpeed);

            m_traRotate.Rotate(Vector3.down * Time.deltaTime * m_fRotateSpeed);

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
		
		// Both layers are set back from the rotation captured in Awake, undoing the LookAt and the
		// spin.
		m_traMove.eulerAngles = m_v3EulerAngles;
		
		m_traRotate.eulerAngles = m_v3EulerAngles;
		
		m_traMove.localPosition = Vector3.zero;
		
		//入队
		m_bm.PlumBulletEnqueue(m_objCache);
	}

    /// <summary>
    /// 女神炸蛋销毁
    /// </summary>

    public override void GoddessBomb()
    {
        StopCoroutine("PlumShape");

        for (int i = 0; i < m_listTraBullets.Count; i++)
        {
            m_listTraBullets[i].parent = m_bm.GetTransform();
        }

        Recover();
    }
}
