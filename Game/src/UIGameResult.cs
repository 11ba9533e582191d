/*
 * Plays the end-of-game result screen as a chain of animation steps driven by nextState. Each step
 * sets nextState to its successor, then either calls ChangeState directly or lets a tween's
 * onFinished (OnTweenerFinished) or a coroutine call it. The steps run in this order: friend
 * invite prompt, panel drop-in, score count-up, level and experience bars, best-score badges, rank
 * check, then the buttons. Shown values come from GameData.Instance and static PlayerData fields,
 * with LastActorData holding the pre-game actor state for comparison.
 */
using UnityEngine;
using System.Collections;
using System;
using Dravalix.MWKShareLib;

public class UIGameResult : UIBasic 
{
	/// <summary>
	/// Steps in the order they run; None means the sequence has not started yet.
	/// </summary>
	public enum PlayAnimState
	{
		None,
		AddFriend,
		FallDownUI,				
		RunScore,
		RunLevelExp,  
		RunReward,
		RunRankMoveUp,
		RunShowButton 
	}
	/// <summary>
	/// System text ID for the add-friend prompt, formatted with the assist friend's name.
	/// </summary>
	private const int INVITE_FRIEND_MESSAGE = 30;

	public float fallDownSeconds = 0.3f;
	public float runScoreSeconds = 0.5f;
	/// <summary>
	/// Time to fill the experience bar for one level; RunLevel waits this long per level before
	/// moving on.
	/// </summary>
	public float runSliderSeconds = 3;
	public float runLevelDelaySeconds = 0.3f;
	public float runRewardSeconds = 0.3f;
	public float runReturnBtnSeconds = 0.3f;

	public GameObject mainContentGroup;
	public Transform contentPanel;
	public UISprite singleTitle;
	public UISprite doubleTitle;

	public GameObject thisWeekBestScoreBtn;
	public GameObject historyBestScoreBtn;

	public NguiButton continueGameBtn;
	public NguiButton homeBtn;

	public NguiButton totalScoreListBtn;
	
	public UILabel scoreLab;
	public UILabel levelLab;
	public UISlider expProgressBar;
	public UILabel coinLab;
	public UILabel expLab;
	public UILabel levelStageNumLab;
    
	public FireworkEffect fireworkEffect;

	public Transform friendGroupPanel;
	public UILabel friendNameLabel;
	public UILabel friendGetCoinLabel;
	public UITexture friendIconTexture;

	public Transform rewardGroupPanel;
	public UIPageListComponent rewardPageList;
    public AnimationCurve runRewardAnimationCurve;
    
	public Transform noFriendContentPos; 
	public Transform noFriendRewardPos; 
	
	public Transform hasFriendContentPos;
	public Transform hasFriendRewardPos; 
	public Transform hasFriendNoRewardFriendPos;
	public Transform hasFriendHasRewardFriendPos;
	
	/// <summary>
	/// Step that ChangeState runs next. Each step assigns its successor, usually right after
	/// starting the tween whose completion triggers it.
	/// </summary>
	private PlayAnimState nextState = PlayAnimState.None;    

	
	protected override void Start()
	{
		base.Start();
		// Each string is the name of a click handler method in this class; the buttons stay hidden
		// until RunShowButton.
		InitNguiBtn(totalScoreListBtn, "ClickTotalScoreListBtn");
		InitNguiBtn(homeBtn, "ClickHomeBtn");
		InitNguiBtn(continueGameBtn, "ClickContinueBtn");
		NGUITools.SetActive(continueGameBtn.gameObject , false);
		NGUITools.SetActive(homeBtn.gameObject , false);
		NGUITools.SetActive(totalScoreListBtn.gameObject , false);
	}
	
	public override void ResetUI()
	{
		base.ResetUI();
		ResourceManager.Instance.ClearAssetMemory(DownLoadAssetUtil.LoadTime.Game);
	}

