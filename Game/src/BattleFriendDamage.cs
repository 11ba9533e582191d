/*
 * Collision handling for the player's companion. A monster bullet it touches is told to destroy
 * itself. A regular or skill monster it touches receives MonsterOut with the companion's position.
 * Other tags are ignored.
 */
using UnityEngine;

// 同伴方的受击基类
public class BattleFriendDamage : BaseDamage {

	// 碰撞检测
	void OnTriggerEnter (Collider other)
	{
		switch (other.tag) {
			
		case "MonsterBullet":		// 子弹伤害
			if ( other.gameObject.activeSelf )
				other.SendMessage ("DestroyBullet");
			break;
			
		case "Monster":		
		case "SkillMonster":		
			if ( other.gameObject.activeSelf )
				other.SendMessage ("MonsterOut", m_traCache.position);	
			break;
			
		case "Boss":
			break;

		case "MonsterSkill":
			break;

		case "Item":

			break;

		default:
			break;
		}
	}

	void Update()
	{
		m_traCache.localPosition = Vector3.one * Time.deltaTime *0.1f;
	}
}
