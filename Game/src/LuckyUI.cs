/*
 * Tracks a row of collectible lucky slots and fires a lucky event after five are lit. ShowLucky
 * flies a pooled effect from the pickup point to the slot and then lights it, while
 * ServerShowLucky lights the slot directly. Both remove the slot index from m_nLuckys, so each
 * slot counts once. m_bEffect lets only one slot animation run at a time, and waiting coroutines
 * poll it each frame. ShowLuckyAnimation counts lit slots; on the fifth it starts Hide for the
 * event effect and LuckyCD, which after 15 seconds darkens every slot and makes them collectible
 * again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 幸運UI
/// </summary>
public class LuckyUI : MonoBehaviour {

	//我現在的次數
	private int					nTimes;
	//是否已經再LUCKY EVENT
	private bool					m_bCanIntoLuckyEvent = true;
	
	/// <summary>
	/// Held while a slot pulse or the event effect plays; cleared by ShowLuckyAnimation or Hide.
	/// </summary>
	private bool					m_bEffect = false;
	/// <summary>
	/// Indices of slots not yet lit, filled with 0 up to the slot count minus one in Start and
	/// again by LuckyCD.
	/// </summary>
	private List<int>				m_nLuckys = new List<int>();
	
	private Transform			m_traCache;
	private GameObject			m_objLuckyEffect;
	private AudioManage			m_am;
	
	private Queue<GameObject>	m_queueLuckyEffects = new Queue<GameObject>();
	public UISprite[]			m_txLuckys;
	public Transform[]			m_traLuckys;
	public GameObject			m_preLuckyEffect;

	public string[]			m_strSpriteName;
	public string[]			m_strDrakSpriteName;

	private Vector3				m_v3OriginalSize = Vector3.zero;//放大縮小
	private Vector3				m_v3TargetSize = Vector3.zero;//放大縮小

	// Use this for initialization
	void Start () {
		m_traCache = transform;
		m_am = MainManage.GetAudioManage();
		m_v3OriginalSize = m_traLuckys[0].localScale;
		// Pulse size is 1.4 times the first slot's starting scale and is used for every slot.
		m_v3TargetSize = m_v3OriginalSize * 1.4f;
		for (int i = 0; i < m_txLuckys.Length; i++) {
			m_nLuckys.Add(i);
		}
	}

	/// <summary>
	/// 因為是server 先閃爍
	/// </summary>
	public void ServerShowLucky (int nLuckyNum) {
		if (m_nLuckys.Count <= 0) return;
		if (!m_nLuckys.Contains(nLuckyNum)) return;
		
		m_nLuckys.Remove(nLuckyNum);

		StartCoroutine(ShareShowLucky(nLuckyNum));
	}

	/// <summary>
	/// 因為是server 先閃爍
	/// </summary>
	private IEnumerator ShareShowLucky (int nLuckyNum) {
		while (m_bEffect) {
			yield return null;
		}

		m_bEffect = true;
		//把剩餘的道具換掉
		m_txLuckys[nLuckyNum].spriteName = m_strSpriteName[nLuckyNum];
		StartCoroutine(ShowLuckyAnimation(nLuckyNum));
	}


	/// <summary>
	/// 是自己能拿的才直接閃爍
	/// </summary>
	public void ShowLucky (int nLuckyNum, Vector3 position) {
		// The sound plays before the checks, so it also plays for an already lit slot.
		MainManage.GetAudioManage().PlayGetItemSound();

		if (m_nLuckys.Count <= 0) return;
		if (!m_nLuckys.Contains(nLuckyNum)) return;
		
		m_nLuckys.Remove(nLuckyNum);

		StartCoroutine(LuckyEffect(nLuckyNum, position));
	}

	/// <summary>
	/// 強化道具道具的效果
	/// </summary>
	private IEnumerator LuckyEffect(int nLuckyNum, Vector3 position)
	{
		//吃到道具後炸開，炸開的等於是一個物件，然後往道具的地方飛過去
		GameObject objLuckyEffect = LuckyEffectDequeue(nLuckyNum);
		// The target is the slot's local position with z lowered by one.
		Vector3 v3Target = m_traLuckys[nLuckyNum].localPosition;
		v3Target.z --;
		objLuckyEffect.transform.position = position;
		TweenPosition.Begin(objLuckyEffect, 1f, v3Target);
		yield return new WaitForSeconds(1f);

		//物體回收
		LuckyEffectEnqueue(objLuckyEffect.gameObject);


		// The flight runs in parallel, but lighting and pulsing wait here so that they happen one
		// slot at a time.
		while (m_bEffect) {
			yield return null;
		}

		m_bEffect = true;
		//吃到道具的ID後 換成亮的道具
		m_txLuckys[nLuckyNum].spriteName = m_strSpriteName[nLuckyNum];
		if(SingletonSystem<GameData>.Instance.BattleFriend != null) {
			BaseServerWork<BattleServerWork>.Instance.BattleItemEvent(nLuckyNum + (int)Define.ITEM_LUCKY.ITEM_LUCKY_BALL_1, (result) =>{});
		}

		StartCoroutine(ShowLuckyAnimation(nLuckyNum));
	}


	/// <summary>
	/// 產生幸運道具產生的效果
	/// </summary>
	private GameObject LuckyEffectDequeue(int nLuckyNum)
	{
		// Reuses a hidden effect from the queue when one is available, otherwise instantiates one
		// under this object; either way, its sprite is set to the slot's lit image.
		m_objLuckyEffect = null;
		if (m_queueLuckyEffects.Count > 0) {
			m_objLuckyEffect = m_queueLuckyEffects.Dequeue();
			m_objLuckyEffect.SetActive(true);
		}else {
			m_objLuckyEffect = Instantiate(m_preLuckyEffect) as GameObject;
			m_objLuckyEffect.transform.parent = m_traCache;
		}
		UISprite sp = m_objLuckyEffect.GetComponentInChildren<UISprite>();
		sp.spriteName = m_strSpriteName[nLuckyNum];
		return m_objLuckyEffect;
	}

	/// <summary>
	/// 回收幸運道具產生的效果
	/// </summary>
	private void LuckyEffectEnqueue(GameObject luckyEffect)
	{
		luckyEffect.SetActive(false);
		m_queueLuckyEffects.Enqueue(luckyEffect);
	}

	/// <summary>
	/// 幸運道具閃爍效果
	/// </summary>
	private IEnumerator ShowLuckyAnimation (int nLuckyNum) {
		m_am.PlayLuckySound(nLuckyNum);

		TweenScale.Begin(m_traLuckys[nLuckyNum].gameObject, 0.2f, m_v3TargetSize);
		yield return new WaitForSeconds(0.2f);
		TweenScale.Begin(m_traLuckys[nLuckyNum].gameObject, 0.2f, m_v3OriginalSize);
		yield return new WaitForSeconds(0.2f);
		
		// Counted after the pulse. The fifth lit slot makes nTimes 5, and if the event is allowed,
		// it records LuckyCount, blocks further events and keeps m_bEffect held until Hide
		// finishes.
		nTimes ++;
		//當吃到五次時播放動畫
		if (nTimes >= 5 && m_bCanIntoLuckyEvent) {
			//--計算資料
			MainManage.GetGamePlayUI().AddCalculateData("LuckyCount", 1);
			m_bCanIntoLuckyEvent = false;
			StartCoroutine(LuckyCD());
			StartCoroutine(Hide());
		}else {
			m_bEffect = false;
		}
	}

	/// <summary>
	/// Lucky Event
	/// </summary>
	private IEnumerator Hide ()
	{
		yield return new WaitForSeconds(0.25f);
		
		m_am.PlayLuckySound(5);
		//--系統的訊息
		MainManage.GetGamePlayUI().m_sm.LuckyEvent();

		for (int i = 0; i < m_traLuckys.Length; i++) {
			TweenScale.Begin(m_traLuckys[i].gameObject, 0.2f, m_v3TargetSize);
		}
		yield return new WaitForSeconds(0.2f);
		for (int i = 0; i < m_traLuckys.Length; i++) {
			TweenScale.Begin(m_traLuckys[i].gameObject, 0.2f, m_v3OriginalSize);
		}
		yield return new WaitForSeconds(0.7f);
		// Released about 1.15 seconds after Hide starts, after the sound, the system message and a
		// group pulse of all slots.
		m_bEffect = false;
	}

	private IEnumerator LuckyCD () {
		// Resets after 15 seconds, independent of the event animation; each slot gets the dark
		// sprite at its own index.
		yield return new WaitForSeconds(15);
		m_bCanIntoLuckyEvent = true;
		nTimes = 0;
		for (int i = 0; i < m_txLuckys.Length; i++) {
			m_nLuckys.Add(i);
			m_txLuckys[i].spriteName = m_strDrakSpriteName[i];
		}
	}

	void Update()
	{
		// The L key clears the remaining slots and runs slot 0's pulse, which counts toward nTimes
		// without taking m_bEffect.
		if (Input.GetKeyDown(KeyCode.L))
		{
			m_nLuckys.Clear();
			StartCoroutine(ShowLuckyAnimation(0));
		}
	}
}