	public override void UpdateUI()
	{
		base.UpdateUI();
		ShowData(PlayerData.g_nSceneNum , GameData.Instance.AssistFriend);
        // The first update starts at the friend prompt. Later updates resume whatever step
        // nextState holds, such as RunShowButton after the rank screen or FallDownUI after a
        // finished run.
        if(nextState == PlayAnimState.None)
        {
		    nextState = PlayAnimState.AddFriend;
		    ChangeState();
        }
        else
        { 
            ChangeState();
        }
	}

	void ShowData(int passNo , FriendData friend)
    {
		Actor lastActor = GameData.Instance.LastActorData;
		doubleTitle.gameObject.SetActive(GameData.Instance.BattleFriend != null);
		singleTitle.gameObject.SetActive(GameData.Instance.BattleFriend == null);
		// The score starts at 0 because RunScore counts it up from 0.
		scoreLab.text = "0";
		levelStageNumLab.text = string.Format("第{0}关" , passNo);
		coinLab.text = PlayerData.g_nNewCoin.ToString();
		expLab.text = PlayerData.g_nNewExp.ToString();
		rewardPageList.dataList = GameData.Instance.tempChipList;
		
		// Friend rows are shown only when the assist friend is already in the player's friend
		// list.
		bool isActiveFriend = (friend != null) && (GameData.Instance.GetFriend(friend.PID) != null);
		friendGroupPanel.gameObject.SetActive(isActiveFriend);
		if(isActiveFriend)
		{
			friendNameLabel.text = friend.Name;
			// The friend's share is 10% of the new coins, floored, with a minimum of 1: 25 coins
			// give 2, while 5 coins give 0 and so 1.
			int getCoinCount = Mathf.FloorToInt(0.1f * PlayerData.g_nNewCoin);
			if(getCoinCount <= 0) getCoinCount = 1;
			friendGetCoinLabel.text = getCoinCount.ToString();
			friendIconTexture.material = MainManage.GetAssetManager().GetRoleIconMaterial(friend.RoleID);
		}
		NGUITools.SetActive(thisWeekBestScoreBtn , false);
		NGUITools.SetActive(historyBestScoreBtn , false);
		
		PLAYER_LV playerLevel = ConstDataHelp.Get<PLAYER_LV>(ConstDataHelp.DataEnum.PLAYER_LV , lastActor.Level);
		levelLab.text = "LV." + lastActor.Level;

		// The bar starts at the pre-game fraction of the level's requirement; a level with no
		// positive requirement shows a full bar.
		if(playerLevel.n_EXP > 0)
        {
			float currentSliderValue = (float)lastActor.EXP / (float)playerLevel.n_EXP;
			expProgressBar.sliderValue = currentSliderValue;
        }
        else
        {
            expProgressBar.sliderValue = 1;
        }
    }

    private void ChangeState()
    {		
        switch(nextState)
        {
		case PlayAnimState.AddFriend:
			AddFriend();
			break;
		case PlayAnimState.FallDownUI:
			FallDownUI();
			break;       		
		case PlayAnimState.RunScore:
			RunScore();
			break;
		case PlayAnimState.RunLevelExp:			
			RunLevelExp();
			break;
        case PlayAnimState.RunRankMoveUp:
            RunRankMoveUp();
            break;
		case PlayAnimState.RunReward:
			ShowBestReward();
			break;
		
		case PlayAnimState.RunShowButton:
			RunShowButton();
			break;
        }
    }

	/// <summary>
	/// Detaches the callback before advancing, so it fires only once for this step.
	/// </summary>
	void OnTweenerFinished(UITweener tweener)
	{
        tweener.onFinished = null;
		ChangeState();
	}
    
	#region Anim State

