/*
 * An enemy beam bullet that moves along its up axis every frame until destroyed. On destruction it
 * plays the hit effect, resets its position and rotation, leaves the enemy bullet list and returns
 * to its pool. BulletDestroy first stops the coroutine named KillMySelf.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
public class SmallBeamCannonBullet : BaseBullet
{
	/// <summary>
	/// Moves this instance.
	/// </summary>
	protected override IEnumerator Move()
	{
		while(true)
		{
			//按 角度和时间 移动
			this.m_traCache.Translate(this.m_traCache.up * Time.deltaTime * this.m_speed);
			yield return null;
		}
	}	

	protected override void DestroyBullet()
	{		
		MainManage.GetEffectManage().PlayerBulletEffectDequeue(m_traCache.position,Vector3.one);
		m_objCache.SetActive(false);
		m_traCache.localPosition = Vector3.zero;
		m_traCache.eulerAngles = new Vector3(90f,0f,0f);
		m_bm.EnemyBulletsRemove(m_objCache);
		m_bm.SmallBeamCannonBulletEnqueue(m_objCache);
	}	
	
	void BulletDestroy()
	{
		StopCoroutine("KillMySelf");
		DestroyBullet();
	}
}
