/*
 * Runs a tutorial of fifteen numbered guide steps, with the step to resume saved in PlayerPrefs
 * under "TeachingNum" so progress survives restarts. StartTeaching caches references, reads the
 * saved step, moves some mid-group numbers back to the group's start, and starts the Teaching
 * coroutine. Most steps call ShowGuide, which waits for a UI state and then shows that step's
 * collider, text window and finger, and then HideGuide, which waits for the player's action, saves
 * the next step number and hides them. Teaching then starts itself again with the saved number.
 * Clicks reach the shared m_bClick flag through Continue, OnClick, LevelUp and End, and
 * DontDestroy and ContinueGame carry steps 7 to 9 into gameplay.
 */
using UnityEngine;
using System.Collections;

public class NewTeaching : MonoBehaviour
{
    /// <summary>
    /// Condition polled once per frame by ShowGuide and HideGuide; they keep waiting while it
    /// returns true.
    /// </summary>
    public delegate bool GetState();

    public GameObject m_objButtonRole;
    public GameObject m_objButtonPet;
    public GameObject m_objButtonEquipment;
    // One finger place and one collider per guide step (1 to 15), as the prefab holds them.
    public Vector3[] m_v3FingerPosition = new Vector3[15];
    public Vector3[] m_v3FingerEulerAngles = new Vector3[15];
    public UILabel m_labContent;
    public UISprite m_spriteFinger;
    public GameObject m_objTeachingWindow;
    public GameObject[] m_objCollider = new GameObject[15];
    public GameObject m_objColliderBG;
    public UILabel m_labMoney;
    public NguiButton m_nbLevelMax;
    public GameObject m_objLeveUpButton;

    /// <summary>
    /// Set by TeachPress during step 8 and read by ContinueGame, where it ends the 3-second wait
    /// early.
    /// </summary>
    private bool m_bIsPress = false;
    private bool m_bPlayFingerAnimation = false;
    private int m_nTeachingNum = 1;
    /// <summary>
    /// Delay before a guide's collider appears. Steps 2, 4 and 11 pass it to ShowGuide, so after a
    /// click has set m_bClick those guides appear at once.
    /// </summary>
    private float m_fWaitTime = 0.5f;
    private GameObject m_objFinger;
    private GameObject m_objCache;
    private Transform m_traCache;
    private Transform m_traFinger;
    private Transform m_traTeachingWindow;
    private UIEventListener m_listenerPlayer;
    private bool _bClick = false;
    /// <summary>
    /// Shared click flag: each step whose HideGuide condition is !m_bClick ends when Continue,
    /// OnClick, LevelUp or End sets it true.
    /// </summary>
    private bool m_bClick
    {
        get { return _bClick; }
        set 
        { 
            _bClick = value; 
            m_fWaitTime = _bClick ? 0f : 0.5f;
        }
    }

    /// <summary>
    /// Must run before any Teaching step, because it fills the cached objects and transforms that
    /// the coroutines and DontDestroy use.
    /// </summary>
    public void StartTeaching()
    {
        m_objCache = this.gameObject;
        m_objCache.SetActive(true);
        m_traCache = this.transform;
        m_fWaitTime = 0.5f;
        m_objFinger = m_spriteFinger.gameObject;
        m_traTeachingWindow = m_objTeachingWindow.transform;
        m_traFinger = m_objFinger.transform;
		UIManage.m_UIManageInstance.m_UIMainGame.SetGuideButton(m_objButtonRole, 
            m_objButtonPet, m_objButtonEquipment);
        // On the first run the tutorial starts at step 1.
        if (!PlayerPrefs.HasKey("TeachingNum"))
        {
            PlayerPrefs.SetInt("TeachingNum", 1);
        }
        m_nTeachingNum = PlayerPrefs.GetInt("TeachingNum");
        // Resuming in the middle of a group restarts the group: a saved 3 or 4 runs step 2, 7 runs
        // step 6, and 10 or 11 runs step 9; any other number runs as saved.
        switch (m_nTeachingNum)
        {
            case 3:
            case 4:
                m_nTeachingNum = 2;
                break;
            case 7:
                m_nTeachingNum = 6;
                break;
            case 10:
            case 11:
                m_nTeachingNum = 9;
                break;
        }
        StartCoroutine(Teaching(m_nTeachingNum));
    }

