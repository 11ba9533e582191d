/*
 * Child collider of a boss laser. Init stores the owning BossLaser and rearms the collider. On
 * destroy it plays the hit effect, disables the collider and passes destruction up to that owner.
 */
using UnityEngine;

public class Laser : MonoBehaviour {
	private BossLaser m_bl;//调用父对象
	private Transform m_traCache;//获取transform引用
	private Collider m_colliderCache;//获取Collider引用
	private void Awake()
	{
		m_traCache = this.transform;
		m_colliderCache = this.collider;
	}
	
	public void Init(BossLaser bl)
	{
		m_bl = bl;
		m_colliderCache.enabled = true;
	}

	private void  DestroyBullet()
	{
		MainManage.GetEffectManage().PlayerBulletEffectDequeue(m_traCache.position,Vector3.one);	//播放子弹消失特效
		m_colliderCache.enabled = false;
		m_bl.BulletDestroy();
	}
}
