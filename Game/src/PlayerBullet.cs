/*
 * A player or battle-friend bullet that flies along its up axis for m_nLife seconds. It then
 * returns to one of four pools, chosen by its max and battle-friend flags. Hits on monsters and
 * bosses send Damage scaled by equipment bonuses gathered in ChildAwake. m_bAlreadyDestroy keeps
 * the object from being enqueued twice per Init.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
public class PlayerBullet : BaseBullet
{
	#region Init method
	public override void Init()
	{
		// On unity level 0 the bullet is marked as already destroyed and never moves, so any later
		// DestroyBullet call does nothing.
		if(MainManage.g_nCurUnityLevel == 0)
		{
			m_bAlreadyDestroy = true;
		}
		else
		{
			m_bAlreadyDestroy = false;
			StartCoroutine(Move());
		}
	}
	#endregion
	
	#region Override method
	/// <summary>
	/// 移动
	/// </summary>
	protected override IEnumerator Move()
	{	
		float fTime = m_nLife;
		while(fTime > 0)
		{			
			fTime -= Time.deltaTime;
			//按 角度和时间 移动
			this.m_traCache.Translate(this.m_traCache.up * Time.deltaTime* m_speed);
			yield return null;
		}	
		DestroyBullet();
	}
	
	protected override void OnTriggerEnter(Collider other)
	{		
		// Enemy bullets, skills and tails are ignored. Every other trigger, even one that takes no
		// damage, uses up the bullet with an effect and a sound.
		if(other.CompareTag("MonsterBullet") || other.CompareTag("MonsterSkill") || other.CompareTag("Tail"))
		{
			return;
		}
		if(other.gameObject.activeSelf)
		{
			if(other.CompareTag("Monster") || other.CompareTag("SkillMonster"))
			{
				// Damage is rounded up after the bonus is applied: 3 damage with a 0.5 monster
				// bonus gives ceil(4.5) = 5.
				m_sd.m_nDamage = Mathf.CeilToInt(m_nDamage * (1f + mMonsterDamagePoint));
				other.SendMessage("Damage",m_sd,SendMessageOptions.DontRequireReceiver);
			}
			else if(other.CompareTag("Boss"))
			{
				m_sd.m_nDamage = Mathf.CeilToInt(m_nDamage * (1 + mBossDamagePoint));
				other.SendMessage("Damage",m_sd,SendMessageOptions.DontRequireReceiver);
			}			
		}
		m_em.PlayerBulletEffectDequeue(m_traCache.position,Vector3.one);
		m_am.PlayPlayerBulletHitSound();
		DestroyBullet();
	}
	
		/// <summary>
	/// Recovers the bullet.
	/// </summary>
	protected override void DestroyBullet()
	{
		// Timeout, a hit and Recover can all reach here, so this flag allows only a single enqueue
		// per Init.
		if(m_bAlreadyDestroy)
		{
			return;
		}
		m_bAlreadyDestroy = true;
		m_objCache.SetActive(false);
		// Pool order: with both flags set the bullet goes to the battle-friend max pool. Otherwise
		// max alone uses the player max pool, battle friend alone uses the battle-friend pool, and
		// anything else goes to the normal player pool.
		if(m_bIsMax && m_bIsBattleFriend)
		{
			m_bm.BattleFriendMaxBulletEnqueue(m_objCache);
		}
		else if(m_bIsMax)
		{
			m_bm.PlayerMaxBulletEnqueue(m_objCache);
		}
		else if(m_bIsBattleFriend)
		{
			m_bm.BattleFriendBulletEnqueue(m_objCache);
		}
		else
		{
			m_bm.PlayerBulletEnqueue(m_objCache);
		}	
	}
	
	public void Recover()
	{
		DestroyBullet();
	}
	#endregion
	
	public MeshRenderer[] m_mrLv1;
	public MeshRenderer[] m_mrLv2;
	public MeshRenderer[] m_mrLv3;
	public MeshRenderer[] m_mrLv4;
	public MeshRenderer[] m_mrLv5;
	public MeshRenderer[] m_mrLv6;
	public MeshRenderer[] m_mrLv7;
	public MeshRenderer[] m_mrLvMax;
	
	#region private variable
	
	private int m_nLife = 1;
	
	private int m_nDamage = 1; 
	
	private bool m_bIsMax;
	
	private bool m_bIsBattleFriend;
	
	private bool m_bAlreadyDestroy;
	
	private AudioManage m_am;
	
	private EffectManage m_em;
	
	private float mMonsterDamagePoint;
	
	private float mBossDamagePoint;
	
	private DamageData m_sd = new DamageData();
	#endregion
	
	private List<MeshRenderer[]> m_mrBullets = new List<MeshRenderer[]>();
	
	#region new method
	protected override void ChildAwake()
	{
		m_am = MainManage.GetAudioManage();
		m_em = MainManage.GetEffectManage();
		m_sd.m_strType = "PlayerBullet";
		m_mrBullets.Add(m_mrLv1);
		m_mrBullets.Add(m_mrLv2);
		m_mrBullets.Add(m_mrLv3);
		m_mrBullets.Add(m_mrLv4);
		m_mrBullets.Add(m_mrLv5);
		m_mrBullets.Add(m_mrLv6);
		m_mrBullets.Add(m_mrLv7);
		m_traCache.localScale *= 0.6f;
		// Bonuses from all equipped items with the two damage effects add up. For example,
		// MonsterDamage items of 0.1 and 0.2 give a monster bonus of 0.3.
		List<EquipmentCoreData> equips = SingletonSystem<GameData>.Instance.GetCurrentRoleEquipData();
		if (equips != null && equips.Count > 0)
		{
			foreach (EquipmentCoreData equip in equips)
			{
				if (equip.mEquipEffect == EquipEffect.MonsterDamage)
					mMonsterDamagePoint += equip.mEquipedIncrease;
				else if(equip.mEquipEffect == EquipEffect.BossDamage)
					mBossDamagePoint += equip.mEquipedIncrease;
			}
		}
	}
	public void SetDamage(int nDamage)
	{
		this.m_nDamage = nDamage;
	}
	
	public void IsMax()
	{
		m_bIsMax = true;
	}
	
	public void IsBattleFriend()
	{
		m_bIsBattleFriend = true;
	}
	
	public void SetMaterial(Material[] matBullets)
	{
		// Material i is applied to every renderer in the level i+1 array. m_mrLvMax is not part of
		// m_mrBullets, so it is never assigned here.
		for (int i = 0; i < matBullets.Length; i++)
		{
			foreach (MeshRenderer mr in m_mrBullets[i])
			{
				mr.material = matBullets[i];	
			}	
		}
	}
	#endregion
}
