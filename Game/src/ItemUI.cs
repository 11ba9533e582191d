/*
 * Shows timed item icons with cooldown rings, a sliding partner banner and floating item names
 * above the player. GetItemUI takes a pooled CD object for each item number into a 12-slot table,
 * lays the active icons out in a row and restarts the countdown. When a countdown ends, the CD
 * calls OnCDFinish, which returns the object to the pool and closes the gap. Item numbers above
 * GUN_LEVEL_2, except the time-extend item, also queue a banner, and FirendItemEffect plays these
 * one at a time. ShowMEItemEffect builds a name label that grows, fades and destroys itself
 * through chained tween callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 道具UI
/// </summary>
public class ItemUI : MonoBehaviour, CDFinishCallBack {

	public Transform	m_traParent;
	public GameObject		m_objFriend;
	public UITexture	m_txItemName;

	public Material	m_matItemEffectTime;
	public Material[]			m_matItemUIs;
	public Material[]			m_matItemNames;

	//UI道具所需要的CD函數與物件
	private CD[]			m_cdItemUIs = new CD[12];
	private GameObject[]		m_objItemUIs = new GameObject[12];
	
	private Transform		m_traCache;
	/// <summary>
	/// Active icons in the order they appeared; UpdateItemEffect positions them by this order.
	/// </summary>
	private List<GameObject>		m_objItemEffects = new List<GameObject>();
	
	/// <summary>
	/// Banner slide-in and slide-back positions.
	/// </summary>
	private Vector3			v3Go = new Vector3(-530f, -350f, 0);
	private Vector3			v3Back = new Vector3(300f, -350f, 0);


	private bool				m_bIsPlaying = false;
	private List<int>		m_animationList = new List<int>();
	
	private Vector3			m_v3Size = new Vector3(890f, 255f, 0);

	private void Awake () {
		m_traCache = transform;
	}
	/// <summary>
	/// 增加道具時間
	/// </summary>
	public void AddItemTime () {
		int nItemStone = 0;
		Item item = SingletonSystem<GameData>.Instance.GetItem((int)Define.ITEM_STORE_TYPE.ITEM_STONE);
		if(item != null && item.Count > 0)
		{
			nItemStone = item.Count;
		}
		
		// Fires when an extend-time item is owned, or when the stone count is at least the
		// ITEM_STONE count constant.
		if (SingletonSystem<GameData>.Instance.GetItemCount((int)Define.ITEM_STORE_TYPE.ADD_ITEM_TIME) > 0 || nItemStone >= (int)Define.ITEM_STORE_COUNT.ITEM_STONE) {
			// Adds 3 seconds to the effect timers, shows the extend icon, and reports the use to
			// the server without checking the result.
			AddTime(3);
			GetItemUI((int)Define.ITEM_SET.ADD_ITEM_TIME, (int)Define.ITEM_SET.ADD_ITEM_TIME_CD);


			Singleton<ServerResultManager>.Instance.UseItem((int)Define.ITEM_STORE_TYPE.ADD_ITEM_TIME, (state, data) => {});

			if (SingletonSystem<GameData>.Instance.BattleFriend != null) {
				BaseServerWork<BattleServerWork>.Instance.BattleItemEvent((int)Define.ITEM.ITEM_ADD_ITEM, (result) =>{});
			}
		}
	}

	/// <summary>
	/// 增加道具時間
	/// </summary>
	public void AddTime (float fTime)
	{
		// Extends only while g_bAddItemTime is false; later calls change nothing until that flag
		// is cleared elsewhere.
		if (!GameSetting.g_bAddItemTime)
		{
			GameSetting.g_bAddItemTime = true;
			GameSetting.g_fDoubleBonusTime += fTime;
			GameSetting.g_fDoubleFireTime += fTime;
			GameSetting.g_fMagnetTime += fTime;
			GameSetting.g_fMaxLvTime += fTime;
		
			GameSetting.g_fLowFastTime += fTime;
			GameSetting.g_fMiddleFastTime += fTime;
			GameSetting.g_fHighFastTime += fTime;
		}
	}

	/// <summary>
	/// 道具顯示
	/// </summary>
	public void GetItemUI (int nItemNum, float fTime)
	{
		// The icon is created only on the first call for an item; later calls reuse it and just
		// restart its countdown below.
		if (m_objItemUIs[nItemNum] == null) {
			m_objItemUIs[nItemNum] = MainManage.GetGamePlayUI().m_ndm.ItemCDDequeue(Vector3.zero, Vector3.one);
			m_cdItemUIs[nItemNum] = m_objItemUIs[nItemNum].GetComponent<CD>();
			Transform tra = m_objItemUIs[nItemNum].transform;
			tra.parent = m_traParent;
			tra.localPosition = Vector3.zero;
			tra.localScale = Vector3.one * 2.5f * 100;
			m_objItemEffects.Add(m_objItemUIs[nItemNum]);
			
			UISprite sp = m_objItemUIs[nItemNum].GetComponentInChildren<UISprite>();
			//把道具人物代操用
			if (nItemNum > (int)Define.ITEM_GUN_LEVEL.GUN_LEVEL_2 && nItemNum != (int)Define.ITEM_SET.ADD_ITEM_TIME) {
				sp.enabled = true;
				m_animationList.Add(nItemNum - (int)Define.ITEM_GUN_LEVEL.GUN_LEVEL_1);
				if (!m_bIsPlaying) {
					StartCoroutine(FirendItemEffect());
				}
			}else {
				sp.enabled = false;
			}

			//移動位置
			UpdateItemEffect();	
		}
		m_cdItemUIs[nItemNum].SetCD(this, nItemNum, fTime, 1, false);

		// The same shift picks the icon material for those items; lower numbers index m_matItemUIs
		// directly.
		int nItemID = nItemNum > (int)Define.ITEM_GUN_LEVEL.GUN_LEVEL_2 ? (nItemNum - (int)Define.ITEM_GUN_LEVEL.GUN_LEVEL_1) : nItemNum;
		if(nItemNum == (int)Define.ITEM_SET.ADD_ITEM_TIME){
			m_cdItemUIs[nItemNum].SetBottomTexture(m_matItemEffectTime);
		}else {
			m_cdItemUIs[nItemNum].SetBottomTexture(m_matItemUIs[nItemID]);
		}
	}

	/// <summary>
	/// 取得使用道具效果
	/// </summary>
	private IEnumerator FirendItemEffect () {
		// Each pass shows the oldest queued name: slide in, hold 1 second, slide back over 0.5
		// seconds, then start a new pass. An empty queue hides the banner and clears m_bIsPlaying.
		if (m_animationList.Count > 0) {
			m_objFriend.SetActive(true);
			m_bIsPlaying = true;
			m_txItemName.material = m_matItemNames[(int)m_animationList[0]];
			m_animationList.RemoveAt(0);
			TweenPosition.Begin(m_objFriend, 0.5f, v3Go);
			yield return new WaitForSeconds(1);
			TweenPosition.Begin(m_objFriend, 0.5f, v3Back);
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(FirendItemEffect());
		}else {
			m_objFriend.SetActive(false);
			m_bIsPlaying = false;
		}
		yield return null;
	}

	/// <summary>
	/// CD減秒數
	/// </summary>
	public void ItemUICDReduce (int nItemNum, float fValue) {
		// This and the two methods below act on the CD that GetItemUI stored for that item number.
		m_cdItemUIs[nItemNum].CDReduce(fValue);
	}

	/// <summary>
	/// CD加速
	/// </summary>
	public void ItemUICDSpeed (int nItemNum, float fSpeed) {
		m_cdItemUIs[nItemNum].SetCDSpeed(fSpeed);
	}

	/// <summary>
	/// CD關閉
	/// </summary>
	public void ItemUIClose (int nItemNum) {
		m_cdItemUIs[nItemNum].CloseRightNow();
	}
	
	/// <summary>
	/// UI道具CD結束回呼
	/// </summary>
	/// <param name="nWhichOne"></param>
	public void OnCDFinish(int nWhichOne)
	{
		// The pool return and list removal come before the slot is cleared, because both use the
		// stored object.
		MainManage.GetGamePlayUI().m_ndm.ItemCDEnqueue(m_objItemUIs[nWhichOne]);
		m_objItemEffects.Remove(m_objItemUIs[nWhichOne]);
		UpdateItemEffect();
		m_objItemUIs[nWhichOne] = null;
	}

	/// <summary>
	/// 調整道具位置
	/// </summary>
	private void UpdateItemEffect () {
		// Only the first six icons are moved, and an earlier icon sits 300 units further left;
		// e.g. three icons go to -900, -600 and -300.
		int nCount = m_objItemEffects.Count > 6 ? 6 : m_objItemEffects.Count;
		Vector3 v3Target = Vector3.zero;

		for (int i = 0; i < nCount; i ++) {
			v3Target.x = (nCount - i) * -3 * 100;
			TweenPosition.Begin((GameObject)m_objItemEffects[i], 0.3f, v3Target);
		}
	}



	/// <summary>
	/// 自己使用道具
	/// </summary>
	public void ShowMEItemEffect (int nItemNum) {
		// The label sits one unit above the player at z -4. It grows from half to full size in 0.3
		// seconds and fades in from 0.5 alpha over 0.8 seconds.
		GameObject obj = new GameObject("MeItemEffect");
		obj.transform.parent = m_traCache;
		Vector3 v3Postion = MainManage.GetPlayer().position;
		v3Postion.y ++;
		v3Postion.z = -4;
		obj.transform.position = v3Postion;
		obj.transform.localScale = m_v3Size;
		UITexture tx = obj.AddComponent<UITexture>();
		tx.material = m_matItemNames[nItemNum];
		TweenScale ts = TweenScale.Begin(obj, 0.3f, m_v3Size);
		ts.from = m_v3Size * 0.5f;
		TweenAlpha ta = TweenAlpha.Begin(obj, 0.8f, 1);
		ta.from = 0.5f;
		ta.method = UITweener.Method.EaseOut;
		ta.onFinished = HiedMeItemEffect;
	}

	/// <summary>
	/// 道具名子消失
	/// </summary>
	/// <param name="tween"></param>
	private void HiedMeItemEffect (UITweener tween) {
		GameObject objItemEffect = tween.gameObject;

		// Second stage: grows to 1.5 times size and fades out over 1 second, then
		// DestroyMeItemEffect removes the object.
		TweenScale ts = TweenScale.Begin(objItemEffect, 1, m_v3Size * 1.5f);
		ts.method = UITweener.Method.EaseOut;
		ts.from = m_v3Size;

		TweenAlpha ta = TweenAlpha.Begin(objItemEffect, 1, 0);
		ta.from = 1;
		ta.onFinished = DestroyMeItemEffect;
	}

	/// <summary>
	/// 道具名字destroy
	/// </summary>
	/// <param name="tween"></param>
	private void DestroyMeItemEffect (UITweener tween) {
		Destroy(tween.gameObject);
	}
}
