/*
 * Drives the two-player matchmaking window as a state machine. Open resets the view and calls
 * ChangeState, which hides every group and shows only the ones the new state needs. Friend and
 * random pairing requests go to the battle server, and their callbacks move the state forward or
 * back to Lobby with a message box. Update runs the Waiting countdown, and in BattleFriend it runs
 * a delay that enters the game only after the pre-game loading coroutine has finished. The invite
 * banner is refreshed from the shared invite list whenever game data or the state changes.
 */
using UnityEngine;
using System.Collections;
using Dravalix.MWKShareLib;

public partial class UIDoublePlay : UIPopUpWindow {

	private const int BE_REJECTED_TEXT = 43;
	private const int WAITING_MESSAGE = 31;
	private const int TIMEOUT_MESSAGE = 32;
	private const int NO_FRIEND_ONLINE_MESSAGE = 33;
	private const int NO_RANDOM_ONLINE_MESSAGE = 34;
	private const int PREPARE_TIME_MESSAGE = 35;

	public UITexture playerRolePic;
	public UILabel playerLevelLabel;
	public UILabel playerNameLabel;
	public GameObject friendListGroup;
	public GameObject startGroup;
	public UIButton friendButton;
	public UIButton randomButton;

	public GameObject firendRoleGroup;
	public UITexture friendRolePic;
	public UILabel friendLevelLabel;
	public UILabel friendNameLabel;
	public GameObject waitingGroup;
	
	public UILabel messageLabel;
	public UIButton returnButton;

	public UIPanel doublePlayMessageGroup;

    public UILabel prepareTime;

	public UIListComponent friendList;
	
	public Vector3 fromVector;
	public Vector3 toVector;

	private State mCurrentState;
	private float mStartWaitingTime;
	private float mStartDelayEnterGameTime;
	private bool mEnterRanomPair;

	/// <summary>
	/// Default wait before the Waiting state times out; Open replaces it with the configured
	/// respond time.
	/// </summary>
	private float mWaitingTime = 30;
	/// <summary>
	/// Seconds of countdown shown in BattleFriend before the game can start.
	/// </summary>
	private float mDelayEnterGame = 5;

	public enum State
	{
		None,
		Start,
		Lobby,
		FriendList,
		Waiting,
		BattleFriend,
		Game
	}
	
	#region UICollider Event

	public void Awake()
	{
		UIEventListener.Get (friendButton.gameObject).onClick += ClickFirendButton;
		UIEventListener.Get (randomButton.gameObject).onClick += ClickRandomButton;
		UIEventListener.Get (returnButton.gameObject).onClick += ClickReturnButton;
		UIEventListener.Get (doublePlayMessageGroup.gameObject).onClick += ClickDoublePlayMessage;
		// Subscribing here and unsubscribing in OnDestroy keeps the shared data event from calling
		// into a destroyed window.
		SingletonSystem<GameData>.Instance.OnValueChanged += UpdateData;
		mPlayGameCostEP = ConstDataHelp.GetIntValue(ENUM_VARIABLE_INTEGER.PlayCostEnergy_2Players);
		friendList.selectCallBack += OnSelectItem;
	}

	public void OnDestroy()
	{
		UIEventListener.Get (friendButton.gameObject).onClick -= ClickFirendButton;
		UIEventListener.Get (randomButton.gameObject).onClick -= ClickRandomButton;
		UIEventListener.Get (returnButton.gameObject).onClick -= ClickReturnButton;
		SingletonSystem<GameData>.Instance.OnValueChanged -= UpdateData;
	}

	#endregion

	public override void Open ()
	{
		Open (State.Start);
	}

	public void Open (State state)
	{
		base.Open ();
		SetMyData(SingletonSystem<GameData>.Instance.SelfFriendData);

		// Read on every open, so the Waiting timeout follows the current configured value.
		mWaitingTime = ConstDataHelp.GetIntValue(ENUM_VARIABLE_INTEGER.WaitFriendRespond);
		UpdateData();

		ChangeState(state);
	}