    /// <summary>
    /// Switches the guide off in PlayerPrefs and hides this object, which in Unity also stops the
    /// coroutines running on it.
    /// </summary>
    private void End()
    {
        m_bClick = true;
        PlayerPrefs.SetInt("GuideSwitchOn", 0);
        m_objCache.SetActive(false);
    }

    /// <summary>
    /// Counts as a click for any step waiting on m_bClick.
    /// </summary>
    public void Continue()
    {
        m_bClick = true;
    }

    /// <summary>
    /// Added in step 3 to every UIEventListener under the buy-items screen, so a click on any of
    /// them ends that step.
    /// </summary>
    private void OnClick(GameObject go)
    {
        m_bClick = true;
    }

    /// <summary>
    /// Places the finger by local or world position, then swaps its sprite between two frames every
    /// 0.3 s. HideFingerAnimation clears the flag, which the loop checks once per 0.6-second cycle.
    /// </summary>
    private IEnumerator ShowFingerAnimation(Vector3 position, Vector3 v3EulerAngles, bool bLocal = true)
    {
        if (bLocal)
        {
            m_traFinger.localPosition = position;
        }
        else
        {
            m_traFinger.position = position;
        }
        m_traFinger.localEulerAngles = v3EulerAngles;
        m_objFinger.SetActive(true);
        m_bPlayFingerAnimation = true;
        while (m_bPlayFingerAnimation)
        {
            yield return new WaitForSeconds(0.3f);
            m_spriteFinger.spriteName = "shouzhi02";
            yield return new WaitForSeconds(0.3f);
            m_spriteFinger.spriteName = "shouzhi01";
        }
    }

    private void HideFingerAnimation()
    {
        m_bPlayFingerAnimation = false;
        m_objFinger.SetActive(false);
    }

    /// <summary>
    /// Waits while state() is true, switches on the background collider before the fWaitTime delay,
    /// then shows step nGuideNum's collider and, if asked, the window and finger. Arrays are read
    /// at nGuideNum - 1, so nGuideNum must be 1 to 15.
    /// </summary>
    private IEnumerator ShowGuide(int nGuideNum, GetState state, float fWaitTime = 0.5f, bool bShowFinger = true, bool bShowTeachingWindow = true)
    {
        while (state())
        {
            yield return null;
        }
        m_objColliderBG.SetActive(true);
        yield return new WaitForSeconds(fWaitTime);
        m_objCollider[nGuideNum - 1].SetActive(true);
        m_objTeachingWindow.SetActive(bShowTeachingWindow);
        if (bShowFinger)
        {
            StartCoroutine(ShowFingerAnimation(m_v3FingerPosition[nGuideNum - 1],
                m_v3FingerEulerAngles[nGuideNum - 1], true));
        }
    }

    /// <summary>
    /// Waits for the step's completion condition, then saves nGuideNum + 1 as the resume step;
    /// finishing step 5 stores 6. It hides the step's collider, window and finger but leaves the
    /// background collider as it is.
    /// </summary>
    private IEnumerator HideGuide(int nGuideNum, GetState state)
    {
        while (state())
        {
            yield return null;
        }
        PlayerPrefs.SetInt("TeachingNum", nGuideNum + 1);
        m_objCollider[nGuideNum - 1].SetActive(false);
        m_objTeachingWindow.SetActive(false);
        HideFingerAnimation();
    }

