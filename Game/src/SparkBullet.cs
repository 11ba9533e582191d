/*
 * A player spark bullet. Direction aims it 60 to 119 degrees to either side, then Init sends it
 * flying and uses iTween to fade its tint to 20 percent alpha over two seconds. When the fade
 * ends, Hide returns it to its pool. Hitting a monster, boss or skill monster damages active
 * targets and hides the bullet early.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SparkBullet : BaseBullet
{
	private int m_nDamage = 1;
	
	public MeshRenderer m_mrCache;
	public GameObject m_objSpark;
	
	private bool m_bIsHide;
	
	private Color m_colorTo = new Color(1f,1f,1f,0.2f);
	
	private DamageData m_dd = new DamageData();
	public void SetDamage(int nDamage)
	{
		m_nDamage = nDamage;
	}
	
	protected override void ChildAwake()
	{
		m_dd.m_strType = "SparkBullet";
	}
	
	public void Direction(bool bLeft)
	{
		m_traCache.localEulerAngles = Vector3.zero;
		float fTo = UnityEngine.Random.Range(60,120);
		fTo = bLeft ? fTo : fTo * -1f;
		Vector3 v3 = new Vector3(0f,0f,fTo);
		m_traCache.Rotate(v3);
	}
	
	/// <summary>
	/// Inits this instance.
	/// </summary>
	public override void Init()
	{
		m_bIsHide = false;
		StartCoroutine(Move());
		m_mrCache.material.SetColor("_TintColor",Color.white);
		
		// The completion callback calls Hide on the bullet's own object, which ends the bullet
		// when the fade finishes unless a hit has already done so.
		iTween.ColorTo(m_objSpark,iTween.Hash("color",m_colorTo,"namedcolorvalue","_TintColor","time",2f,"oncompletetarget",m_objCache,"oncomplete","Hide"));
	}
	
	/// <summary>
	/// Moves this instance.
	/// </summary>
	protected override IEnumerator Move()
	{
		while(true)
		{
			//按 角度和时间 移动
			this.m_traCache.Translate(Vector3.up * Time.deltaTime * this.m_speed);
			yield return null;
		}
	}
	
	/// <summary>
	/// Hides this instance.
	/// </summary>
	private void Hide()
	{
		// m_bIsHide stops the fade callback and a hit from both enqueueing the same object.
		if(!m_bIsHide)
		{
			m_bIsHide = true;
			m_objCache.SetActive(false);
			m_bm.SparkBulletEnqueue(m_objCache);
		}
	}

	protected override void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Monster") || other.CompareTag("Boss") || other.CompareTag("SkillMonster"))
		{
			if(other.gameObject.activeSelf)
			{
				m_dd.m_nDamage = m_nDamage;
				other.SendMessageUpwards("Damage",m_dd,SendMessageOptions.DontRequireReceiver);
			}
			Hide();
		}
	}		
}