	public void Rejected()
	{
		MainManage.GetMessageBoxManager().AddNewMessage(string.Empty, ConstDataHelp.GetSystemText(BE_REJECTED_TEXT), "确定", null);
		ChangeState(State.Lobby);
	}

	public override void Close ()
	{
		base.Close ();
	}
	
	void Update ()
	{
		if (mCurrentState == State.Waiting)
		{
			// Uses real time, so the countdown keeps running even if Time.timeScale is changed.
			float elapsedTime = Time.realtimeSinceStartup - mStartWaitingTime;
            // The timeout is checked before the inviter flag, so a pairing that lands on the same
            // frame as the deadline still ends in the timeout box.
            if (elapsedTime >= mWaitingTime)
            {
                ShowTimeOutBox();
            }
            else if (SingletonSystem<GameData>.Instance.bIsInviter)
			{
				// When bIsInviter becomes true while waiting, the pairing counts as made and the
				// countdown to battle begins.
				ChangeState(State.BattleFriend);
			}
			else
			{
				SetWaitingSeconds(mWaitingTime - elapsedTime);
			}
		}
		else if (mCurrentState == State.BattleFriend)
		{


			// Even after the delay has passed, the switch to Game waits for mIsLoadOver, which
			// LoadBeforeGame sets when asset loading ends.
			if (Time.realtimeSinceStartup - mStartDelayEnterGameTime >= mDelayEnterGame)
			{
                if(mIsLoadOver)
                {
                    ChangeState(State.Game);
                    Dravalix.MWKShareLib.FriendData friend = SingletonSystem<GameData>.Instance.BattleFriend;
                    SetFriendData(friend.RoleID, friend.Level, friend.Name);
                    UIManage.m_UIManageInstance.EnterGameWithBattleFriend();
                }
				
			}
			else
			{
                // Truncates the remaining time to whole seconds; e.g. 3.7 s left gives 3. The
                // sound and label update only when this number changes, so about once per second.
                int lastTime = (int)(mStartDelayEnterGameTime + mDelayEnterGame - Time.realtimeSinceStartup);
                if(lastTime != mLastTime)
                {
                    MainManage.GetAudioManage().PlayRunGamblingSound();
                    mLastTime = lastTime;
                    prepareTime.text = ConstDataHelp.GetSystemText(PREPARE_TIME_MESSAGE, mLastTime);
                }
			}
		}
	}

	void UpdateData()
	{
		// The banner is held back during BattleFriend so incoming invites do not cover the
		// countdown.
		if (SingletonSystem<GameData>.Instance.InviteBattleMessageList.Count > 0 && mCurrentState != State.BattleFriend)
		{
			doublePlayMessageGroup.gameObject.SetActive(true);
			// Slides the banner from fromVector to toVector over half a second, and the alert
			// sound plays every time data changes while invites remain.
			TweenPosition message = TweenPosition.Begin(doublePlayMessageGroup.gameObject,0.5f,toVector);
			message.from = fromVector;

			MainManage.GetAudioManage().PlaymAlertRingSound();

		}
		else
		{
			doublePlayMessageGroup.gameObject.SetActive(false);
		}
		
	}

