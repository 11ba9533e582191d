/*
 * Loops either a scale pulse or a rotation swing on this object, chosen by the serialized effect
 * type. In scale mode, Update alternates between growing from the start scale to m_ScaleMultiple
 * times that scale and shrinking back, replacing the TweenScale component in each phase. In the
 * other mode, Update drives a coroutine that swings through m_rotateTo and m_rotateFrom and back
 * to zero, and a frame counter allows a new swing if the busy flag stays set too long. Start also
 * launches one swing in either mode.
 */
using UnityEngine;
using System.Collections;

public class TweenEffectApply : MonoBehaviour 
{
	[SerializeField]
	float m_OnceLoopTime = 0;	// 一次循环时间
	[SerializeField]
	float m_OnceLoopDelay = 0;	// 一次循环延迟时间
	[SerializeField]
	ETweenEffectType m_EffectDisType = 0;	// 效果表现类型
	[SerializeField]
	float m_ScaleMultiple = 0;	// 缩放倍数
	[SerializeField]
	Vector3 m_rotateFrom = Vector3.zero;
	[SerializeField]
	Vector3 m_rotateTo = Vector3.zero;

	float m_LastLoopTime = 0;	// 上次循环时间
	Vector3 m_InitiaVector;		// 初始顶点
	bool m_SucExecute = false;	// 是否成功执行循环
	byte m_rotateProgress = 0;

	TweenRotation mTweenRotateEffect;

	bool endExecute;
	int noEndExecuteCount;

	void Start () 
	{
		m_InitiaVector = transform.localScale;
		// Places the last loop time so that the first grow starts once Time.time passes 0.5,
		// whatever the delay. With a delay of 2 this is -1.5, and Time.time + 1.5 > 2 holds once
		// Time.time exceeds 0.5.
		m_LastLoopTime = -m_OnceLoopDelay + 0.5f;
		ExecuteRotateEffectAction ();
	}
	
	void Update () 
	{
		if (m_EffectDisType == ETweenEffectType.Scale) 
		{
			ExecuteScaleEffectManage ();
		}
		else
		{
			ExecuteRotateEffectAction();
		}
	}

	// 开始执行缩放效果
	void ExecuteScaleEffect (float effectFrom, float effectTo) 
	{
		// 先删除TweenScale因素
		TweenScale nowTweenScaleCom = gameObject.GetComponent<TweenScale> ();
		if (nowTweenScaleCom != null) 
		{
			Destroy(nowTweenScaleCom);
		}
		
		// 继续开始缩放效果
		TweenScale newTweenScaleComp = gameObject.AddComponent<TweenScale> ();
		// Targets are multiples of the scale cached in Start, so 1 means the original size and 1.5
		// means half again larger.
		newTweenScaleComp.from = effectFrom * m_InitiaVector;
		newTweenScaleComp.to = effectTo * m_InitiaVector;
		newTweenScaleComp.duration = m_OnceLoopTime;
	}

	// 执行缩放效果
	void ExecuteScaleEffectManage () 
	{
		// The grow phase starts once the delay has passed since the last shrink started, and the
		// shrink starts one loop time after the grow. For example, with a loop of 1 and a delay of
		// 0.5, the next grow starts halfway through the shrink.
		if (!m_SucExecute) 
		{
			// 初始执行状态
			if (Time.time - m_LastLoopTime > m_OnceLoopDelay) 
			{
				m_LastLoopTime = Time.time;
				m_SucExecute = true;
				ExecuteScaleEffect(1, m_ScaleMultiple);
			}
		}
		else
		{
			if (Time.time - m_LastLoopTime > m_OnceLoopTime) 
			{
				m_SucExecute = false;
				m_LastLoopTime = Time.time;
				ExecuteScaleEffect(m_ScaleMultiple, 1);
			}
		}
	}