    /// <summary>
    /// Steps that leave the switch with break read the saved number and start the next step. Steps
    /// 7, 8 and 15 and unknown numbers end with yield break, which stops the chain.
    /// </summary>
    private IEnumerator Teaching(int nNum)
    {
        switch (nNum)
        {
            case 1:
                // Cleared before the guide shows; HideGuide then waits until a click sets it
                // again.
                m_bClick = false;
                yield return StartCoroutine(ShowGuide(1, () => { return UIManage.m_UIManageInstance.state != ViewState.UIMainGame; }, 0.5f, false, true));
                // The step text is a format string filled with the actor's name.
                m_labContent.text = string.Format(ConstDataHelp.Get101UIText(27), SingletonSystem<GameData>.Instance.ActorData.Name);
                yield return StartCoroutine(HideGuide(1, () => { return !m_bClick; }));
                break;
            case 2:
                // If step 1 ended by a click, m_fWaitTime is 0 here and the guide shows at once;
                // resuming directly at step 2 gives 0.5 s.
                yield return StartCoroutine(ShowGuide(2, () => { return UIManage.m_UIManageInstance.state != ViewState.UIMainGame; }, m_fWaitTime));
                m_labContent.text = ConstDataHelp.Get101UIText(28);
                yield return StartCoroutine(HideGuide(2, () => { return UIManage.m_UIManageInstance.state == ViewState.UIMainGame; }));
                break;
            case 3:
                yield return StartCoroutine(ShowGuide(3, () => { return UIManage.m_UIManageInstance.state != ViewState.UIBuyGameItems; }));
                m_labContent.text = ConstDataHelp.Get101UIText(29);
                // The window is moved 45 units down while the buy-items screen is open and reset
                // to zero once the step ends.
                m_traTeachingWindow.localPosition = new Vector3(0f, -45f, 0f);
                // With the background collider off, the step ends on the first click reported by
                // any listener in the buy-items screen.
                m_objColliderBG.SetActive(false);
                m_bClick = false;
                // The handlers are added here and not removed in this class, so later clicks on
                // these listeners still set m_bClick.
                foreach (UIEventListener listener in UIManage.m_UIManageInstance.m_UIBuyGameItems.gameObject.GetComponentsInChildren<UIEventListener>())
                {
                    listener.onClick += OnClick;
                }
                yield return StartCoroutine(HideGuide(3, () => { return !m_bClick; }));
                m_traTeachingWindow.localPosition = Vector3.zero;
                break;
            case 4:
                // Finger only, no window; it shows once the buy-items screen is open and finishes
                // when that screen closes.
                yield return StartCoroutine(ShowGuide(4, () => { return UIManage.m_UIManageInstance.state != ViewState.UIBuyGameItems; }, m_fWaitTime, true, false));
                yield return StartCoroutine(HideGuide(4, () => { return UIManage.m_UIManageInstance.state == ViewState.UIBuyGameItems; }));
                break;
            case 5:
                yield return StartCoroutine(ShowGuide(5, () => { return UIManage.m_UIManageInstance.state != ViewState.UIMainGame; }));
                m_labContent.text = ConstDataHelp.Get101UIText(30);
                yield return StartCoroutine(HideGuide(5, () => { return UIManage.m_UIManageInstance.state == ViewState.UIMainGame; }));
                break;
            case 6:
                yield return StartCoroutine(ShowGuide(6, () => { return UIManage.m_UIManageInstance.state != ViewState.UISelectFriend; }));
                m_objColliderBG.SetActive(false);
                m_labContent.text = ConstDataHelp.Get101UIText(31);
                // Ends once a friend is selected, that is, when SelectIndex is no longer -1; the
                // background collider stays off until then.
                yield return StartCoroutine(HideGuide(6, () => { return UIManage.m_UIManageInstance.m_UISelectFriend.SelectIndex == -1; }));
                m_objColliderBG.SetActive(true);
                break;
            case 7:
                yield return StartCoroutine(ShowGuide(7, () => { return UIManage.m_UIManageInstance.state != ViewState.UISelectFriend; }));
                m_labContent.text = ConstDataHelp.Get101UIText(32);
                // Step 7 has no HideGuide, so TeachingNum stays 7 and the chain stops here;
                // DontDestroy continues from that saved value.
                m_objCollider[6].SetActive(true);
                StartCoroutine(ShowFingerAnimation(m_v3FingerPosition[6], m_v3FingerEulerAngles[6], true));
                yield break;
            case 8:
                // Polls every 0.5 s until the gameplay UI exists, then moves this object under its
                // plane at six times scale.
                while (MainManage.GetGamePlayUI() == null)
                {
                    yield return new WaitForSeconds(0.5f);
                }
                m_traCache.parent = MainManage.GetGamePlayUI().m_objPlane.transform;
                m_traCache.localScale = Vector3.one * 6f;
                m_traCache.localPosition = new Vector3(0f, 0f, -10f);
                Transform tra = MainManage.GetPlayerAI().transform.root;
                // tra is never reassigned, so the loop ends only when Unity's null check reports
                // that root object as destroyed.
                while (tra != null)
                {
                    yield return null;
                }
                m_labContent.text = ConstDataHelp.Get101UIText(33);
                m_objTeachingWindow.SetActive(true);
                Vector3 v3 = MainManage.GetPlayer().position;
                // The finger goes to the player's world position but keeps its own z.
                v3.z = m_traFinger.position.z;
                StartCoroutine(ShowFingerAnimation(v3, Vector3.zero, false));
                // Any press on the player control sets m_bIsPress through TeachPress; ContinueGame
                // removes this handler.
                m_listenerPlayer = UIEventListener.Get(MainManage.GetGamePlayUI().m_objControlPlayer);
                m_listenerPlayer.onPress += TeachPress;
                StartCoroutine(ContinueGame());
                yield break;
            case 9:
                yield return StartCoroutine(ShowGuide(9, () => { return UIManage.m_UIManageInstance.state != ViewState.UIMainGame; }));
                m_labContent.text = ConstDataHelp.Get101UIText(47);
                // The window is raised 150 units while step 9 waits and reset after it.
                m_objTeachingWindow.transform.localPosition = new Vector3(0f, 150f, 0f);
                yield return StartCoroutine(HideGuide(9, () => { return UIManage.m_UIManageInstance.state == ViewState.UIMainGame; }));
                m_objTeachingWindow.transform.localPosition = Vector3.zero;
                break;
            case 10:
                yield return StartCoroutine(ShowGuide(10, () => { return UIManage.m_UIManageInstance.state != ViewState.UIBuyRole; }));
                m_labContent.text = ConstDataHelp.Get101UIText(48);
                m_bClick = false;
                // Reads the current role's level and its level cap from table 20 to decide whether
                // the level-up button is offered.
                int nRoleID = SingletonSystem<GameData>.Instance.ActorData.UseRoleID;
                RoleData data = SingletonSystem<GameData>.Instance.GetRoleData(nRoleID);
                ROLE_SETTING attribute = ConstDataHelp.Get<ROLE_SETTING>(20, nRoleID);
                // Despite its name, bLevelMax is true while the role is below n_HIGH_LV. For
                // example, level 3 with a cap of 10 gives true, shows the cost and the level-up
                // button, and leaves m_nbLevelMax's target null.
                bool bLevelMax = data.Level < attribute.n_HIGH_LV;
                if (bLevelMax)
                {
                    int nUpgradeMoney = 0;
                    int nAddAP = 0;
                    // Fills the upgrade cost and the AP gain by ref; only the cost is shown.
                    ConstDataHelp.GetRoleLVData(nRoleID, (int)data.Level, ref nUpgradeMoney, ref nAddAP);
                    m_labMoney.text = nUpgradeMoney.ToString();
                }
                m_nbLevelMax.m_objTarget = bLevelMax ? null : m_objCache;
                m_objLeveUpButton.SetActive(bLevelMax);
                // Ends on a click, for example from LevelUp or Continue.
                yield return StartCoroutine(HideGuide(10, () => { return !m_bClick; }));
                break;
            case 11:
                // Like step 4: finger only, shown while the role screen is open and finished when
                // it closes.
                yield return StartCoroutine(ShowGuide(11, () => { return UIManage.m_UIManageInstance.state != ViewState.UIBuyRole; }, m_fWaitTime, true, false));
                yield return StartCoroutine(HideGuide(11, () => { return UIManage.m_UIManageInstance.state == ViewState.UIBuyRole; }));
                break;
            case 12:
                yield return StartCoroutine(ShowGuide(12, () => { return UIManage.m_UIManageInstance.state != ViewState.UIMainGame; }));
                m_labContent.text = ConstDataHelp.Get101UIText(49);
                m_bClick = false;
                yield return StartCoroutine(HideGuide(12, () => { return !m_bClick; }));
                break;
            case 13:
                // Waits 1 s, then keeps waiting while the double-play window is active or the view
                // is not the main game.
                yield return new WaitForSeconds(1f);
                GameObject uiDoublePlay = UIManage.m_UIManageInstance.m_UIDoublePlay.gameObject;
                m_objColliderBG.SetActive(false);
                yield return StartCoroutine(ShowGuide(13, () => { return uiDoublePlay.activeSelf || (UIManage.m_UIManageInstance.state != ViewState.UIMainGame); }));
                m_labContent.text = ConstDataHelp.Get101UIText(50);
                // The window stays 150 units up after this step; steps 14 and 15 do not reset it.
                m_objTeachingWindow.transform.localPosition = new Vector3(0f, 150f, 0f);
                yield return StartCoroutine(HideGuide(13, () => { return UIManage.m_UIManageInstance.state == ViewState.UIMainGame; }));
                break;
            case 14:
                m_objColliderBG.SetActive(false);
                yield return StartCoroutine(ShowGuide(14, () => { return UIManage.m_UIManageInstance.state != ViewState.UIMainGame; }));
                m_labContent.text = ConstDataHelp.Get101UIText(51);
                yield return StartCoroutine(HideGuide(14, () => { return UIManage.m_UIManageInstance.state == ViewState.UIMainGame; }));
                break;
            case 15:
                m_objColliderBG.SetActive(false);
                yield return StartCoroutine(ShowGuide(15, () => { return UIManage.m_UIManageInstance.state != ViewState.UIMainGame; }, 0.5f, false, true));
                m_labContent.text = ConstDataHelp.Get101UIText(52);
                m_bClick = false;
                // If the reward was already claimed, the tutorial closes after one click.
                // Otherwise a second text is shown, then the reward is requested, and the tutorial
                // closes. If the server reports failure, step 15 stays saved so it runs again.
                if (SingletonSystem<GameData>.Instance.ExtraData.ReceviedNoviceTeachingReward)
                {
                    yield return StartCoroutine(HideGuide(15, () => { return !m_bClick; }));
                    PlayerPrefs.SetInt("GuideSwitchOn", 0);
                    m_objCache.SetActive(false);
                }
                else
                {
                    // The first click swaps in the second text; a second click is then needed
                    // before HideGuide returns.
                    while (!m_bClick)
                    {
                        yield return null;
                    }
                    m_labContent.text = ConstDataHelp.Get101UIText(53);
                    m_bClick = false;
                    yield return StartCoroutine(HideGuide(15, () => { return !m_bClick; }));
                    // The result arrives in a callback, so the tutorial stays visible until the
                    // server answers.
                    Singleton<ServerResultManager>.Instance.ReceviedNoviceTeachingReward((bool state, object result) =>
                        {
                            if (state)
                            {
                                SingletonSystem<GameData>.Instance.ExtraData.ReceviedNoviceTeachingReward = true;
                                MainManage.GetAudioManage().PlayReceiveActivityAwardsSound();
                                PlayerPrefs.SetInt("GuideSwitchOn", 0);
                                m_objCache.SetActive(false);
                            }
                            else
                            {
                                PlayerPrefs.SetInt("TeachingNum", 15);
                                m_objCache.SetActive(false);
                            }
                        });
                }
                yield break;
            default:
                // An unknown saved number only logs; nothing is shown and the chain stops.
                Debug.Log("TeachingNum is Error: " + nNum);
                yield break;
        }
        // Reads the number HideGuide just saved; after step 2 this is 3, and step 3 runs in a new
        // coroutine.
        m_nTeachingNum = PlayerPrefs.GetInt("TeachingNum");
        StartCoroutine(Teaching(m_nTeachingNum));
    }