	void ChangeState (State newState)
	{
		// Re-entering the current state does nothing, so repeated calls do not restart timers such
		// as mStartWaitingTime.
		if (mCurrentState == newState)
		{
			return;
		}

		mCurrentState = newState;

		// Every group is hidden first; each case below then turns on only the ones its state
		// needs.
		friendListGroup.SetActive(false);
		startGroup.SetActive(false);
		firendRoleGroup.SetActive(false);
		waitingGroup.SetActive(false);
		returnButton.gameObject.SetActive(false);
		doublePlayMessageGroup.gameObject.SetActive(false);
		
		switch (newState)
		{
		case State.Start:
			startGroup.SetActive(true);
			// Start shows the start group at once while the lobby request runs; a successful reply
			// moves the window on to Lobby.
			EnterLobby();
			break;
		case State.Lobby:
			startGroup.SetActive(true);
			returnButton.gameObject.SetActive(true);
			
			// Leaving a random pair is sent only when the random button was used, and the flag is
			// cleared either way.
			if (mEnterRanomPair)
			{
				BaseServerWork<BattleServerWork>.Instance.LeaveRandomPair(
					(ServerResultData result)=>
					{
						
					});
			}
			mEnterRanomPair = false;
			break;
		case State.FriendList:
			friendListGroup.SetActive(true);
			returnButton.gameObject.SetActive(true);
			break;
		case State.Waiting:
			waitingGroup.SetActive(true);
			mStartWaitingTime= Time.realtimeSinceStartup;
			break;
		case State.BattleFriend:
            // Cleared before the load coroutine starts, so Update cannot enter the game on a flag
            // left over from a previous match.
            mIsLoadOver = false;

            PlayValueEffect();
            UIManage.m_UIManageInstance.mUIDoublelayBattleInviteList.Close();

			firendRoleGroup.SetActive(true);
			mStartDelayEnterGameTime = Time.realtimeSinceStartup;
			Dravalix.MWKShareLib.FriendData friend = SingletonSystem<GameData>.Instance.BattleFriend;
			SetFriendData(friend.RoleID, friend.Level, friend.Name);

            StartCoroutine(LoadBeforeGame());
			break;
		case State.Game:
			firendRoleGroup.SetActive(true);
			break;
		}
		
		// Called last because the group reset above hid the invite banner; this shows it again if
		// invites are pending.
		UpdateData();
	}
	
	void EnterLobby()
	{
		// Clears the previous opponent and the inviter flag so a new pairing starts from nothing.
		SingletonSystem<GameData>.Instance.BattleFriend = null;
		SingletonSystem<GameData>.Instance.bIsInviter = false;

		BaseServerWork<BattleServerWork>.Instance.EnterBattleLobby(
			(ServerResultData data) =>
		{
			if (data.isResultSuccess)
			{
				ChangeState(State.Lobby);
			}
				
		});
		
	}

	void SetFriendData (int roleID, int level, string name)
	{
		friendRolePic.material = MainManage.GetAssetManager().GetRolePicMaterial(roleID);
		friendLevelLabel.text = level.ToString();
		friendNameLabel.text = name;
	}

	void SetWaitingSeconds(float seconds)
	{
		// Rounds up so the label never shows 0 while time remains; e.g. 12.3 s shows 13.
		int intSeconds = Mathf.CeilToInt(seconds);
		messageLabel.text = string.Format(ConstDataHelp.GetSystemText(WAITING_MESSAGE),intSeconds);
	}

	void ShowTimeOutBox()
	{
		// The state changes before the message box opens, so the lobby view is already showing
		// behind it.
		ChangeState(State.Lobby);
		MainManage.GetMessageBoxManager().AddNewMessage(string.Empty, ConstDataHelp.GetSystemText(TIMEOUT_MESSAGE), "确定", null);
	}

	void ShowNoFriendOnlineBox()
	{
		ChangeState(State.Lobby);
		MainManage.GetMessageBoxManager().AddNewMessage(string.Empty, ConstDataHelp.GetSystemText(NO_FRIEND_ONLINE_MESSAGE), "确定", null);
	}

	void ShowNoRandomOnlineBox()
	{
		ChangeState(State.Lobby);
		MainManage.GetMessageBoxManager().AddNewMessage(string.Empty, ConstDataHelp.GetSystemText(NO_RANDOM_ONLINE_MESSAGE), "确定", null);
	}

