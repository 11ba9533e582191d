/*
 * Shows the official notices one at a time, with a close-and-open bounce between them, then leaves
 * for the weekly results or the main game. mIndex is the next notice to show. UpdateUI resets it
 * and shows the first notice, and each Next press either runs the exchange coroutine or, once
 * every notice has been seen, changes screen.
 */
using UnityEngine;
using System.Collections;
using Pathfinding.Serialization.JsonFx;
using System.Collections.Generic;
using System;

public class UINotice : UIBasic
{

    public GameObject m_objNotice;
    public Animation m_aniNoticeBounced;
    public UILabel m_labtitle;
    public UILabel m_labnoticeContent;
    public GameObject m_objbkCollider;

    private int mIndex;

    protected override void Start()
    {
        base.Start();
    }

    protected override void ChangeUIInterfaceBack()
    {
		base.ChangeUIInterfaceBack();
    }

    protected override void ChangeUIInterfaceNext()
    {
    	// With 2 notices, UpdateUI shows index 0 and sets mIndex to 1. The first Next shows index
    	// 1 and sets mIndex to 2. The second Next finds 2 >= 2 and leaves.
    	if (mIndex >= GameData.Instance.OfficialNotificationList.Count)
        {
			if (GameData.Instance.IsDayFirstLogin() 
				&& GameData.Instance.HasWeekPriceCanReceive())
			{
				UIManage.m_UIManageInstance.SelectUI(ViewState.UIResultsThisWeek, false);
			}
			else
			{
				UIManage.m_UIManageInstance.SelectUI(ViewState.UIMainGame, false);
			}
		}
		else
		{
			EnterNextNotice();
		}
	}

	private void EnterNextNotice()
	{
		// The coroutine is started by name so that ResetUI can stop it with StopCoroutine.
		StartCoroutine("IENoticeExchange");
	}

	private IEnumerator IENoticeExchange()
	{
		// The background collider blocks input and the OK button stays off until UpdateNotice
		// turns it back on, so Next cannot be pressed during the animation.
		m_objbkCollider.SetActive(true);
		m_okbtn.collider.enabled = false;

		PlayCloseBounceAni(m_aniNoticeBounced, m_objNotice, m_okbtn);
		while (m_aniNoticeBounced.isPlaying)
		{
			yield return null;
		}
		
		yield return new WaitForSeconds(0.3f);
		PlayOpenBounceAni(m_aniNoticeBounced, m_objNotice, m_okbtn);

		UpdateNotice();

		while (m_aniNoticeBounced.isPlaying)
		{
			yield return null;
		}

		m_objbkCollider.SetActive(false);
	}

	private void UpdateNotice()
	{
	    Dravalix.MWKShareLib.OfficialNotificationData data = GameData.Instance.OfficialNotificationList[mIndex];
	    m_labtitle.text = data.Title;
        m_labnoticeContent.text = data.Text;
        mIndex++;
        m_okbtn.collider.enabled = true;
    }

	public override void UpdateUI()
    {
        base.UpdateUI();
        m_objbkCollider.SetActive(false);
        // Each opening starts again from the first notice.
        mIndex = 0;

        // This reads index 0, so the notice list needs at least one entry when the screen opens.
        UpdateNotice();
		
		PlayOpenBounceAni(m_aniNoticeBounced, m_objNotice, m_okbtn);
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    public override void ResetUI()
    {
        base.ResetUI();
        StopCoroutine("IENoticeExchange");
    }
}
