/*
 * Pooled obstacle that slides sideways at a given speed once Init is called. From three seconds
 * on, it checks once a second whether it has left the horizontal borders. When it has, it removes
 * itself from the manager's scene list and returns to the pool. RecoverSteel performs the same
 * return at once.
 */
using UnityEngine;
using System.Collections;

public class SteelMonsterAI : MonoBehaviour
{	
	private Transform m_traCache;
	private GameObject m_objCache;
	private GamePlayUI m_gpu;
	private MonsterManage m_mm;
		
	
	private void Awake()
	{		
		m_traCache = transform;
		m_objCache = gameObject;	
		m_gpu = MainManage.GetGamePlayUI();
		m_mm = MainManage.GetMonsterManage();	
	}	
	
	public void Init(bool bLeft,float speed)
	{
		StartCoroutine(Move(bLeft,speed));
		StartCoroutine(Recover());
	}
	private IEnumerator Move(bool bLeft, float speed)
	{
		float direction = bLeft ? -1 : 1;
		while(true)
		{			
			m_traCache.Translate(Vector3.left * direction * Time.deltaTime * speed);
			yield return null;
		}
	}
	private IEnumerator Recover()
	{	
		// Without this wait, a steel placed outside the borders would fail the loop test right
		// away and be returned immediately.
		yield return new WaitForSeconds(3f);
		// Only x is tested, so leaving past the top or bottom does not trigger recovery.
		while(m_traCache.position.x > m_gpu.m_v3MonsterBorderMin.x && m_traCache.position.x < m_gpu.m_v3MonsterBorderMax.x)
		{
			yield return new WaitForSeconds(1f);
		}
		m_mm.AllSteelInSceneRemove(this);
		m_mm.SteelMonsterEnqueue(m_objCache);
	}
	public void RecoverSteel()
	{
		m_mm.AllSteelInSceneRemove(this);
		m_mm.SteelMonsterEnqueue(m_objCache);
	}
	private void DeadEvent()
	{
	}
	private void Damage()
	{
	}
	private void MonsterOut()
	{		
		
	}	
}