	protected void OnSelectItem ()
	{		
		// fd is used only by the server callback; a selection made outside FriendList just moves
		// the window to Waiting.
		Dravalix.MWKShareLib.FriendData fd = friendList.SelectData as Dravalix.MWKShareLib.FriendData;

		if (mCurrentState == State.FriendList)
		{
			BaseServerWork<BattleServerWork>.Instance.InviteBattle(fd.PID,
			(ServerResultData data) =>
			{
				if (data.isResultSuccess)
				{
					SingletonSystem<GameData>.Instance.BattleFriend = fd;
					SetFriendData(fd.RoleID, fd.Level, fd.Name);
					ChangeState(State.Waiting);
				}
				else
				{                                               
					ChangeState(State.Start);
				}
				
			});
		}

		// Moves to Waiting at once, without waiting for the server. A successful reply then finds
		// the state already Waiting and only fills in the friend data, while a failure sends the
		// window back to Start.
		ChangeState(State.Waiting);
	}

	void ClickFirendButton (GameObject go)
	{
		BaseServerWork<BattleServerWork>.Instance.FriendPair(SingletonSystem<GameData>.Instance.GetFriendIDList(),
		(ServerResultData data) =>
		{
			if (data.isResultSuccess)
			{
				Action_FriendPairResult result = data.result as Action_FriendPairResult;
				// A missing or empty list counts as no friend online and returns the window to
				// Lobby with a message.
				if (result.FriendList != null && result.FriendList.Count > 0 )
				{
					friendList.dataList = result.FriendList;
					// Each returned friend is also written into the shared game data, so other
					// views see the fresh entries.
					for(int i=0; i<result.FriendList.Count; i++){
						SingletonSystem<GameData>.Instance.UpdateFriend(result.FriendList[i]);
					}
					ChangeState(State.FriendList);
				}
				else
				{
					ShowNoFriendOnlineBox();
				}
			}
		});
	}

	void ClickRandomButton (GameObject go)
	{
		// Set before the request so that any return to Lobby, by timeout or failed pairing, tells
		// the server to leave the random pair.
		mEnterRanomPair = true;
		SingletonSystem<GameData>.Instance.bIsInviter = false;
		ChangeState(State.Waiting);
		// On success the window stays in Waiting, and Update then waits for the inviter flag or
		// the timeout.
		BaseServerWork<BattleServerWork>.Instance.AutoPair(
		(ServerResultData data) =>
		{
			if (data.isResultSuccess)
			{
			}
			else
			{
				ShowNoRandomOnlineBox();
			}
		});

	}

	void ClickReturnButton (GameObject go)
	{
		// Only the Lobby state sends the leave-wait request before closing, and its reply is
		// ignored.
		if (mCurrentState == State.Lobby)
		{
			BaseServerWork<BattleServerWork>.Instance.LeaveBattleWait(
				(ServerResultData result)=>
				{
					
				});
		}	
		Close();
	}

	void ClickDoublePlayMessage(GameObject go)
	{
		UIManage.m_UIManageInstance.mUIDoublelayBattleInviteList.Open();
	}

	void PlayValueEffect()
	{
		// Builds a negative amount such as "-5" for an energy cost of 5 and plays it at the
		// prepare-time label.
		string value = "-" + mPlayGameCostEP;
		UIManage.m_UIManageInstance.PlaySpecialValueChangeEffect(prepareTime.transform, UIValueChangeEffect.ValueType.EP, Color.red, value);
	}
    private bool mIsLoadOver = false;
    int mPlayGameCostEP;
    int mLastTime = 0;
    /// <summary>
    /// 開始進入遊戲前必須做的動作
    /// </summary>
    IEnumerator LoadBeforeGame()
    {
        // Holds until the asset manager's pre-game loading is done before the BattleFriend
        // countdown may enter the game.
        yield return StartCoroutine(MainManage.GetAssetManager().LoadBeforeGame());
        mIsLoadOver = true;
    }
}