	// 开始执行旋转效果
	void ExecuteRotateEffect (Vector3 effectFrom, Vector3 effectTo)
	{
		TweenRotation nowTweenScaleCom = gameObject.GetComponent<TweenRotation> ();
		if (nowTweenScaleCom != null) 
		{
			Destroy(nowTweenScaleCom);
		}
		
		TweenRotation newTweenScaleComp = gameObject.AddComponent<TweenRotation> ();
		newTweenScaleComp.from = effectFrom;
		newTweenScaleComp.to = effectTo;
		newTweenScaleComp.duration = m_OnceLoopTime;
	}

	void ExecuteRotateEffect(Vector3 effectFrom, Vector3 effectTo , float duration)
	{
		// The tween component is looked up or added once and then reused. Begin restarts it toward
		// effectTo over duration.
		if ( mTweenRotateEffect == null ) 
		{
			mTweenRotateEffect = gameObject.GetComponent<TweenRotation> ();
			if(mTweenRotateEffect == null)
			{
				mTweenRotateEffect = gameObject.AddComponent<TweenRotation>();
			}
		}
		
		mTweenRotateEffect.from = effectFrom;
		mTweenRotateEffect.to = effectTo;
		mTweenRotateEffect.duration = duration;
				
		// 设置运动
		TweenRotation.Begin (mTweenRotateEffect.gameObject , duration , Quaternion.Euler ( effectTo ));
	}

	void ExecuteRotateEffectManage ()
	{
		if (!m_SucExecute) 
		{
			// 初始执行状态
			if (Time.time - m_LastLoopTime > m_OnceLoopDelay) 
			{
				m_LastLoopTime = Time.time;
				m_SucExecute = true;

				if(m_rotateProgress == 0)
				{
					ExecuteRotateEffect(Vector3.zero,m_rotateTo);
				}
				else
				{
					ExecuteRotateEffect(Vector3.zero,m_rotateFrom);
				}

				m_rotateProgress++;
			}
		}
		else
		{
			if (Time.time - m_LastLoopTime > m_OnceLoopTime) 
			{
				
				m_SucExecute = false;
				m_LastLoopTime = Time.time;

				if(m_rotateProgress == 1)
				{
					ExecuteRotateEffect(m_rotateTo,Vector3.zero);
				}
				else
				{
					ExecuteRotateEffect(m_rotateFrom,Vector3.zero);
				}
				m_rotateProgress++;

				if(m_rotateProgress >= 4)
				{
					m_rotateProgress = 0;
				}
			}
		}
	}

	// 旋转实现暂停模式
	void ExecuteRotateEffectAction()
	{
		if(!endExecute)
		{
			noEndExecuteCount = 0;
			// StartCoroutine runs StartMove up to its first yield before returning. endExecute is
			// therefore already true, and the next frames count instead of starting another swing.
			StartCoroutine("StartMove");
		}
		else
		{
			// Fallback reset: counting from 0, the check passes on the call where the count is
			// 301. About 300 frames after a start, a new swing may begin even if the old one is
			// still running.
			if(noEndExecuteCount > 300)
			{
				endExecute = false;
			}
			noEndExecuteCount ++;
		}
	}

	IEnumerator StartMove()
	{
		endExecute = true;
		// The waits total 0.3 + 0.5 + (0.3 + m_OnceLoopDelay) seconds, so with a delay of 1 a
		// cycle lasts 2.1 seconds before endExecute clears.
		float duration = 0.3f;
		ExecuteRotateEffect(Vector3.zero ,m_rotateTo, duration);
		yield return new WaitForSeconds(duration);
		duration = 0.5f;
		ExecuteRotateEffect(m_rotateTo  ,m_rotateFrom, duration);
		yield return new WaitForSeconds(duration);
		duration = 0.3f;
		ExecuteRotateEffect(m_rotateFrom ,Vector3.zero, duration);
		yield return new WaitForSeconds(duration + m_OnceLoopDelay);
		endExecute = false;
	}
	
	// 效果表现类型
	private enum ETweenEffectType
	{
		/// <summary>
		/// Rotate is 0, which is also the default value of m_EffectDisType.
		/// </summary>
		Rotate = 0,
		Scale = 1,
	}
}
