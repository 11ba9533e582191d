/*
 * Handles hits on a pooled monster with a tinted shield mesh. The HP bar appears on the first hit
 * at full HP, and each hit is subtracted from both HP and the bar. Recovery resets the shield
 * colour, parent and collider, then returns the object to its own pool.
 */
using UnityEngine;

public class AdventureFrogDamage : BaseDamage {

	// 保护罩
	public MeshRenderer m_mrProtect;
	public Transform m_traProtect;	

	// 保护罩颜色
	private Color	m_colorProtect = new Color (1.0f , 0.55f , 0.0f , 0.0f);

	// 初始化
	void Start()
	{
		m_mrProtect.material.SetColor ("_TintColor" , Color.yellow);
	}

	// 攻击时进行初始化操作
	protected override void FirstBlood ()
	{
		if (m_nCurHp == m_nTotalHp) {
			m_mh.Show ();
		}
	}

	// 受到伤害事件
	protected override void HurtEvent (int nDamage)
	{
		m_nCurHp -= nDamage;
		m_mh.HpReduce (nDamage);
	}

	// 命中时的效果
	protected override void HitEffect ()
	{
	}

	// 子类有特殊回收机制
	public override void RecoverMonsterBD ()
	{
		m_mrProtect.material.SetColor ("_Color01" , m_colorProtect);
		// 重置位置
		m_traCache.localPosition = Vector3.zero;
		
		m_traCache.parent = m_mm.GetParent();
		m_collider.enabled = true;
		m_mm.AdventureFrogMonsterEnqueue (m_objCache);
	}

}
