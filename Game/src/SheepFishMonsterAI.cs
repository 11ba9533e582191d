/*
 * Standalone two-part boss that loops through four screen points with position tweens, turning its
 * model toward each target. Damage is forwarded to both its head and tail parts. MonsterOut counts
 * down from 2; on the second call the boss stops, plays the boss death effect, and one second
 * later destroys itself and both parts' health objects. Each hit flashes an effect that stays on
 * for 0.5 seconds after the latest hit.
 */
using UnityEngine;
using System.Collections;

public class SheepFishMonsterAI : MonoBehaviour
{	
	public Transform m_traSheepFish;
	public float m_fSpeed = 2f;
	public GameObject m_objHitEffect;
	public SheepFishDamage m_head;
	public SheepFishDamage m_tail;
	public Animation m_animation;
	
	private int m_nPointNum = 0;
	private Transform m_traCache;
	private GameObject m_objCache;
	private float m_fHitEffectTime = 0;
	private int m_nHpCount = 2;	
	private float m_fRotateSpeed = 5f;
	/// <summary>
	/// The order is (0.2,0.8), (0.8,0.2), (0.2,0.2), (0.8,0.8) as ComputePoint fractions, so the
	/// loop runs diagonal, across, diagonal, across.
	/// </summary>
	private Vector3[] m_v3TargetPoint = new Vector3[4];
	private DamageData m_dd = new DamageData();
	private void Start()
	{
		m_dd.m_strType = "GoddessBomb";
		
		Hashtable hashMonster = new Hashtable();
		MONSTER_SETTING monsterSetting = new MONSTER_SETTING();
		// Both parts share an empty table and a default setting with no AI owner; SetAI then links
		// each part back to this boss.
		m_head.Init(hashMonster,monsterSetting,null,false);
		m_head.SetAI(this);
		m_tail.Init(hashMonster,monsterSetting,null,false);
		m_tail.SetAI(this);
			
		m_v3TargetPoint[0] = MainManage.GetGamePlayUI().ComputePoint(0.2f,0.8f);
		m_v3TargetPoint[1] = MainManage.GetGamePlayUI().ComputePoint(0.8f,0.2f);
		m_v3TargetPoint[2] = MainManage.GetGamePlayUI().ComputePoint(0.2f,0.2f);
		m_v3TargetPoint[3] = MainManage.GetGamePlayUI().ComputePoint(0.8f,0.8f);
		
		m_traCache = transform;
		m_objCache = gameObject;
		// Only x and z snap to the first point; y keeps its current value.
		Vector3 nowPosition = m_traCache.position;
		nowPosition.x = m_v3TargetPoint[0].x;
		nowPosition.z = m_v3TargetPoint[0].z;
		m_traCache.position = nowPosition;		
		NextPoint();
	}
	private void NextPoint()
	{	
		Vector3 nextPosition = m_v3TargetPoint[m_nPointNum];
		// Using the model's own z makes the turn direction's z component zero.
		nextPosition.z = m_traSheepFish.position.z;
		StartCoroutine (SheepFishRotate (nextPosition));
		float distance = Mathf.Abs(Vector3.Distance (m_traCache.position, nextPosition));
		
		// The duration keeps the speed constant: 6 units at 2 per second gives a 3-second tween.
		float time = distance / m_fSpeed;
		TweenPosition tweenPos = TweenPosition.Begin( m_objCache, time, m_v3TargetPoint[m_nPointNum] );
		tweenPos.onFinished = ArrivePoint;
	}
	private IEnumerator SheepFishRotate(Vector3 point)
	{
		Vector3 direction = point - m_traSheepFish.position;		
		Quaternion qFrom = m_traSheepFish.rotation;
		Quaternion qTo = Quaternion.LookRotation (direction, m_traSheepFish.up);		
		
	    float percent = 0;
		while(percent < 1)
		{			
			// At a rotate speed of 5 the turn finishes in about 0.2 seconds; Quaternion.Lerp
			// clamps percent above 1.
			percent += Time.deltaTime * m_fRotateSpeed;		
			m_traSheepFish.rotation = Quaternion.Lerp(qFrom,qTo,percent);			
			yield return null;
		}
	}
	public void ArrivePoint(UITweener tween)
	{			
		// Wraps 3 back to 0, so the route repeats for as long as the tween keeps calling back.
		m_nPointNum = (m_nPointNum + 1) % m_v3TargetPoint.Length;				
				
		NextPoint();
	}	
	
	public void RetinueDamagePercent(float percent)
	{
		// Skips damage once the boss has been destroyed, because Unity compares destroyed objects
		// equal to null.
		if(m_objCache != null)
		{
			Hit();		
			m_dd.m_fPercentDamage = percent;
			m_head.DamagePercent(m_dd);		
			m_tail.DamagePercent(m_dd);					
		}
	}
	
	public void Hit()
	{
		// Starts a flash if none is running; otherwise refills the running flash to a full 0.5
		// seconds.
		if(m_fHitEffectTime <= 0)
		{
			StartCoroutine(StartHitEffect());	
		}else
		{
			m_fHitEffectTime = 0.5f;
		}
	}
	private IEnumerator StartHitEffect()
	{
		m_objHitEffect.SetActive(true);
		m_fHitEffectTime = 0.5f;
		// Counts down in steps of 0.1, so a flash that is not refreshed lasts about five
		// 0.1-second waits.
		while(m_fHitEffectTime > 0)
		{
			m_fHitEffectTime -= 0.1f;		
			yield return new WaitForSeconds(0.1f);		
		}
		m_objHitEffect.SetActive(false);
	}	
	
	public void MonsterOut()
	{	
		m_nHpCount --;
		
		if(m_nHpCount == 0)
		{						
			TweenPosition tweenPos = m_objCache.GetComponent<TweenPosition>();
			tweenPos.enabled = false;
			m_animation.Stop();
			MainManage.GetEffectManage().BossDeadEffectDequeue(m_traCache.position, Vector3.one, false);	
			StartCoroutine(RecoverMonster());				
		}
	}		
	private IEnumerator RecoverMonster()
	{		
		yield return new WaitForSeconds(1f);
		Destroy(m_head.m_objSheepFishHp);
		Destroy(m_tail.m_objSheepFishHp);
		Destroy(m_objCache);
	}
}
