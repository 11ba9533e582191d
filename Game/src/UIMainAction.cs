/*
 * Builds and drives the activity panel. Initliaze wires the back button, loads the activity time
 * and reward tables once into dictionaries keyed by content type, and creates the item pool.
 * OpenMainActionBounce plays the open animation and rebuilds the list, placing one pooled item per
 * activity that is switched on and not past its end. The details methods pass one activity's time
 * and reward list to uiDetailsAction. IsActExsit and IsActOverDue use the player's records and the
 * server time to decide whether rewards can be claimed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UIMainAction : UIBasic
{
	public Animation mainActionAnimation;
	public NguiButton backButton;
	public UIDetailsAction uiDetailsAction;
	public Material everydayMat = null;
	public Material upgradeMat = null;
	public Material topupMat = null;

	private GameObjectRecyclePool pool;
	public GameObject preActionItem;
	public UIGrid actionItemListGird;
	
	/// <summary>
	/// Keyed by n_CONTENT_TYPE, which matches the Action_Type values.
	/// </summary>
	private Dictionary<int,ACTIVITY_TIME> dicActionTime = new Dictionary<int, ACTIVITY_TIME>();

	/// <summary>
	/// Keyed 1 to 3 by content type, with each list in table order.
	/// </summary>
	private Dictionary<int,List<ACTIVITY_SETTING>> dicActionData = new Dictionary<int, List<ACTIVITY_SETTING>> ();

	private List<GameObject> actionlistItem = new List<GameObject>();

	public enum Action_Type{
		everyday=1,upgrade=2,topup=3
	}
	//============================================================

	private void UpdateActionUI(){
		// Items from the previous build go back to the pool before new ones are taken, so repeated
		// opens reuse objects.
		foreach (GameObject g in actionlistItem) {
			pool.Recycle(g);
		}
		actionlistItem.Clear ();
		Transform parent = actionItemListGird.transform;
		int size = 0;
		if (dicActionTime != null) {
			for(int i = 0;i<dicActionTime.Count;i++){
				// Keys are read as 1..Count, so the content types must be numbered consecutively
				// from 1, or the lookup throws KeyNotFoundException.
				ACTIVITY_TIME time = dicActionTime[i+1];
				//sswitch(0 关闭1 开启) 
				bool isExs = time.n_SWITCH==0?false:true;
				if(isExs){
					isExs = ! IsActOverDue(time.n_CONTENT_TYPE);
				}
				if(!isExs)continue;
				GameObject resultGameObject=pool.Get(parent);
				actionlistItem.Add(resultGameObject);
				Transform transResult = resultGameObject.transform;
				transResult.parent = parent;
				// Rows are stacked downward by cellHeight, and only shown rows advance size, which
				// leaves no gaps for skipped activities.
				transResult.localPosition = new Vector3(0, -actionItemListGird.cellHeight * size, 0);
				transResult.localScale = Vector3.one*0.7f;
				size++;
				ItemAction item = resultGameObject.GetComponent<ItemAction>();
				item.InitActionItem((Action_Type)time.n_CONTENT_TYPE);
			}
		}
	}
	
	public void UpdateUIData()
	{
		if(actionlistItem!=null && actionlistItem.Count>0)
		{
			foreach (GameObject g in actionlistItem) {
				ItemAction item = g.GetComponent<ItemAction>();
				// Refreshes existing items in place without changing their type or position.
				item.InitActionItem();
			}
		}
	}
	public void SetLightBk(int type,GameObject obj)
	{
		// The object is shown only while a reward can be claimed. If it starts inactive, the pulse
		// loop below exits at once.
		obj.SetActive(IsActExsit(dicActionData[type]));
		StartCoroutine(IELoopDisEffect(obj));
	}
	private IEnumerator IELoopDisEffect(GameObject obj) {
		// Fades out over 0.5 seconds and back in over 0.5 seconds until the object is deactivated.
		while (obj.activeSelf) {
			TweenAlpha.Begin(obj, 0.5f, 0);
			yield return new WaitForSeconds(0.5f);
			TweenAlpha.Begin(obj, 0.5f, 1);
			yield return new WaitForSeconds(0.5f);
		}
	}
	private void CloseMainActionBounce()
	{
		UIManage.m_UIManageInstance.m_UIMainGame.UpdateActionEffect();
		PlayCloseBounceAni (mainActionAnimation, gameObject);
		
	}
	public void OpenMainActionBounce()
	{
		PlayOpenBounceAni (mainActionAnimation, mainActionAnimation.gameObject);
		UpdateActionUI ();
	}
	public void OpenEverydayGiftDetailsBounce()
	{
		
		uiDetailsAction.InitializeUIDetailsAction(dicActionTime[1]);
		uiDetailsAction.OpenDetailsAction (delegate() {
			uiDetailsAction.UpdateActionRewardList(dicActionData[1],null);
		});
	}
	public void OpenplayersUpgradeGiftDetailsBounce()
	{
		uiDetailsAction.InitializeUIDetailsAction(dicActionTime[2]);
		uiDetailsAction.OpenDetailsAction (delegate() {
			uiDetailsAction.UpdateActionRewardList(dicActionData[2],null);
		});
	}
	public void OpentopupFullBagsDetailsBounce()
	{
		uiDetailsAction.InitializeUIDetailsAction(dicActionTime[3]);
		uiDetailsAction.OpenDetailsAction (delegate() {
			uiDetailsAction.UpdateActionRewardList(dicActionData[3],null);
		});
	}
	//============================================================
	
	public bool IsActExsit(List<ACTIVITY_SETTING> listsetting){
		
		// Returns false for a missing or empty list and when no activity record has been loaded.
		if(listsetting==null||listsetting.Count<=0||SingletonSystem<GameData>.Instance.StaticAct==null) return false;
		int type = listsetting[0].n_CONTENT_TYPE;
		if(IsActOverDue(type)) return false;
		// TotalRecord is zero-based, so content type 1 reads index 0.
		float count= SingletonSystem<GameData>.Instance.StaticAct.TotalRecord[type-1].Value;//获取成就数
		count = Mathf.Min(count,listsetting.Count);
		// Only the first min(record, list size) settings are checked. For example, a record of 3
		// with 5 settings checks indices 0 to 2 and returns true at the first unclaimed one whose
		// n_COUNT is at most 3.
		for (int i = 0; i < count; i++) {
			//判断是否领取活动物品
			bool isGeted = SingletonSystem<GameData>.Instance.StaticAct.GetReceivedRecord((StaticActivityData.MainType)type,listsetting[i].n_ID);
			if(!isGeted){
				if(SingletonSystem<GameData>.Instance.StaticAct.TotalRecord[type-1].Value>=listsetting[i].n_COUNT){
					return true;
				}
			}
		}

		return false;
	}
	//============================================================	
	
	public void Initliaze()
	{
		InitNguiBtn (backButton, "CloseMainActionBounce");
		InitExcleData ();
		// The pool is created here, so Initliaze must run before OpenMainActionBounce, which calls
		// UpdateActionUI and uses it.
		pool = new GameObjectRecyclePool ();
		pool.prefab = preActionItem;
		uiDetailsAction.Initliaze ();
	}
	//============================================================	
	private void InitExcleData(){

		// Tables are loaded only while the dictionaries are empty. A duplicate content type in the
		// time table makes Add throw.
		if(dicActionTime==null || dicActionTime.Count <= 0)
		{
			List<ACTIVITY_TIME> lists = ConstDataHelp.GetDatas<ACTIVITY_TIME>(47);
			foreach(ACTIVITY_TIME time in lists){
				dicActionTime.Add(time.n_CONTENT_TYPE,time);
			}
		}

		if(dicActionData !=null && dicActionData.Count>0) return ;
		List<ACTIVITY_SETTING> arg = ConstDataHelp.GetDatas<ACTIVITY_SETTING> (48);
		// Settings with content types other than 1 to 3 are dropped. If the table is empty, the
		// dictionary stays empty and loading is tried again on the next call.
		if (arg != null && arg.Count > 0) {
						List<ACTIVITY_SETTING> lista = new List<ACTIVITY_SETTING> ();
						List<ACTIVITY_SETTING> listb = new List<ACTIVITY_SETTING> ();
						List<ACTIVITY_SETTING> listc = new List<ACTIVITY_SETTING> ();
						foreach (ACTIVITY_SETTING d in arg) {
							switch (d.n_CONTENT_TYPE) {
							case 1:
								lista.Add (d);
								break;
							case 2:
								listc.Add (d);
								break;
							case 3:
								listb.Add (d);
								break;
							}
						}
						dicActionData.Add (1, lista);
						dicActionData.Add (2, listc);
						dicActionData.Add (3, listb);
		}
	}
	
	//判断某项活动是否存在
	public bool IsAnyActionExist(){
		if(SingletonSystem<GameData>.Instance.StaticAct==null){
			return false;
		}
		if(IsActExsit(dicActionData[1])){
			return true;
		}
		if(IsActExsit(dicActionData[2])){
			return true;
		}
		if(IsActExsit(dicActionData[3])){
			return true;
		}
		return false;
	}
	private bool IsActOverDue(int type){
		//活动进行中_过期失效
		string strJsonDate=dicActionTime[type].s_END_DATE;
		string endtime = dicActionTime[type].s_END_TIME;
		// Builds "date time" from the two fields. An end time of "0" becomes midnight, and a
		// longer one such as "2330" becomes " 23:30:00". An end time of two characters or fewer
		// leaves the date alone.
		if(!string.IsNullOrEmpty(endtime) && !strJsonDate.Equals("0")) {
			if (endtime.Equals("0")) {
				endtime = "00 : 00 : 00";
				strJsonDate = strJsonDate + " " + endtime;
			}else{
				if(endtime.Length>2){
					String ptime = endtime.Substring(0,2);
					String ftime = endtime.Substring(2);
					strJsonDate = strJsonDate+" "+ptime+":"+ftime+":00";
				}
			}
		}
		// An empty end date or "0" means the activity never expires. Otherwise the date is parsed
		// with the current culture, and the activity counts as overdue only when server time is
		// strictly later.
		if(!string.IsNullOrEmpty(strJsonDate) && !strJsonDate.Equals("0")){
			DateTime end_time = Convert.ToDateTime(strJsonDate);
			if (Singleton<ServerTimeSystem>.Instance.ServerTime.CompareTo(end_time) > 0) {	
				return true;
			}
		}
		return false;
	}
}
