/*
 * Runs a mine that counts down once a character touches it, then hurts the player by 1 if within
 * 2.5 units on the x-y plane. Init resets the visuals and reads the delay; after the blast the
 * mine waits a second and calls DeadEvent.
 */
using System.Collections;
using UnityEngine;

public class MineDamage : BaseDamage
{
	public GameObject m_obLable;
	
	public MeshRenderer m_mrNum;
	
	public GameObject m_objMine;
	
	public GameObject m_objWarn;
	
	public GameObject m_objBombParticle;
	
	private PlayerDamage m_pd;
	
	private int m_nTime = 3;
	
	private DamageData m_dd = new DamageData();
	
	private void Start()
	{
		m_dd.m_strType = "Mine";
		m_dd.m_nDamage = 1;
		m_pd = MainManage.GetPlayer().GetComponentInChildren<PlayerDamage>();
	}

	protected override void ChildInitData()
	{
		m_obLable.SetActive(false);
		m_objMine.SetActive(true);
		m_objWarn.SetActive(false);
		m_objBombParticle.SetActive(false);
		float fTime = m_hashMonsterData.Contains("DelayTime")? (float)m_hashMonsterData["DelayTime"] : 3f;
		// The delay is truncated to whole seconds, so 2.9 gives a two-step countdown.
		m_nTime = (int)fTime;
	}
	
	public override void RecoverMonsterBD()
	{		
		m_traCache.localPosition = Vector3.zero;
		m_traCache.parent = m_mm.GetParent ();
		m_collider.enabled = true;
		m_mm.MineMonsterEnqueue (m_objCache);
	}
	
	private void OnTriggerEnter(Collider other) 
	{
		if(other.CompareTag("Character"))
		{
			// The collider is turned off so that later contacts cannot start a second countdown.
			m_collider.enabled = false;
			StartCoroutine(ReckonByTime());
		}
	}
	
	private void ShowNum(int nNum)
	{
		float x = 0;
		// Numbers 1 to 4 map to texture offsets 0.75, 0.5, 0.25 and 1.0; any other number leaves
		// the offset at 0.
		switch(nNum)
		{
		case 1:
			x = 0.75f;
			break;
		case 2:
			x = 0.5f;
			break;
		case 3:
			x = 0.25f;
			break;
		case 4:
			x = 1.0f;
			break;
		}
		m_mrNum.material.SetTextureOffset("_MainTex", new Vector2(x, 0));
	}
	
	IEnumerator ReckonByTime()
	{
		m_bma.PlaytAnimation (1, 0.1f);
		yield return new WaitForSeconds (0.5f);
		m_objWarn.SetActive(true);
		m_obLable.SetActive(true);
		int m_nCurTime = m_nTime;
		while(m_nCurTime > 0)
		{
			ShowNum(m_nCurTime);
			m_nCurTime --;
			yield return new WaitForSeconds (1f);
		}
		
		Vector3 v3A = m_traCache.position;
		v3A.z = 0;
		Vector3 v3B = MainManage.GetPlayer().position;
		v3B.z = 0;
		// Z is zeroed on both points, so depth does not count toward the 2.5 unit blast range.
		float fdistance = Vector3.Distance(v3A, v3B);
		if(fdistance < 2.5f)
		{
			m_pd.Damage(m_dd);
		}
		
		m_obLable.SetActive(false);
		m_objMine.SetActive(false);
		m_objWarn.SetActive(false);
		m_objBombParticle.SetActive(true);
		yield return new WaitForSeconds (1f);
		DeadEvent ();
	}
}
