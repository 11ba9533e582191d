/*
 * Shows one activity's details and its reward list. InitializeUIDetailsAction picks a background
 * by content type and fills the date and explanation rows. UpdateActionRewardList lays out pooled
 * reward rows, with unclaimed rows first and claimed rows after them. ReceiveActionRewardCallBack
 * plays the claim animation, which slides the claimed row away and closes the gap it leaves.
 * Closing returns every row to the pool once the close animation ends. Initliaze must run before
 * any of this, because it creates the pool and the row list.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class UIDetailsAction : UIBasic
{
	public Animation			detailsActionAnimation;
	public NguiButton			backButton;
	
	public UIDraggablePanel		actionItemsListPanel;		//活动奖励展示面板
	public UIGrid				actionListGird;				//ActionItem列表
	public GameObject			preActionItem;				//预置的奖励单个单元
	
	public UILabel				actionDataLab;				//活动时间
	public UILabel				actionFirstLineInstruction;	//活动说明第一行
	public UILabel				actionSecondLineInstruction;//活动说明第二行
	public UITexture			actionDetailsBk;			//背景图
	public Material				everydayActionMat;
	public Material				upgradeActionMat;
	public Material				topupActionMat;

	private GameObjectRecyclePool	pool;
	private List<GameObject>	actionlistItem;				//ActionItem的物体集合
	
	private float				listLastItemY;				//ActionItem列表的最后一个物体的高度

	public GameObject			objFinishReceive;			//灰色的已经领取物体
	public UIPanel				finishReceivePanel;			//灰色的已经领取物体Panel
	
	public GameObject			objFirstInstruction;
	public GameObject			objSecondInstruction;
	public GameObject			objActdateTime;
	
	public Transform			mtraBlackBG;
	
	public void OpenDetailsAction(System.Action callback)
	{
		Open(detailsActionAnimation, callback);
	}
	
	
	/// <summary>
	/// The scroll panel is reset to the top and the main action view is refreshed. The rows go back
	/// to the pool only in the close callback, so they stay visible while the panel animates out.
	/// </summary>
	private void CloseDetailsAction()
	{
		actionItemsListPanel.relativePositionOnReset = Vector2.zero;
		actionItemsListPanel.ResetPosition();
		UIManage.m_UIManageInstance.m_UIMainGame.mainAction.UpdateUIData();
		
		Close(detailsActionAnimation, () => { ResetActionList();});
	}
	public void Initliaze()
	{
		// The handler is named by a string, so renaming CloseDetailsAction means updating this
		// string as well.
		InitNguiBtn(backButton, "CloseDetailsAction");
		
		pool = new GameObjectRecyclePool();
		actionlistItem = new List<GameObject>();
	}
	
	// 初始化活动说明 包括时间说明
	public void InitializeUIDetailsAction(ACTIVITY_TIME activityexceltime)
	{
		// Types 1, 2 and 3 choose the everyday, upgrade and top-up backgrounds. Any other value
		// keeps whatever material the texture already had.
		switch (activityexceltime.n_CONTENT_TYPE)
		{
		case 1:
			actionDetailsBk.material = everydayActionMat;
			break;
		case 2:
			actionDetailsBk.material = upgradeActionMat;
			break;
		case 3:
			actionDetailsBk.material = topupActionMat;
			break;
		default:
			break;
		}
		
		InitializeActionTime(activityexceltime);
		InitializeActionExplain(activityexceltime);
	}
	
	// 初始化活动时间
	private void InitializeActionTime(ACTIVITY_TIME activityexceltime)
	{
		// 判断是否有开始时间和结束时间
		string startTimeExcelTime = GetExcleTime(activityexceltime.s_START_DATE, activityexceltime.s_START_TIME);
		string endTimeExcelTime = GetExcleTime(activityexceltime.s_END_DATE, activityexceltime.s_END_TIME);
			
		// The date row is hidden only when both ends are empty. If just one end is empty, the row
		// still shows, with that side of "到" left blank.
		if ( string.IsNullOrEmpty(startTimeExcelTime) && string.IsNullOrEmpty(endTimeExcelTime) )
		{
			actionDataLab.text = string.Empty;
			objActdateTime.SetActive(false);
		}
		else
		{
			objActdateTime.SetActive(true);
			actionDataLab.text = startTimeExcelTime + "到" + endTimeExcelTime;
		}
	}
	
	/// <summary>
	/// A date of "0" returns an empty string whatever the time is. A date that splits into three
	/// dash-separated parts becomes those parts followed by 年, 月 and 日. A time of "0" appends
	/// "00:00", and otherwise the time is read as HHMM.
	/// </summary>
	private string GetExcleTime(string s_DATE, string s_TIME)
	{
		string strtime = string.Empty;
		if (!s_DATE.Equals("0"))
		{
			string startdata = s_DATE.ToString();
			string[] datetime = startdata.Split('-');
			if (datetime != null && datetime.Length == 3)
			{
				strtime = datetime[0] + "年" + datetime[1] + "月" + datetime[2] + "日";
			}
			
			string tmptime = s_TIME.ToString();
			if (!string.IsNullOrEmpty(tmptime))
			{
				if (tmptime.Equals("0"))
				{
					strtime += "00:00";
					return strtime;
				}
				// The first two characters are taken as the hour and the rest as the minute, so
				// "0930" becomes "09:30".
				string strHour = tmptime.Substring(0,2);
				string strMinute = tmptime.Substring(2);
				strtime = strtime + strHour +":"+strMinute;
			}
		}
		return strtime;
	}
	// 初始化活动说明
	private void InitializeActionExplain(ACTIVITY_TIME activityexceltime)
	{
		// Both rows are hidden first, so rows from a previously shown activity do not linger.
		objFirstInstruction.SetActive(false);
		objSecondInstruction.SetActive(false);
		if (activityexceltime.n_EXPLAIN != 0)
		{
			// The two leading spaces indent the text, and "[t]" marks the line break. Because of
			// that prefix, a found marker always has an index of at least 2.
			string strexplain = "  " + ConstDataHelp.Get101UIText(activityexceltime.n_EXPLAIN);
			int splidex = strexplain.IndexOf("[t]");

			if (splidex > 0)
			{
				// For example, "  abc[t]def" gives an index of 5, a first line of "  abc" and a
				// second line of "def", shown with its own two-space indent. Lines longer than 15
				// characters sit lower: the first row goes to y 147 instead of 160, and the second
				// to y 82 instead of 97.
				string firstline = strexplain.Substring(0, splidex);
				string secondline = strexplain.Substring(splidex+3);
				// 第一行文字过少，则下移
				if ( splidex > 15)
					actionFirstLineInstruction.transform.localPosition = new Vector3(-280, 147, -5);
				else
					actionFirstLineInstruction.transform.localPosition = new Vector3(-280, 160, -5);
				// 第二行文字过少，则上移
				if ( (strexplain.Length - splidex - 3) > 15)
					actionSecondLineInstruction.transform.localPosition = new Vector3(-280, 82, -5);
				else
					actionSecondLineInstruction.transform.localPosition = new Vector3(-280, 97, -5);
				
				actionFirstLineInstruction.text = firstline;
				actionSecondLineInstruction.text = "  " + secondline;
				objFirstInstruction.SetActive(true);
				objSecondInstruction.SetActive(true);
			}
			else
			{
				actionFirstLineInstruction.text = strexplain;
				actionSecondLineInstruction.text = string.Empty;;
				objFirstInstruction.SetActive(true);
			}
		}
		else
		{
			// An n_EXPLAIN of 0 means there is no explanation, so both rows stay hidden.
			actionFirstLineInstruction.text = string.Empty;
			actionSecondLineInstruction.text = string.Empty;
		}
	}
	
	// 初始化各个活动奖励
	public void UpdateActionRewardList(List<ACTIVITY_SETTING> activityExcelListData, Action callback)
	{
		int countTask = activityExcelListData != null ? activityExcelListData.Count : 0;
		// A null or empty list returns at once, and the callback is not invoked.
		if (Equals(activityExcelListData, null) || countTask <= 0)
			return;
		
		pool.prefab = preActionItem;
		
		Transform grid = this.actionListGird.transform;
		int curIdx = 0;
		// The first entry's content type is used to check the claim status of every entry.
		int type = activityExcelListData[0].n_CONTENT_TYPE;
		
		// 若此列表中有已经领取的，则放此列表中
		List<ACTIVITY_SETTING> actionExcelListData_Y = new List<ACTIVITY_SETTING>();
		// There are two passes. Entries whose switch is 0 are skipped. Unclaimed entries are
		// placed in source order, and claimed entries are saved and placed after them. curIdx runs
		// across both passes. For example, with a cell height of 100, two unclaimed rows sit at y
		// 0 and -100 and one claimed row at -200. InitActionItem receives the 1-based position.
		for (int i = 0; i < countTask; i++)
		{
			if(activityExcelListData[i].n_SWITCH == 0)//开关为0
			{
				continue;
			}
			if ( IsItemReceived(type, activityExcelListData[i].n_ID))
				actionExcelListData_Y.Add(activityExcelListData[i]);
			else
			{
				GameObject goAction = pool.Get(grid);
				actionlistItem.Add(goAction);
				Transform itemTrans = goAction.transform;
				itemTrans.parent = grid;
				itemTrans.localScale = Vector3.one*0.7f;
				// Rows are positioned by hand from cellHeight rather than by the grid.
				itemTrans.localPosition = new Vector3(0, -actionListGird.cellHeight*curIdx, 0);
				curIdx++;
				ItemAcitonReward itemAction = goAction.GetComponent<ItemAcitonReward>();
				itemAction.InitActionItem(activityExcelListData[i], curIdx, false);
			}
		}

		for (int i = 0; i < actionExcelListData_Y.Count; i++)
		{
			GameObject goAction = pool.Get(grid);
			actionlistItem.Add(goAction);
			Transform itemTrans = goAction.transform;
			itemTrans.parent = grid;
			itemTrans.localScale = Vector3.one*0.7f;
			itemTrans.localPosition = new Vector3(0, -actionListGird.cellHeight*curIdx, 0);
			curIdx++;
			ItemAcitonReward itemAction = goAction.GetComponent<ItemAcitonReward>();
			itemAction.InitActionItem(actionExcelListData_Y[i], curIdx, true);
		}

		// This is the y of the slot just below the last row. The claim animation parks the claimed
		// row here.
		listLastItemY = -actionListGird.cellHeight*curIdx;
		
		if (callback != null)
			callback();
	}
	
	// 重置活动下奖品列表
	private void ResetActionList()
	{
		foreach(GameObject g in actionlistItem)
		{
			pool.Recycle(g);
		}
		actionlistItem.Clear();
	}

	// 返回领取后回调函数
	public void ReceiveActionRewardCallBack(Transform trans, Action callback)
	{
		StartCoroutine(IESuccessReceiveReward(trans, callback));
	}

	/// <summary>
	/// The sequence runs as follows. The black background is raised to z -10 at alpha 0.2. The grey
	/// "received" panel is placed over the row and fades out over one second. The row then slides
	/// 450 units left for 0.5 seconds. Finally, rows below it move up one cell, the callback runs,
	/// and the background is restored.
	/// </summary>
	IEnumerator IESuccessReceiveReward(Transform trans, Action callback)
	{
		//成功领取音效
		MainManage.GetAudioManage().PlayReceiveActivityAwardsSound();
		//点击灰底在正确的位置
		Vector3 bglocPos = mtraBlackBG.localPosition;
		bglocPos.z = -10;
		mtraBlackBG.localPosition = bglocPos;
		UITexture blackBg = mtraBlackBG.gameObject.GetComponent<UITexture>();
		blackBg.alpha = 0.2f;
		
		Vector3 worldpos = trans.localPosition;
		worldpos.z = -4;
		
		//初始灰色透明图片物体透明度为1
		finishReceivePanel.transform.localPosition = worldpos;
		StartCoroutine(IEFadeOutPanel(finishReceivePanel, 1f, null));

		yield return new WaitForSeconds(1.0f);
		
		Vector3 targetpos = trans.localPosition + new Vector3(-450f, 0, 0);
		TweenPosition.Begin(trans.gameObject, 0.5f, targetpos);
				
		yield return new WaitForSeconds(0.5f);
		
		//ActionItemList物体复位位置 下面的物体上移
		trans.localPosition = new Vector3(0, listLastItemY, 0);
		foreach (GameObject actionItem in actionlistItem)
		{
			// Only x changed in the slide, so targetpos.y is still the claimed row's y. Every row
			// lower than it moves up by one cellHeight.
			if (actionItem.transform.localPosition.y < targetpos.y)
			{
				TweenPosition.Begin(actionItem, 0.5f, actionItem.transform.localPosition + new Vector3(0, actionListGird.cellHeight, 0));
			}
		}

		if (callback != null)
			callback();
	
		//点击灰底复位位置
		bglocPos.z = 0;
		mtraBlackBG.localPosition = bglocPos;
		blackBg.alpha = 1f;
	}
	
	//面板逐渐淡出
	IEnumerator IEFadeOutPanel(UIPanel panel, float durtion, System.Action callback)
	{
		panel.alpha = 1f;
		
		// Alpha drops by 0.1 / duration every 0.1 seconds. A duration of 1 takes about ten steps.
		float framadd = 1.0f / durtion * 0.1f;
		
		while (panel.alpha > 0)
		{
			panel.alpha -= framadd;
			
			yield return new WaitForSeconds(0.1f);
		}
		panel.alpha = 0;
		
		if (callback != null)
			callback();
	}
	
	// 活动类型是否领取
	private bool IsItemReceived(int type, int constDataID)
	{
		// Content types 1, 2 and 3 map to the everyday, upgrade and top-up records. Any other
		// type, or a missing StaticAct, returns false, and the entry is then listed as unclaimed.
		bool isReceive = false;
		if (SingletonSystem<GameData>.Instance.StaticAct != null)
		{
			switch ((int)type)
			{
			case 1:		// 每日活动
				if (SingletonSystem<GameData>.Instance.StaticAct.GetReceivedRecord(StaticActivityData.MainType.Everyday, constDataID) == true)
				{
					isReceive = true;
				}
				break;
			case 2:		// 升级活动
				if (SingletonSystem<GameData>.Instance.StaticAct.GetReceivedRecord(StaticActivityData.MainType.Upgrade, constDataID) == true)
				{
					isReceive = true;
				}
				break;
			case 3:		// 充值活动
				if (SingletonSystem<GameData>.Instance.StaticAct.GetReceivedRecord(StaticActivityData.MainType.Topup, constDataID) == true)
				{
					isReceive = true;
				}
				break;
			}
		}
		
		return isReceive;
	}

}