	void FallDownUI()
	{

        if (MainManage.GetAudioManage().m_acGameResultSound != null)
        {
            MainManage.GetAudioManage().PlayGameResultSound();
        }
		NGUITools.SetActive(mainContentGroup , true);
		NGUITools.SetActive(continueGameBtn.gameObject , false);
		NGUITools.SetActive(homeBtn.gameObject , false);
		
		Vector3 contentPos = Vector3.zero;
		Vector3 rewardPos = Vector3.zero;
		Vector3 friendTitlePos = Vector3.zero;

		bool isActiveFriend = (GameData.Instance.AssistFriend != null) && (GameData.Instance.GetFriend(GameData.Instance.AssistFriend.PID) != null);
		// With a friend row, the friend title uses one of two positions depending on whether
		// reward chips exist; without one it stays at the origin while hidden.
		if(isActiveFriend)
		{
			contentPos = hasFriendContentPos.localPosition;
			rewardPos = hasFriendRewardPos.localPosition;

            if(GameData.Instance.tempChipList.Count > 0)
                friendTitlePos = hasFriendHasRewardFriendPos.localPosition;
            else
                friendTitlePos = hasFriendNoRewardFriendPos.localPosition;
		}
		else
		{
			contentPos = noFriendContentPos.localPosition;
			rewardPos = noFriendRewardPos.localPosition;
		}
		
		friendGroupPanel.localPosition = friendTitlePos;
		contentPanel.localPosition = contentPos;
		rewardGroupPanel.localPosition = rewardPos;
		
		rewardGroupPanel.gameObject.SetActive(GameData.Instance.tempChipList.Count > 0);
				
		// Drops the whole panel from 1.5 screen heights above to its rest position. Its finish
		// runs RunScore through OnTweenerFinished, because nextState is set below before the tween
		// can end.
		TweenPosition tp = TweenPosition.Begin(gameObject , fallDownSeconds , new Vector3(0 , 0 , 0));
		tp.from = new Vector3(0 , UnityEngine.Screen.height * 1.5f , 0);
		tp.onFinished = OnTweenerFinished;
		
		nextState = PlayAnimState.RunScore;
	}  
    
	void RunScore()
	{    
		TweenUINumberLabel tu = TweenUINumberLabel.Begin(scoreLab.gameObject , runScoreSeconds , PlayerData.g_nNewScore);
		tu.from = 0;
		tu.onFinished = OnTweenerFinished;
		nextState = PlayAnimState.RunLevelExp;
	}
	
	void RunLevelExp()
	{	
		// When experience was gained, the bar and the label countdown run as parallel coroutines,
		// and only RunLevel advances to the reward step. Otherwise this step is skipped at once.
		if(PlayerData.g_nNewExp>0)
		{
			StartCoroutine( UsingTheExpGained() );
			StartCoroutine( RunLevel() );
		}
		else
		{
			nextState = PlayAnimState.RunReward;
			ChangeState();
			return;
		}

	}
	
	IEnumerator RunLevel()
	{
		yield return new WaitForSeconds(1.0f);

		Actor lastActorData = GameData.Instance.LastActorData;
		Actor currentActorData = GameData.Instance.ActorData;
		
		// Fills the bar once per level, from the pre-game level to the current one inclusive. E.g.
		// from level 3 with 50 of 200 exp to level 4 with 30 of 300: level 3 tweens 0.25 to 1,
		// shows LV.4 and pulses it, then level 4 tweens 0 to 0.1.
		int i = lastActorData.Level;
		while(i <= currentActorData.Level)
		{
			MainManage.GetAudioManage().PlayValueAddSound();

			float startSliderValue = 0;
			float endSliderValue = 0;
			
			PLAYER_LV playerLevel = ConstDataHelp.Get<PLAYER_LV>(ConstDataHelp.DataEnum.PLAYER_LV , i);
			// A level without a positive requirement ends the loop early, avoiding a division by
			// zero below.
			if(playerLevel.n_EXP <= 0) break;
			if(i == lastActorData.Level)
			{
				startSliderValue = (float)lastActorData.EXP / (float)playerLevel.n_EXP;
			}
			else
			{
				startSliderValue = 0;
			}
			
			if(i == currentActorData.Level)
			{
				endSliderValue = (float)currentActorData.EXP / (float)playerLevel.n_EXP;
			}
			else
			{
				endSliderValue = 1;
			}
			
			TweenUISlider ts = TweenUISlider.Begin(expProgressBar.gameObject , runSliderSeconds ,  endSliderValue);
			ts.from = startSliderValue;
			
			yield return new WaitForSeconds(runSliderSeconds);

			if(endSliderValue == 1)
			{
				levelLab.text = "LV." + (i + 1).ToString();
				StartCoroutine( ShowBigLv() );
			}
			
			yield return new WaitForSeconds(runLevelDelaySeconds);
			++i;
		 }

		nextState = PlayAnimState.RunReward;
		ChangeState();
		yield break;
	}

