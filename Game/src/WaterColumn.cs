/*
 * Plays a water-column hazard: a warning line fades in, a warning light shows for two seconds,
 * then an in-clip and an out-clip play with their effects, and the end callback fires. Start
 * attaches animation events that turn each water collider on at its time in the first clip and off
 * 0.1 s earlier in the third clip. Awake must gather the states first, because Start and Warn
 * index them by position.
 */
using UnityEngine;
using System.Collections;

public class WaterColumn : MonoBehaviour {
	public delegate void WaterColumnEndCallBack (WaterColumn waterColumn);
	public GameObject m_objWarnLight;
	public GameObject m_objWarnLine;
	public GameObject m_objWaterInEffect;
	public GameObject m_objWaterOutEffect;
	public GameObject[] m_objWaterColliders;
	/// <summary>
	/// One entry per collider, matched by index. It needs at least as many entries as
	/// m_objWaterColliders.
	/// </summary>
	public float[] m_fAnimationEventTime;
	public WaterColumnEndCallBack m_callBack;
	private Animation m_animaCache;
	private AnimationState[] m_states;
	private AnimationEvent m_ae = new AnimationEvent();//動畫事件


	private void Awake () {
		m_animaCache = animation;
		m_animaCache.wrapMode = WrapMode.Once;
		Queue states = new Queue();
		// Collects states in the component's enumeration order. Index 0 and index 2 are the clips
		// played, so at least three states are required.
		foreach (AnimationState temp in m_animaCache) {
			states.Enqueue(temp);
		}
		int nCount = states.Count;
		m_states = new AnimationState[nCount];
		for (int i = 0; i < nCount; i++) {
			m_states[i] = (AnimationState)states.Dequeue();
		}
	}

	/// <summary>
	/// 添加動畫事件
	/// </summary>
	private void Start () {
		AnimationClip ac = m_animaCache.GetClip(m_states[0].name);
		AnimationClip acOut = m_animaCache.GetClip(m_states[2].name);
		for (int i = 0; i < m_objWaterColliders.Length; i++) {
			// For a time of 0.5, OpenWaterCollider fires at 0.5 s in clip 0 and CloseWaterCollider
			// at 0.4 s in clip 2, each receiving the collider index.
			m_ae.time = m_fAnimationEventTime[i];
			m_ae.intParameter = i;
			m_ae.functionName = "OpenWaterCollider";
			ac.AddEvent(m_ae);
			m_ae.functionName = "CloseWaterCollider";
			m_ae.time -= 0.1f;
			acOut.AddEvent(m_ae);
		}
	}

	private void OpenWaterCollider (int nNum) {
		m_objWaterColliders[nNum].SetActive(true);
	}
	private void CloseWaterCollider (int nNum) {
		m_objWaterColliders[nNum].SetActive(false);
	}

	/// <summary>
	/// 初始化
	/// </summary>
	public void Init () {
		StartCoroutine(Warn());
	}

	/// <summary>
	/// 警示
	/// </summary>
	private IEnumerator Warn () {
		// The original tint is kept so the second ColorTo can fade the line back to it.
		Color colorLine = m_objWarnLine.renderer.material.GetColor("_TintColor");
		Color colorLineAlpha = colorLine;
		colorLineAlpha.a = 1f;
		iTween.ColorTo(m_objWarnLine, iTween.Hash("color", colorLineAlpha,
		                                          "namedcolorvalue", "_TintColor",
		                                          "time", 0.5f,
		                                          "easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds(0.5f);
		m_objWarnLight.SetActive(true);
		yield return new WaitForSeconds(2f);
		iTween.ColorTo(m_objWarnLine, iTween.Hash("color", colorLine,
		                                          "namedcolorvalue", "_TintColor",
		                                          "time", 0.5f,
		                                          "easetype", iTween.EaseType.linear));
		m_objWarnLight.SetActive(false);

		m_objWaterInEffect.SetActive(true);
		m_animaCache.Play(m_states[0].name);
		// Waits the clip's full length so the out-clip begins only after the in-clip ends.
		yield return new WaitForSeconds(m_states[0].length);
		m_objWaterInEffect.SetActive(false);

		m_objWaterOutEffect.SetActive(true);
		m_animaCache.Play(m_states[2].name);
		yield return new WaitForSeconds(m_states[2].length);
		m_objWaterOutEffect.SetActive(false);
		// Fires only if a listener was assigned. The listener gets this column to identify which
		// one finished.
		if (m_callBack != null) {
			m_callBack(this);
		}
	}

}
