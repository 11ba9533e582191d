/*
 * Fires a boss pattern of eight monster bullets that share the texture and collider data built in
 * ChildAwake. RotateShape spawns each just above the emitter and turns the emitter −45° about its
 * forward axis between spawns, so the bullets form a ring. It stores each local position and ten
 * times that, and Big expands the ring to it over about a second. Meanwhile the emitter falls and
 * spins at 300°/s until it passes m_v3End's height, then recovers into the Rotate pool. The fall
 * rate scales with m_fChangeSpeed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// boss自转弹幕（摩托车）
/// </summary>
public class RotateBulletShape : BaseBulletShape
{
	private Vector3[] m_v3Form = new Vector3[8];
	
	private Vector3[] m_v3To = new Vector3[8];
	
	private MonsterBulletData m_mbd = new MonsterBulletData();

	protected override void ChildAwake()
	{
		// Replaces the field's default instance; this object is assigned to every bullet in
		// InitMyBullet.
		m_mbd = new MonsterBulletData()
		{
			m_textureIndexs = new Vector2[]
			{
				new Vector2(5, 2),
				new Vector2(6, 2)
			},
			m_v3ColliderSize = Vector3.one * 0.35f
		};
	}

	//生成弹幕
	protected override void CreateShape()
	{
		StartCoroutine(RotateShape());
	}

    /// <summary>
    /// 初始化摩托车
    /// </summary>
    /// <param name="positon"></初始位置>
    /// <returns></Transform></returns>
    protected Transform InitMyBullet(Vector3 positon)
    {
        //出队子弹对象
        GameObject obj = m_bm.MonsterBulletDequeue(positon);
        // Always drawn from the monster pool, whatever the boss flag is.
        Transform transform = obj.transform;

        transform.parent = m_traCache;

        MonsterBullet mb = obj.GetComponent<MonsterBullet>();
        // The same MonsterBulletData instance is shared by all bullets of this emitter.
        mb.m_mbd = m_mbd;

        mb.Init();

        return transform;
    }

	/// <summary>
	/// 自转弹幕
	/// </summary>
	private IEnumerator RotateShape()
	{
		//生成弹幕
		for (int i = 0; i < 8; i++)
		{
			Vector3 v3Position = m_traCache.position;
			
			// A 0.1 world offset, combined with the emitter turning 45° each time, gives the eight
			// bullets different local positions around the centre.
			v3Position.y += 0.1f;
			
			Transform traBullet = InitMyBullet(v3Position);
			
			m_listTraBullets.Add(traBullet);
			
			// World rotation is set directly, so the emitter's current angle does not affect it.
			traBullet.eulerAngles = new Vector3(-10, 90, 90);
			
			traBullet.parent = m_traCache;
			
			m_v3Form[i] = traBullet.localPosition;
			
			// The target is ten times the start offset, so a local radius of 0.1 grows to 1.
			m_v3To[i] = traBullet.localPosition * 10;
			
			m_traCache.Rotate(Vector3.forward, -45);
		}

		StartCoroutine(Big());

		Vector3 position = m_traCache.position;

		while (position.y > m_v3End.y)
		{
			// With m_fSpeedCache 2 and the fast effect on (multiplier 2), the emitter falls 4
			// units per second.
			position.y -= Time.deltaTime * m_fSpeedCache * m_fChangeSpeed;
			
			m_traCache.Rotate(Vector3.forward, Time.deltaTime * -300);
			
			m_traCache.position = position;
			
			yield return null;
		}
		
		Recover();
	}
	
	private IEnumerator Big()
	{
		float percent = 0;
		while (percent < 1)
		{
			// percent passes 1 after about a second; Vector3.Lerp clamps it, so the last step
			// lands on the target.
			percent += Time.deltaTime;

			for (int i = 0; i < 8; i++)
			{
				m_listTraBullets[i].localPosition = Vector3.Lerp(m_v3Form[i], m_v3To[i], percent);
			}
			
			yield return null;
		}
	}
	
	//回收
	private void Recover()
	{
		//基类回收
		BaseRecover();

		//回队
		m_bm.RotateBulletEnqueue(m_objCache);
	}

    /// <summary>
    /// 女神炸蛋销毁
    /// </summary>

    public override void GoddessBomb()
    {
        StopCoroutine("RotateShape");

        for (int i = 0; i < m_listTraBullets.Count; i++)
        {
            m_listTraBullets[i].parent = m_bm.GetTransform();
        }

        Recover();
    }
	
	/// <summary>
	/// Set in Start from GamePlayUI.ComputePoint(0, −0.2f); only its y ends the fall.
	/// </summary>
	private Vector3 m_v3End = Vector3.zero;
	
	void Start()
	{
		m_v3End = m_gpu.ComputePoint(0, -0.2f);
	}
}