	/// <summary>
	/// Grows the level label by 20% over about half a second, then shrinks it back over the same
	/// time. Vector3.Lerp clamps t, so overshooting 0 or 1 leaves the scale at its ends.
	/// </summary>
	IEnumerator ShowBigLv()
	{
		MainManage.GetAudioManage().PlayLvUp();
		Transform traLv = levelLab.transform;
		Vector3 v3ValueFrom = traLv.localScale;
		Vector3 v3ValueTo = v3ValueFrom * 1.2f;
		float fTime = 0;
		while(fTime < 1)
		{
			fTime += Time.deltaTime * 2;
			traLv.localScale = Vector3.Lerp(v3ValueFrom , v3ValueTo , fTime);
			yield return null;
		}
		while(fTime > 0)
		{
			fTime -= Time.deltaTime * 2;
			traLv.localScale = Vector3.Lerp(v3ValueFrom , v3ValueTo , fTime);
			yield return null;
		}
	}

	IEnumerator UsingTheExpGained()
	{
		yield return new WaitForSeconds(1.0f);
		int nNewExp = PlayerData.g_nNewExp;
		// Counts the label down in steps of 1% of the gain (at least 1), with the last step taking
		// whatever remains; e.g. 250 falls by 2 each time over 125 steps.
		int nReduce = nNewExp / 100;
		if (nReduce < 1) nReduce = 1;
		while(nNewExp > 0)
		{
			if (nNewExp > nReduce)
				nNewExp -= nReduce;
			else
				nNewExp -= nNewExp;
			
			expLab.text = nNewExp.ToString();
			yield return new WaitForSeconds(0.01f);
		}

		yield break;
	}
    
	void ShowBestReward()
	{
		StartCoroutine(RunBestReward());
	}
	
	IEnumerator RunBestReward()
	{
		Actor lastActor = GameData.Instance.LastActorData;
		// Scores are compared with the pre-game records. Each badge that appears pops in from 1.5
		// times its size and holds the sequence for runRewardSeconds.
		if(PlayerData.g_nNewScore > lastActor.WeeklyHighScore)
		{
			NGUITools.SetActive(thisWeekBestScoreBtn.gameObject , true);

            TweenScale ts = TweenScale.Begin(thisWeekBestScoreBtn.gameObject, runRewardSeconds, Vector3.one);
            ts.from = Vector3.one * 1.5f;
            ts.animationCurve = runRewardAnimationCurve;

			yield return new WaitForSeconds(runRewardSeconds);
		}

		if (PlayerData.g_nNewScore > lastActor.HighestScore)
		{		
			fireworkEffect.Effect(Vector3.zero ,Vector3.one , false);
			NGUITools.SetActive(historyBestScoreBtn.gameObject , true);
            TweenScale ts = TweenScale.Begin(historyBestScoreBtn.gameObject, runRewardSeconds, Vector3.one);
            ts.from = Vector3.one * 1.5f;
            ts.animationCurve = runRewardAnimationCurve;

			yield return new WaitForSeconds(runRewardSeconds);
		}

        nextState = PlayAnimState.RunRankMoveUp; 
        ChangeState();
    }

