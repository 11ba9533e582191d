/*
 * Drives a whale skill through entrance, circling and leaving phases, damaging what it touches
 * along the way. OutInitializeWhale places the whale below the screen and starts the sequence, and
 * each phase starts the next: the path tween's completion calls EnterCirclesMove, the circle
 * coroutine starts Leave, and Leave calls End. mActionStyle records the phase, and End deactivates
 * the whale and invokes mAcnWhaleEnd. A wave object runs alongside the entrance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Whale : MonoBehaviour {
	#region enum
	private enum ForwardDir
	{
		Right ,
		Top ,
		Left ,
		Buttom	,
	}
	public enum ActionStyle
	{
		entrance,
		circles,
		leave,
		end
	}
	#endregion

	#region member
	/// <summary>
	/// The entrance path moves at twice this speed, 12; the leave phase moves at this speed.
	/// </summary>
	private float mWhaleSpeed = 6.0f;
	public ActionStyle mActionStyle;
	private Vector3 mV3SceenCenter;
	private Vector3 mV3InitializePos;
	private Vector3 m_v3Amount;
	private int mCircleNum;
	public System.Action mAcnWhaleEnd;
	#endregion

	#region public 
	const float WHALE_LENGTH = 3.0f;
	public Transform[] marr2EnterPath;
	public Transform[] marr2LeavePath;
	public Transform mTraWhaleWave;
    private DamageData m_dd = new DamageData();
	private GameObject m_objCache;
	private Transform m_traCache;
	#endregion
	#region public function
	public void OutInitializeWhale()
	{
        m_dd.m_strType = "Skill";
		m_objCache = gameObject;
		m_traCache = transform;
		mActionStyle = ActionStyle.entrance;
		// Without PetBattleManage nothing is placed or started.
		if(PetBattleManage.Instance != null)
		{
			mV3InitializePos = Vector3.zero;
			mV3InitializePos.y = PetBattleManage.Instance.GetScreenLeftButtom.y;
			// Starts at x 0, 1.5 units below the screen's bottom edge.
			mV3InitializePos.y -= 1.5f;
			m_traCache.position = mV3InitializePos;
			WhaleActive();
		}
	}
	#endregion


    private void WhaleActive()
    {
        StartCoroutine(IEWahleActive());
    }
    private IEnumerator IEWahleActive()
    {
		StartCoroutine(IEWhaleWaveMove());
		yield return new WaitForSeconds(0.1f);
		mActionStyle = ActionStyle.entrance;
		List<Vector3> waypath = new List<Vector3>();
		for(int i = 0;i < marr2EnterPath.Length;++i)
		{
			waypath.Add(marr2EnterPath[i].position);
		}
		iTween.MoveTo(m_objCache,iTween.Hash("path",waypath.ToArray(),"speed",mWhaleSpeed * 2,
			"easetype",iTween.EaseType.linear,"oncomplete","EnterCirclesMove"));
		// Tilts 30 degrees over 0.8 seconds, then 60 degrees back over 0.6 seconds, ending 30
		// degrees the other way.
		iTween.RotateAdd(m_objCache,new Vector3(0,0,30),0.8f) ;
		yield return new WaitForSeconds(0.8f);
		iTween.RotateAdd(m_objCache,new Vector3(0,0,-60),0.6f) ;
		
    }
	private void EnterCirclesMove()
	{
		mActionStyle = ActionStyle.circles;
		StartCoroutine(IERotateCircle(200.0f,630.0f));
	}
	private IEnumerator IERotateCircle(float rotateSpeed,float rotateAngle)
	{
		float currentRotateAngle = 0;
		while(currentRotateAngle < rotateAngle)
		{
			// Orbits the world origin about z at 200 degrees per second; 630 degrees is one and
			// three quarter turns, about 3.15 seconds.
			transform.RotateAround(Vector3.zero,Vector3.forward,rotateSpeed * Time.deltaTime);
			currentRotateAngle += rotateSpeed * Time.deltaTime;
			yield return null;
		}
		StartCoroutine(Leave());
	}
	private Quaternion GetRotation(Vector3 v3Amount)
	{
		// Adds the angles, reads the resulting world rotation, then removes them, so the transform
		// is left unchanged and only the target is returned.
		m_traCache.localEulerAngles += v3Amount;
		Quaternion qt = m_traCache.rotation;
		m_traCache.localEulerAngles -= v3Amount;
		return qt;
	}
	private IEnumerator Leave()
	{
		m_v3Amount.z = 155;
		// The first turn is 155 degrees; when it finishes, WhaleRotate alternates -60 and 60 in
		// 0.5 second tweens while the whale moves.
		TweenRotation tr = TweenRotation.Begin(m_objCache, 0.5f, GetRotation(m_v3Amount));
        tr.onFinished = WhaleRotate;
		// Leaves for WHALE_LENGTH seconds along its own up axis at 6 units per second, 18 units in
		// total.
		float time = WHALE_LENGTH;
		while(time > 0)
		{
			time -= Time.deltaTime;
			m_traCache.Translate(Vector3.up * Time.deltaTime * mWhaleSpeed * 1.0f);
			yield return null;
		}
		End();
	}
    private void WhaleRotate(UITweener tween)
    {
        // Flips the sign each time, so 155 is followed by -60, then 60, then -60.
        m_v3Amount.z = m_v3Amount.z > 0 ? -60 : 60;
        TweenRotation tr = TweenRotation.Begin(m_objCache, 0.5f, GetRotation(m_v3Amount));
        tr.onFinished = WhaleRotate;
    }
	void End()
	{
		mActionStyle = ActionStyle.end;
		m_objCache.SetActive(false);
		if(mAcnWhaleEnd != null)
		{
			mAcnWhaleEnd();
		}
	}
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.activeSelf)
        {
            if (other.CompareTag("Monster") || other.CompareTag("SkillMonster"))
            {
				m_dd.m_fPercentDamage = 1;
				other.SendMessage("DamagePercent",m_dd);
				MainManage.GetEffectManage().PlayerBulletEffectDequeue(other.transform.position, Vector3.one, false);
            }
            else if (other.CompareTag("Boss"))
            {
				// Bosses take 0.1, and the whale keeps going.
				m_dd.m_fPercentDamage = 0.1f;
				other.SendMessage("DamagePercent",m_dd);
				MainManage.GetEffectManage().PlayerBulletEffectDequeue(other.transform.position, Vector3.one, false);
            }
            else if (other.CompareTag("MonsterBullet"))
            {
				MainManage.GetEffectManage().PlayerBulletEffectDequeue(other.transform.position, Vector3.one, false);
				other.SendMessage("DestroyBullet");
            }
        }
    }
	IEnumerator IEIntervalTimesCallBake(float timesCallback,Action callback)
	{
		yield return new WaitForSeconds(timesCallback);
		if(callback != null)
		{
			callback();
		}
	}
	IEnumerator IEWhaleWaveMove()
	{
		mTraWhaleWave.gameObject.SetActive(true);
		float speed = 7.0f;{
		// Runs until the wave's world y reaches 15, then hides it after one more frame.
		while(mTraWhaleWave.position.y < 15)
		{
			mTraWhaleWave.Translate(-mTraWhaleWave.up * Time.deltaTime * speed);
			// Speed grows by itself times the frame time, so starting at 7 it rises roughly by a
			// factor of e each second.
			speed += Time.deltaTime * speed;
			yield return null;
		}
		}
		yield return null;
		mTraWhaleWave.gameObject.SetActive(false);
	}
}