    /// <summary>
    /// Acts only when the saved step is 7 or 8. It keeps this object alive across scene loads,
    /// detaches it, saves 8, hides step 7's window, finger and collider, then runs the next number:
    /// a saved 7 runs step 8, and a saved 8 runs step 9.
    /// </summary>
    public void DontDestroy()
    {
        m_nTeachingNum = PlayerPrefs.GetInt("TeachingNum");
        if(m_nTeachingNum == 7 || m_nTeachingNum == 8)
        {
            DontDestroyOnLoad(m_objCache);
            m_traCache.parent = null;
            PlayerPrefs.SetInt("TeachingNum" , 8);
            m_nTeachingNum++;
            m_objTeachingWindow.SetActive(false);
            HideFingerAnimation();
            m_objCollider[6].SetActive(false);
            StartCoroutine(Teaching(m_nTeachingNum));
        }
    }

    /// <summary>
    /// isPressed is ignored, so both press and release events count.
    /// </summary>
    private void TeachPress(GameObject go , bool isPressed)
    {
        m_bIsPress = true;
    }

    /// <summary>
    /// Passes the level-up button to the role screen's ClickLevelUpButton by SendMessage, then
    /// counts this as the click that ends step 10.
    /// </summary>
    private void LevelUp()
    {
        UIManage.m_UIManageInstance.m_UIBuyRole.gameObject.SendMessage(
            "ClickLevelUpButton", m_objLeveUpButton);
        m_bClick = true;
    }

