/*
 * A water cube skill attached to the player. Show moves each machine to its point over one second
 * and waits for eight arrivals. It then lights the lightnings, fades the cube in, enables the
 * collider and calls SetInvalid(true) on the GetDrop object. For the skill's keep time it holds,
 * then fades out, undoes SetInvalid, ends the skill and destroys itself. Touching an active Boss
 * once instead stops Show, hides the cube, sends a percent damage message and ends the skill after
 * one second.
 */
using UnityEngine;
using System.Collections;

public class WaterCubeSkillAI : BaseSkill
{
	#region 变量
	public GameObject[] m_objLightnings;
	public Transform[] m_traMachines;
	public Transform[] m_traPoints;
	public Transform m_traWaterCube;
	public MeshRenderer m_mrWaterCube;

	private int m_nArriveCount;
	private Transform m_traPlayer;
	private GetDrop m_gd;
	private DamageData m_dd = new DamageData();
	private bool m_bFirst = true;
	#endregion

	#region 委托事件
	protected override void ChildAwake()
	{
		m_dd.m_strType = "Skill";
		m_dd.m_fPercentDamage = 0.1f;
		m_gd = MainManage.GetGetdrop();
		
		m_traPlayer = MainManage.GetPlayer();
		
		Color c = new Color(1,1,1,0);
		m_mrWaterCube.material.SetColor("_TintColor",c);
		
		// Machines are detached before the skill is moved onto the player; each is reparented to
		// the cube as it starts moving.
		foreach(Transform t in m_traMachines)
			t.parent = null;
		
		m_traCache.parent = m_traPlayer;
		m_traCache.localPosition = Vector3.zero;
		
		StartCoroutine("Show");
	}
	#endregion

	#region 自定义事件
	IEnumerator Show()
	{
		for(int i = 0;i < m_traMachines.Length;i++)
			StartCoroutine(MachineMove(i));	
		
		// Counts MachineMove completions, so it finishes only if at least eight machines were
		// started.
		while(m_nArriveCount < 8)
			yield return null;
		
		for(int i = 0;i < m_objLightnings.Length;i++)
			m_objLightnings[i].SetActive(true);
		
		Color c = new Color(1,1,1,0);
		while(c.a < 0.5f)
		{
			c.a += Time.deltaTime*0.5f;
			m_mrWaterCube.material.SetColor("_TintColor",c);
			yield return null;
		}
		
		collider.enabled = true;
		m_gd.SetInvalid(true);
		
		// With a keep time of 10 this waits 8 seconds, then one more before the fade out.
		yield return new WaitForSeconds(m_roleSkill.n_KEEP_TIME-2);
		
		for(int i = 0;i < m_objLightnings.Length;i++)
			m_objLightnings[i].SetActive(false);
		
		yield return new WaitForSeconds(1);
		
		foreach(Transform t in m_traMachines)
			t.gameObject.SetActive(false);
		
		while(c.a > 0)
		{
			c.a -= Time.deltaTime*0.5f;
			m_mrWaterCube.material.SetColor("_TintColor",c);
			yield return null;
		}
		
		m_gd.SetInvalid(false);
		
		collider.enabled = false;
		SkillEnd();
		Destroy(gameObject);
		yield return null;
	}
	
	IEnumerator MachineMove(int nNum)
	{		
		m_traMachines[nNum].parent = m_traWaterCube;
		
		TweenPosition.Begin(
			m_traMachines[nNum].gameObject,
			1,
			m_traPoints[nNum].localPosition);
		
		yield return new WaitForSeconds(1.0f);
		++ m_nArriveCount;
	}
	
	IEnumerator DestroySkill()
	{
		StopCoroutine("Show");
		m_mrWaterCube.gameObject.SetActive(false);
		
		yield return new WaitForSeconds(1.0f);
		m_gd.SetInvalid(false);
		SkillEnd();
		Destroy(gameObject);
	}
	#endregion

	#region 事件
	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Boss")&&other.gameObject.activeSelf&&m_bFirst)
		{
			// The flag stops a second boss contact from dealing damage again or starting another
			// teardown.
			m_bFirst = false;
			StartCoroutine(DestroySkill());
			other.SendMessage("DamagePercent",m_dd,SendMessageOptions.RequireReceiver);
		}	
	}
	#endregion
}
