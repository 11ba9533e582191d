/*
 * A player lightning bullet. Init gives it a random orange or blue colour, and it then slides left
 * for m_fLife seconds before returning to its pool. When it touches an active monster, boss or
 * skill monster, it sends Damage up the hierarchy without being used up.
 */
using UnityEngine;
using System.Collections;

public class LightningBullet : BaseBullet
{
	private int m_nDamage = 1;
	
	public ParticleSystem m_psBullet;
	
	public float m_fLife = 2f;
	
	private bool m_bNew = true;
	
	private Color m_colorOlange = new Color(1f,0.25f,0.03f,1f);
	private Color m_colorBlue = new Color(0f,0.4f,1f,1f);
	
	private DamageData m_dd = new DamageData();
	public void SetDamage(int nDamage)
	{
		m_nDamage = nDamage;
	}

	protected override void ChildAwake()
	{
		m_dd.m_strType = "LightningBullet";
	}
	
	public override void Init(){
		m_bNew = true;
		m_psBullet.startColor = UnityEngine.Random.Range(0,2) == 0 ? m_colorOlange : m_colorBlue;
		StartCoroutine(Show());
	}
	
	private IEnumerator Show()
	{
		float fTime = 0;
		while(fTime < m_fLife)
		{
			fTime += Time.deltaTime;
			m_traCache.Translate(Vector3.left * Time.deltaTime * m_speed);
			yield return null;
		}
		BulletEnqueue();
	}
	
	public void BulletEnqueue()
	{
		// BulletEnqueue is public and is also reached when Show ends, so m_bNew blocks a second
		// enqueue of the same object until the next Init.
		if(m_bNew)
		{
			m_bNew = false;
			m_objCache.SetActive(false);
			m_bm.LightningBulletEnqueue(m_objCache);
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
		}
	}
}