    /// <summary>
    /// Gives the player up to 3 s, or until the first press, then saves step 9, starts monster
    /// production for the start scene and uses item 1 if any is held.
    /// </summary>
    private IEnumerator ContinueGame()
    {
        float fTime = 0f;
        while(fTime < 3f && !m_bIsPress)
        {
            fTime += Time.deltaTime;
            yield return null;
        }
        m_listenerPlayer.onPress -= TeachPress;
        PlayerPrefs.SetInt("TeachingNum" , 9);
        MainManage.GetProductionManage().InitProductionMonster(MainManage.g_nStartSceneNum);
        Item magicBox = SingletonSystem<GameData>.Instance.GetItem(1);
        if (magicBox != null && magicBox.Count > 0)
        {
            // The count is read before the asynchronous call, and that number picks the effect: 2
            // adds a bomb and shows the fast item, 3 and 4 call OpenFastByServer with the middle
            // and high fast times, 5 shows the fast item, and any count adds the item's configured
            // score and experience.
            int nNum = magicBox.Count;
            Singleton<ServerResultManager>.Instance.UseItem(magicBox.ItemID, (bool state, object data) =>
            {
                if (state)
                {
                    switch (nNum)
                    {
                        case 2:
                            MainManage.GetGamePlayUI().m_gb.AddBombCount();
                            MainManage.GetGamePlayUI().m_ufi.ShowFastItem();
                            break;
                        case 3:
                            MainManage.GetGetdrop().OpenFastByServer(false, GameSetting.g_fMiddleFastTime);
                            break;
                        case 4:
                            MainManage.GetGetdrop().OpenFastByServer(false, GameSetting.g_fHighFastTime);
                            break;
                        case 5:
                            MainManage.GetGamePlayUI().m_ufi.ShowFastItem();
                            break;
                    }
                    STORE_ITEM_SETTING attibute = ConstDataHelp.Get<STORE_ITEM_SETTING>(28, magicBox.ItemID);
                    MainManage.GetGamePlayUI().AddScore(attibute.n_GET_SCORE);
                    MainManage.GetGamePlayUI().AddExp(attibute.n_GET_EXP);
                }
            });
        }
        else
        {
            // Without item 1, the fast item is shown directly.
            MainManage.GetGamePlayUI().m_ufi.ShowFastItem();
        }
        MainManage.GetGamePlayUI().m_iu.AddItemTime();
        // Destroying the tutorial object also stops its coroutines; with 9 saved, the next
        // StartTeaching resumes at step 9.
        Destroy(m_objCache);
    }
}