	void RunRankMoveUp()
	{
        int lastRankIndex = GameData.Instance.lastRankIndex;
        int curRankIndex = GameData.Instance.WeekRankFriendList.IndexOf(GameData.Instance.SelfFriendData);
        Debug.Log(lastRankIndex + "== >" + curRankIndex);
        

        nextState = PlayAnimState.RunShowButton; 
        // A smaller index means a higher weekly rank. On improvement the rank screen opens with
        // nextState already set to RunShowButton.
        if (curRankIndex < lastRankIndex)
        {
            UIManage.m_UIManageInstance.SelectUI(ViewState.UIRankMoveUp);
            return;
        }

        ChangeState();
    }

	
	void RunShowButton()
	{
		fireworkEffect.gameObject.SetActive(false);
		// The score text is set directly to its final value. nextState is reset to FallDownUI, so
		// another UpdateUI replays the screen from the drop-in without the friend prompt.
		scoreLab.text = PlayerData.g_nNewScore.ToString();
        NGUITools.SetActive(continueGameBtn.gameObject , true);
        NGUITools.SetActive(homeBtn.gameObject , true);
        NGUITools.SetActive(totalScoreListBtn.gameObject , true);
		nextState = PlayAnimState.FallDownUI;
        
		TweenScale ts =TweenScale.Begin(continueGameBtn.gameObject , runReturnBtnSeconds , Vector3.one);
		ts.from = Vector3.one * 1.5f;
		TweenScale ts2 = TweenScale.Begin(homeBtn.gameObject , runReturnBtnSeconds , Vector3.one);
		ts2.from = Vector3.one * 1.5f;
		// The level-up window opens only when the pre-game level is below the current one.
		if(GameData.Instance.LastActorData.Level < GameData.Instance.ActorData.Level)
		{
			UIManage.m_UIManageInstance.m_UILevelUp.Open();
		}
	}
	#endregion
    #region Click Event
	
	void ClickTotalScoreListBtn()
	{
		UIManage.m_UIManageInstance.m_UIGameScoreDetaile.Open();
	}
    void ClickShowOffBtn()
	{
		string shareStr = string.Format("《{0}》在〈梦幻水世界〉获得{1}的高分,快来超越他的分数吧！http://www.selrevel.com" , GameData.Instance.SelfFriendData.Name , PlayerData.g_nNewScore);
		MainManage.GetShare().ShowShareView(shareStr);
	}
	
	void ClickHomeBtn()
	{			
        // Both exits clear the battle friend AI and the main and battle game state before
        // switching views.
        ResetData();
		UIManage.m_UIManageInstance.SelectUI(ViewState.UIMainGame);
	}
	
	void ClickContinueBtn()
	{
        ResetData();
		UIManage.m_UIManageInstance.SelectUI(ViewState.UISelectFriend);
	}
    
    void AddFriend()
    {      		
		// The prompt appears only for an assist friend who is not yet a friend; every other case
		// goes straight to the drop-in step.
		if ((GameData.Instance.AssistFriend != null) && (GameData.Instance.GetFriend(GameData.Instance.AssistFriend.PID) == null))
		{
			string noticetext = ConstDataHelp.GetSystemText(INVITE_FRIEND_MESSAGE, GameData.Instance.AssistFriend.Name);
			MainManage.GetMessageBoxManager().AddNewMessage(string.Empty, noticetext, new string[] { "取消", "确认" }, new Action[] { CancelAddFriend, ConfirmAddFriend });
		}
		else
		{
			CancelAddFriend();
		}
    }


	void ConfirmAddFriend()
	{
		FriendData addedFriend = GameData.Instance.AssistFriend;
		// The sequence continues from the server callback whatever its result, so the drop-in
		// waits for the invite reply.
		ServerResultManager.Instance.InviteFriend(addedFriend.PID,
		delegate(bool stata, object data)
		{
            nextState = PlayAnimState.FallDownUI; 
            ChangeState();
		});
	}

    void CancelAddFriend()
    {
        nextState = PlayAnimState.FallDownUI; 
        ChangeState();        
    }
	

	#endregion
	
	#region Data

	/// <summary>
	/// 重置数据
	/// </summary>
    void ResetData()
    {
        MainManage.battleFriendAI = null;
        GameData.Instance.ResetMainGame();
        GameData.Instance.BattleResetMainGame();
    }

	#endregion

}
