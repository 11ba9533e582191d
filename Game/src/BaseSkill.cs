using UnityEngine;

/// <summary>
/// 角色技能的基类。The skill ID is set on each skill prefab, so the table row and the caches are
/// ready before ChildAwake; SetSkillType tells which bar (A or B) to free in SkillEnd.
/// </summary>
public class BaseSkill : MonoBehaviour
{
	public int m_nSkillID;							// 技能ID：ROLE_SKILL 的行，也是技能音效序号 + 1

	protected AudioManage m_am;						// 音效管理
	protected GamePlayUI m_gpu;						// UI管理
	protected Transform m_traCache;					// 缓存坐标
	protected ROLE_SKILL m_roleSkill;				// 技能数据

	private int m_nSkillType;						// 0 为技能A，1 为技能B
	private Animation m_animaCache;					// 技能自身的动画

	private void Awake()
	{
		m_traCache = transform;
		m_am = MainManage.GetAudioManage();
		m_gpu = MainManage.GetGamePlayUI();
		m_roleSkill = ConstDataHelp.Get<ROLE_SKILL>((int)ConstTableID.ROLE_SKILL, m_nSkillID);
		m_animaCache = GetComponentInChildren<Animation>();
		ChildAwake();
	}

	// 子类初始化
	protected virtual void ChildAwake() { }

	public void SetSkillType(int nSkillType)
	{
		m_nSkillType = nSkillType;
	}

	// 技能自身的动画是否还在播放
	protected bool IsPlaying()
	{
		return m_animaCache != null && m_animaCache.isPlaying;
	}

	// 技能结束，技能栏可以重新累积
	protected virtual void SkillEnd()
	{
		m_gpu.m_psu.SkillEnd(m_nSkillType);
	}
}
