/*
 * Runs a skill projectile that starts below the screen, flies to a point near the player, flashes,
 * then either homes on a random on-screen monster or flies straight until it leaves the screen.
 * InitializeFJSkill starts the chain, and iTween's completion message calls ActionToMonster, which
 * starts the spin and movement coroutines after a 0.5 second delay. Those coroutines share
 * mTraFollowMonster, which GetMonster rewrites whenever the target drops out of the monster list.
 * RecycleForkJi ends each path: it clears state, invokes mAcnEnd and deactivates the object, which
 * also halts its coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ForkJi : MonoBehaviour
{

	#region member
	[SerializeField]
	private Vector3 mV3FJBeginScale;
	[SerializeField]
	private Vector3 mV3FJEndScale;
	[SerializeField]
	private Vector3 mV3FJBeginDir;
	[SerializeField]
	private Vector3 mV3OffestOfPlayer;

	private bool mIsActive;
	/// <summary>
	/// Invoked by RecycleForkJi before the object is deactivated, so a listener already sees
	/// GetIsActive as false.
	/// </summary>
	public System.Action mAcnEnd;
	/// <summary>
	/// Current homing target; null when no monster qualified, which makes ActionToMonster choose
	/// the straight flight and ends IEForwardToMonster.
	/// </summary>
	private Transform mTraFollowMonster;
	public Transform mTraMissile;
	public Transform mTraLightEffect;
	/// <summary>
	/// One instance is reused for every hit, so OnTriggerEnter sets the damage percent before each
	/// send.
	/// </summary>
	private DamageData m_dd = new DamageData();
	#endregion

	#region properties
	public bool GetIsActive
	{
		get { return mIsActive; }
	}
	#endregion

	#region public function
	public void InitializeFJSkill()
	{
		m_dd.m_strType = "Skill";
		Vector3 v3ScrbuttomLeft = PetBattleManage.Instance.GetScreenLeftButtom;
		// x is forced to 0 and y is moved 2 units below the screen's bottom edge, so the
		// projectile enters from below at the horizontal centre.
		v3ScrbuttomLeft.x = 0;
		v3ScrbuttomLeft.y -= 2;
		transform.position = v3ScrbuttomLeft;
		mTraMissile.rotation = Quaternion.FromToRotation(Vector3.up , mV3FJBeginDir);
		mTraMissile.localScale = mV3FJBeginScale;
		gameObject.SetActive(true);
		mIsActive = true;
		// Fallback order is the player position plus the offset, then the screen centre from the
		// gameplay UI, then the world origin.
		Vector3 target = Vector3.zero;
		if (MainManage.GetPlayer() != null)
		{
			target = MainManage.GetPlayer().position + mV3OffestOfPlayer;
		}
		else
		{
			Debug.LogWarning("player is destroy!");
			if(MainManage.GetGamePlayUI() != null)
			{
				target = MainManage.GetGamePlayUI().ComputePoint(0.5f,0.5f);
			}
		}
		// On arrival iTween sends "ActionToMonster" to this object, which starts the next phase.
		iTween.MoveTo(gameObject,iTween.Hash("position",target,"speed",15,"easetype",iTween.EaseType.linear,"oncomplete","ActionToMonster"));
	}
	#endregion
	/// <summary>
	/// Tweens the whole object to mV3FJEndScale over the given duration.
	/// </summary>
	private void ScaleTo(float durtion)
	{
		iTween.ScaleTo(gameObject,mV3FJEndScale,durtion);
	}
	private IEnumerator IEIntervalTimesCallBake(float timesCallback,Action callback)
	{
		yield return new WaitForSeconds(timesCallback);
		if(callback != null)
		{
			callback();
		}
	}
	private void ActionToMonster()
	{
		mTraLightEffect.gameObject.SetActive(true);
		// The light effect stays on for 0.5 seconds, and a target is picked only afterwards, so
		// the choice reflects the monsters present after the flash.
		StartCoroutine(IEIntervalTimesCallBake(0.5f,()=>{
			mTraLightEffect.gameObject.SetActive(false);
			StartCoroutine(IEMissileRotate());
			GetMonster();
			if(mTraFollowMonster != null)
			{
				StartCoroutine(IEFollowMonster());
				StartCoroutine(IEForwardToMonster());
			}
			else
			{
				StartCoroutine(IEDirMove());
			}
		}));
	}
	private IEnumerator IEActionToMonster(Transform followMonster)
	{
		
		float xOffetToMonster = GetDistanceX(followMonster);
		float beginfollowTime = Time.time;
		// Chosen once at the start; DirectActionToOutScreen later uses it to exit off the top if
		// the monster was above, else off the bottom.
		bool updir = followMonster.position.y - transform.position.y > 0 ? true : false;
		Vector3 lastdir = Vector3.zero;
		// Moving at 10 units per second, chasing stops when the monster is gone or inactive, the x
		// gap is 0.01 or less, or 5 seconds have passed.
		while(followMonster != null && followMonster.gameObject.activeSelf&&(xOffetToMonster>0.01f&& Time.time - beginfollowTime < 5.0f))
		{
			Vector3 targetpos = followMonster.position;
			targetpos.z = transform.position.z;
			transform.position = Vector3.MoveTowards(transform.position,targetpos,Time.deltaTime * 10.0f);
			Vector3 currentdir = targetpos - transform.position;
			Quaternion curquat = Quaternion.FromToRotation(lastdir,currentdir);
			transform.rotation = Quaternion.RotateTowards(transform.rotation,curquat,500.0f * Time.deltaTime);
			xOffetToMonster = GetDistanceX(followMonster);
			lastdir = currentdir;
			yield return null;
		}
		yield return null;
		DirectActionToOutScreen(updir);
	}
	private IEnumerator IEForwardToMonster()
	{
		while(mTraFollowMonster != null && mTraFollowMonster.gameObject.activeSelf)
		{
			// If the target dropped out of the monster list, a new one is picked; a null result
			// ends this loop at the next check.
			if(!MainManage.GetMonsterManage().m_curMonsters.Contains(mTraFollowMonster))
			{
				GetMonster();
			}
			else
			{
				Vector3 targetMonsterPos = mTraFollowMonster.position;
				// z is flattened to 0 before LookAt, so the projectile turns toward the monster
				// within the plane.
				targetMonsterPos.z = 0;
				transform.LookAt(targetMonsterPos,transform.up);
			}
			// Re-aims every 0.2 seconds rather than every frame.
			yield return new WaitForSeconds(0.2f);
		}
	}
	private IEnumerator IEDirMove()
	{
		
		float beginMoveTime = Time.time;
		Vector3 movedir = mV3FJBeginDir;
		// The begin direction's y becomes z and y is zeroed; for example (0.5, 1, 0) becomes (0.5,
		// 0, 1), then scaled by 15 units per second in Translate.
		movedir.z = movedir.y;
		movedir.y = 0;
		// Keeps moving while on screen or during the first second, so recycling needs both: off
		// screen and at least 1 second elapsed.
		while(!IsbulletOutScreen() || Time.time - beginMoveTime < 1.0f)
		{
			transform.Translate(movedir * Time.deltaTime * 15.0f);
			yield return null;
		}
		RecycleForkJi();
	}
	private IEnumerator IEFollowMonster()
	{
		float beginMoveTime = Time.time;
		while(!IsbulletOutScreen() || Time.time - beginMoveTime < 1.0f)
		{
			transform.Translate(-transform.up * Time.deltaTime * 15.0f);
			yield return null;
		}
		RecycleForkJi();
	}
	private IEnumerator IEMissileRotate()
	{
		while(true)
		{
			// Spins at 500 degrees per second with no exit; it stops only when deactivation halts
			// the coroutines.
			mTraMissile.Rotate(Vector3.up,Time.deltaTime * 500.0f);
			yield return null;
		}
	}
	private IEnumerator IEPrepareMove(Action finishPrepare)
	{
		float posY = transform.position.y;
		// Drops 3 units at 4 units per second, about 0.75 seconds, then waits 0.5 seconds before
		// the callback.
		float targetY = posY - 3;
		Vector3 pos = transform.position;
		while(pos.y > targetY)
		{
			pos.y -= Time.deltaTime * 4.0f;
			transform.position = pos;
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		if(finishPrepare!=null)
		{
			finishPrepare();
		}
	}
	private float GetDistanceX(Transform follow)
	{
		if(follow != null)
		{
			return Mathf.Abs(follow.position.x - transform.position.x);
		}
		// A missing target counts as zero distance.
		return 0;
	}
	private Transform GetMonster()
	{
		Transform followmonster = null;
		if(MainManage.GetMonsterManage() != null && MainManage.GetMonsterManage().m_curMonsters != null && MainManage.GetMonsterManage().m_curMonsters.Count > 0)
		{
			
			List<Transform> monsterlist = new List<Transform>();
			foreach(Transform monster in MainManage.GetMonsterManage().m_curMonsters)
			{
				if(monster.gameObject.activeSelf)
				{
					// Candidates are active monsters whose y lies between the screen's bottom and
					// top edges, inclusive; x is not checked.
					if(monster.position.y >= PetBattleManage.Instance.GetScreenLeftButtom.y)
					{
						if(monster.transform.position.y <= PetBattleManage.Instance.GetScreenRightTop.y)
						{
							monsterlist.Add(monster);
						}
					}
				}
			}
			if(monsterlist.Count>0)
			{
				// Integer Random.Range excludes the upper bound, so every candidate index can come
				// out.
				int index = UnityEngine.Random.Range(0,monsterlist.Count);
				followmonster = monsterlist[index];
			}
		}
		// The field is overwritten even with null, so loops that test it stop when no candidate
		// remains.
		mTraFollowMonster = followmonster;
		return followmonster;
	}
	private void DirectActionToOutScreen(bool updir)
	{
		// If the projectile is already outside the screen bounds, no exit tween is needed.
		if(IsbulletOutScreen())
		{
			RecycleForkJi();
			return;
		}
		
		Vector3 currentpos = transform.position;
		GetRndPt(ref currentpos,updir);
		// Moves at speed 10, linear, toward a point just past the top or bottom edge, and recycles
		// when the tween completes.
		iTween.MoveTo(gameObject,iTween.Hash("position",currentpos,"speed",10,"easetype",iTween.EaseType.linear,"axis","x","oncomplete","RecycleForkJi"));
	}
	private void RecycleForkJi()
	{
		mTraFollowMonster = null;
		mTraMissile = null;
		mIsActive = false;
		if(mAcnEnd != null)
		{
			mAcnEnd();
		}
		gameObject.SetActive(false);
	}
	private void GetRndPt(ref Vector3 currentpos,bool updir)
	{
		
		// Without PetBattleManage the point is left unchanged.
		if(PetBattleManage.Instance != null)
		{
			// x is random across the screen width; y is 1 unit beyond the chosen edge so the end
			// point lies off screen.
			currentpos.x = UnityEngine.Random.Range(PetBattleManage.Instance.GetScreenLeftButtom.x,
			                                                PetBattleManage.Instance.GetScreenRightTop.x);
			if(updir)
			{
				currentpos.y = PetBattleManage.Instance.GetScreenRightTop.y + 1.0f;
			}
			else
			{
				currentpos.y = PetBattleManage.Instance.GetScreenLeftButtom.y - 1.0f;
			}
		}
	}
	#region hitTarget
	void OnTriggerEnter(Collider other)
	 {
		if(!other.gameObject.activeSelf)
		{
			return;
		}
		// Normal and skill monsters take full percent damage, and the projectile keeps going.
		if(other.CompareTag("Monster")||other.CompareTag("SkillMonster"))
		{
			m_dd.m_fPercentDamage = 1;
			MainManage.GetEffectManage().PlayerBulletEffectDequeue(other.transform.position, Vector3.one, false);
			other.SendMessage("DamagePercent",m_dd);
		}
		else if(other.CompareTag("Boss"))
		{
			// A boss takes a tenth, and the projectile is recycled after the hit.
			m_dd.m_fPercentDamage = 0.1f;
			other.SendMessage("DamagePercent",m_dd);
			MainManage.GetEffectManage().PlayerBulletEffectDequeue(other.transform.position, Vector3.one, false);
			RecycleForkJi();
		}
	}
	#endregion
	/// <summary>
	/// judge whether the bullet is out screen or not
	/// </summary>
	/// <returns><c>true</c>, if the bullet is out of the screen, <c>false</c> otherwise.</returns>
	bool IsbulletOutScreen()
	{
		if(transform.position.y > PetBattleManage.Instance.GetScreenRightTop.y ||
		   transform.position.y < PetBattleManage.Instance.GetScreenLeftButtom.y ||
		   transform.position.x < PetBattleManage.Instance.GetScreenLeftButtom.x ||
		   transform.position.x > PetBattleManage.Instance.GetScreenRightTop.x)
		{
			return true;
		}
		return false;
	}

}
