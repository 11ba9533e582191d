/*
 * Runs a friendship-point lottery panel: a ring of eight item cells filled from server or cached
 * slot data, a runner marker that steps around the ring and stops on the cell the server awarded,
 * and decorative lights. Opening goes through OutInitializeGambling, which resets state and fills
 * the cells via InitializeItem. Dragging the play button downward calls PlayJoyRunner, which asks
 * the server to play; on success it starts the runner, which Update advances each frame until it
 * reaches mTarGirdId and calls OnGameComplete. The refresh button spends diamonds after a
 * confirmation box and refills the cells from the server. The flags mPlayGame, mRequestPlayGame
 * and mSucResponcePl are shared across these paths and block new plays, refreshes and closing
 * while a spin is pending or running.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Dravalix.MWKShareLib;

public class UIGambling : MonoBehaviour
{
    /// <summary>
    /// Number of cells in the ring. Grid indexes run 0 to 7, GetGirdID wraps 7 back to 0, and slot
    /// lists are read by index up to this count.
    /// </summary>
    private const int MAX_ITEM_COUNT = 8;
    /// <summary>
    /// Seconds between runner steps when a spin starts, and the cap the slowing phase climbs back
    /// to. Update compares elapsed time against mSpeed, so a larger value means a slower runner.
    /// </summary>
    private const float INITIAL_VELOCITY = 0.8f;
    private const string DARK_LIGHT_SPNAME = "tex_DarkLightBulb";
    private const string BRIGHT_LIGHT_SPNAME = "tex_BrightLightBulb";
    /// <summary>
    /// Seconds between random light patterns in ChangeLight.
    /// </summary>
    private const float CHANGE_LIGHT_DELAY = 0.3f;
    /// <summary>
    /// Seconds each all-bright or all-dark phase lasts in the end-of-spin flash.
    /// </summary>
    private const float CHANGE_LIGHTS_UPDOWN_TIME = 0.5f;
    /// <summary>
    /// Arrow animator speed set while idle and again after each spin.
    /// </summary>
    private const float ARROW_BEGIN_SPEED = 0.75f;
    private const float ARROW_RUN_SPEED = 3f;

    public UILabel mLabTotalFrindShip = null;
    public UILabel mLabOnceFriendShip = null;
    public UILabel mLabFriendShipCountDown = null;

    public NguiButton mBtnUpdate = null;
    public NguiButton mBtnPlay = null;
    public NguiButton mBtnBack = null;

    /// <summary>
    /// Icon material groups, chosen by item id range in InitializeGird: ids 0-7, 8-10, 11-12, 13-18
    /// and 19-28 pick from the item, prop, buff, role chip and pet chip arrays respectively.
    /// </summary>
    public Material[] mMatItemIcon = null;
    public Material[] mMatPropItemIcon = null;
    public Material[] mMatBuffItemIcon = null;
    public Material[] mMatPetChipIcon = null;
    public Material[] mMatRoleChipIcon = null;
    /// <summary>
    /// Per-cell icon and count widgets, indexed by grid id. The icon positions also decide where
    /// the runner and the luck highlight are placed.
    /// </summary>
    public UITexture[] mTexItemIcon = null;
    public UILabel[] mLabItemCount = null;
    /// <summary>
    /// Highlight shown over the winning cell. Its parent object is what gets moved and toggled.
    /// </summary>
    public UISprite mLuckTipBrightSp;

    /// <summary>
    /// Runner for the current spin. It is created on the first successful play, reused afterwards,
    /// and destroyed when the panel closes.
    /// </summary>
    private JoyRunner mCurJoyRunner = null;
    public GameObject mobjJoyRunner = null;
    /// <summary>
    /// Grid index the runner must stop on. GetServerTarItemId sets it from the server reward, and
    /// the result text is built from it.
    /// </summary>
    private int mTarGirdId = 0;
    private bool mPlayGame = false;
    /// <summary>
    /// Steps taken in the current spin. Update uses it to choose the speed-up, cruise and slow-down
    /// phases, and OnGameComplete resets it.
    /// </summary>
    private int mTotalRunCount = 0;
    /// <summary>
    /// Time.time of the last runner step.
    /// </summary>
    private float mCurRunTime = 0;

    public UILabel mLabShow = null;

    /// <summary>
    /// Diamond cost of a refresh. IsDiamandEnough loads it, and the confirmation text then shows
    /// it.
    /// </summary>
    private int UpdateNeedDiammandCount = 0;
    public GameObject mObjItemParent = null;

    /// <summary>
    /// Time.time of the last random light pattern.
    /// </summary>
    private float mLastChangeLightTime = 0f;

    /// <summary>
    /// True while the all-lights flash coroutine runs; ChangeLight skips its random patterns until
    /// it clears.
    /// </summary>
    private bool mEnterLightsUpStyle = false;
    /// <summary>
    /// Which state the flash sets next. It is not reset between flashes, so after five toggles the
    /// next flash starts with the opposite state.
    /// </summary>
    private bool mLightsUp = false;
    private int mLightChangeNum = 0;
    private float mLastLightUPDownTime = 0;
    public UISprite[] mLeftSpLight = null;
    public UISprite[] mRightSpLight = null;

    public Animator mAnimArrow;
    public Animator mAnimTieRod;

    /// <summary>
    /// Pointer heights for the pull gesture. A begin value of 0 means no drag start has been
    /// recorded yet.
    /// </summary>
    private float mBeginPosY = 0f;
    private float mEndPosY = 0f;
    /// <summary>
    /// Set once the server has accepted a play and the spin is starting; OnDrag ignores input until
    /// OnGameComplete clears it.
    /// </summary>
    private bool mSucResponcePl = false;

    /// <summary>
    /// exchange the enum type and the bracket enum type
    /// </summary>
    public enum ItemTypeID
    {
        /// <summary>
        /// These values serve as mItemId throughout: InitializeGird picks icon materials by ranges
        /// of these numbers, and GetCompleteItemName looks up names by them. The values 3 and 7
        /// have no member.
        /// </summary>
        GoldCoin = 0,
        Bottle = 1,
        Diamond = 2,
        RoleOfDebris = 4,
        PetOfPieces = 5,
        ExperienceValue = 6,
        GoddessOfWaterBomb = 8,
        IntermediateSwiftnessPotion = 9,
        SeniorSwiftnessPotion = 10,
        ProlongedPropTime = 11,
        DoubleGoldCOINS = 12,
        LittleSoldierPuzzle = 13,
        LittlePrincessPuzzle = 14,
        LittlePrincePuzzle = 15,
        LittleHagPuzzle = 16,
        LittleInventorPuzzle = 17,
        LittleMermaidPuzzle = 18,
        YangPuzzle = 19,
        HeMaPuzzle = 20,
        QEPuzzle = 21,
        LangPuzzle = 22,
        XiangPuzzle = 23,
        XiongPuzzle = 24,
        SongShuPuzzle = 25,
        ShiZiPuzzle = 26,
        MaoPuzzle = 27,
        FeiMaPuzzle = 28,
    };

    /// <summary>
    /// One cell's content: the item id from ItemTypeID, the count from the slot's Num, and the grid
    /// index it sits at.
    /// </summary>
    private class GamblingItem
    {
        public int mItemId;
        public int mItemCount;
        public int mGirdId;
    };

    /// <summary>
    /// Cells keyed by grid index, rebuilt from scratch each time InitializeItem runs.
    /// </summary>
    private Dictionary<int, GamblingItem> mDicGamblingItems = new Dictionary<int, GamblingItem>();

    /// <summary>
    /// Friendship points each play costs. The 5 here is replaced in Awake by the value from the
    /// constants table.
    /// </summary>
    private int NEED_FRINEDSHIPPOINT_ONCE = 5;

    /// <summary>
    /// Restarts the tie-rod animator at its wait state with play set and plays its sound; used when
    /// a play request succeeds.
    /// </summary>
    private void PlayAnimTieRod()
    {
        mAnimTieRod.Play("wait");
        mAnimTieRod.SetBool("play", true);
        MainManage.GetAudioManage().PlayTieRodSound();
    }

    /// <summary>
    /// Puts the tie-rod back at wait with play cleared, its resting pose.
    /// </summary>
    private void PrePlayAnimTieRod()
    {
        mAnimTieRod.Play("wait");
        mAnimTieRod.SetBool("play", false);
    }

    /// <summary>
    /// Restarts the arrow animation at wait with play set and the given playback speed.
    /// </summary>
    private void PlayAnimTieRodArrow(float speed)
    {
        mAnimArrow.Play("wait");
        mAnimArrow.SetBool("play", true);
        SetAnimSpeed(mAnimArrow, speed);

    }

    private void SetAnimSpeed(Animator animator, float speed)
    {
        animator.speed = speed;
    }

    /// <summary>
    /// Waits the given number of seconds, then runs the callback if there is one. Because it is a
    /// coroutine on this component, it does not resume if the object is deactivated or destroyed
    /// before the delay ends.
    /// </summary>
    private IEnumerator IEAnimCallBack(float time, System.Action animCallback)
    {
        yield return new WaitForSeconds(time);
        if (animCallback != null)
        {
            animCallback();
        }
    }

    /// <summary>
    /// Schedules a delayed callback without blocking the caller. Several can be pending at once, as
    /// in PlayJoyRunner with its 0.5 and 1 second delays.
    /// </summary>
    private void PlayAnimCallBack(float time, System.Action animCallback)
    {
        StartCoroutine(IEAnimCallBack(time, animCallback));
    }

    /// <summary>
    /// Loads the per-play cost and shows it on the cost label and as the "-N" popup text. Then
    /// hooks up the three buttons and sets the tie-rod animation speed to 2.
    /// </summary>
    void Awake()
    {
        NEED_FRINEDSHIPPOINT_ONCE = ConstDataHelp.GetIntValue(ENUM_VARIABLE_INTEGER.LOTTERY_FRIENDSHIP_ONECE);
        if (mLabOnceFriendShip != null)
        {
            mLabOnceFriendShip.text = NEED_FRINEDSHIPPOINT_ONCE.ToString();
            // The popup label is only written when the cost label is assigned.
            mLabFriendShipCountDown.text = "-" + NEED_FRINEDSHIPPOINT_ONCE.ToString();

        }
        InitializeBtn();

        mAnimTieRod.speed = 2;

    }

    /// <summary>
    /// Entry point when the panel is shown. Hides any leftover result text and clears the play
    /// flags so a new spin can start. Then resets the animations and the friendship total, and
    /// fills the cells from cache or server.
    /// </summary>
    public void OutInitializeGambling()
    {
        if (mLabShow != null)
        {
            mLabShow.text = string.Empty;
            mLabShow.transform.parent.gameObject.SetActive(false);
        }

        mPlayGame = false;

        mRequestPlayGame = false;

        InitializeAnim();
        InitlializeLab();

        GetItemsDataFromServer();
    }

    /// <summary>
    /// Disables the tie-rod animator after setting it to rest, and starts the arrow at its idle
    /// speed. Runs on open and again when a spin starts.
    /// </summary>
    void InitializeAnim()
    {
        this.mAnimTieRod.enabled = false;
        PrePlayAnimTieRod();
        PlayAnimTieRodArrow(ARROW_BEGIN_SPEED);
    }

    void EnableAnim()
    {
        this.mAnimTieRod.enabled = true;
        PlayAnimTieRod();
    }

    /// <summary>
    /// The buttons call back into this component by method name: refresh and back on click, play on
    /// drag. Renaming those methods breaks the buttons.
    /// </summary>
    private void InitializeBtn()
    {
        InitNguiBtn(mBtnUpdate, "UpdateItemUI");
        InitNguiBtn(mBtnPlay, "OnDrag", Vector2.zero);
        InitNguiBtn(mBtnBack, "CloseGamblingBounce");
    }

    /// <summary>
    /// Stores this GameObject and the click method name on the button, then shows the button; a
    /// missing button is skipped.
    /// </summary>
    private void InitNguiBtn(NguiButton btn,string methodName)
    {
        if (btn != null)
        {
            btn.m_objTarget = gameObject;
            btn.m_strOnClick = methodName;

            btn.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Same as the click version, but fills in the drag handler name instead.
    /// </summary>
    private void InitNguiBtn(NguiButton btn, string methodName,Vector2 detal)
    {
        if (btn != null)
        {
            btn.m_objTarget = gameObject;
            btn.m_strOnDrag = methodName;

            btn.gameObject.SetActive(true);

        }
    }

    /// <summary>
    /// Shows the player's current friendship points. Called again after a play and after a refresh
    /// so the total shows what was spent.
    /// </summary>
    void InitlializeLab()
    {
        mLabTotalFrindShip.text = SingletonSystem<GameData>.Instance.ActorFriendData.FriendPoint.ToString();
    }

    /// <summary>
    /// Pull gesture on the play button. The first drag event records the starting height, and once
    /// the pointer is more than 5 units below it a play is attempted. Example: start at y 300 and
    /// current y 294 gives 6 &gt; 5, so PlayJoyRunner runs. Later drag events may call it again,
    /// and its own guards turn those calls away.
    /// </summary>
    void OnDrag()
    {
        if (mSucResponcePl)
        {
            return;
        }

        if (mBeginPosY == 0)
        {
            mBeginPosY = Input.mousePosition.y;
        }

        mEndPosY = Input.mousePosition.y;

        if (mBeginPosY - mEndPosY > 5f)
        {
            PlayJoyRunner();
        }
    }

    /// <summary>
    /// Refresh button, refused while a play is pending or running. The diamond check must come
    /// before the text is built, because it loads UpdateNeedDiammandCount, which the template
    /// receives. A failed check opens its own prompt box instead.
    /// </summary>
    void UpdateItemUI()
    {
        if (mPlayGame || mRequestPlayGame)
        {
            return;
        }

        if (!IsDiamandAndCostNumberEnough())
        {
            return;
        }

        if (mPlayGame)
        {
            return;
        }

        // Puts the cost into a text template from the UI text table before showing the
        // confirmation.
        string text = ConstDataHelp.Get101UIText(16);
        text = ConstDataHelp.ParseString(text, UpdateNeedDiammandCount);
        OpenConfirmUpdatePromptBox(text);
    }

    /// <summary>
    /// Back button, ignored during a spin. Stops the light flash, destroys the runner instance and
    /// frees unused assets, then asks the main game UI to close the panel.
    /// </summary>
    void CloseGamblingBounce()
    {
        if (mPlayGame)
        {
            return;
        }

        ResetLight();

        if (mCurJoyRunner != null)
        {
            // Destroying the instance, then unloading unused assets and collecting garbage, frees
            // the runner's resources. Skipped when no spin has happened yet.
            GameObject.Destroy(mCurJoyRunner.mObjJoyRunner);
            mCurJoyRunner = null;

            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }

        UIManage.m_UIManageInstance.m_UIMainGame.CloseGamblingBounce();
    }

    /// <summary>
    /// Converts a server slot into a cell item. The slot type chooses the family, and for gains,
    /// items and chips the slot ID chooses the member. Role chip IDs 101-106 map to 13-18 and pet
    /// chip IDs 201-210 map to 19-28, the same chip IDs GetCompleteItemName uses. An ID with no
    /// case leaves mItemId at 0, the gold coin; only the gain and item families log a warning for
    /// it.
    /// </summary>
    private GamblingItem FriendSlotTypeToItem(FriendSlot curSlot)
    {
        GamblingItem gamblingItem = new GamblingItem();

        switch (curSlot.Type)
        {
            case FriendSlotType.EXP:
                {
                    gamblingItem.mItemId = (int)ItemTypeID.ExperienceValue;
                }
                break;
            case FriendSlotType.EP:
                {
                    gamblingItem.mItemId = (int)ItemTypeID.Bottle;
                }
                break;
            case FriendSlotType.GAIN:
                {
                    switch (curSlot.ID)
                    {
                        case 1:
                            {
                                gamblingItem.mItemId = (int)ItemTypeID.ProlongedPropTime;
                            }
                            break;
                        case 2:
                            {
                                gamblingItem.mItemId = (int)ItemTypeID.DoubleGoldCOINS;
                            }
                            break;
                        default:
                            {
                                Debug.LogWarning("wps data is wrong!");
                            }
                            break;
                    }
                }
                break;
            case FriendSlotType.GEM:
                {
                    gamblingItem.mItemId = (int)ItemTypeID.Diamond;
                }
                break;

            case FriendSlotType.Gold:
                {
                    gamblingItem.mItemId = (int)ItemTypeID.GoldCoin;
                }
                break;
            case FriendSlotType.Item:
                {
                    switch (curSlot.ID)
                    {
                        case 2:
                            {
                                gamblingItem.mItemId = (int)ItemTypeID.GoddessOfWaterBomb;
                            }
                            break;
                        case 3:
                            {
                                gamblingItem.mItemId = (int)ItemTypeID.IntermediateSwiftnessPotion;
                            }
                            break;
                        case 4:
                            {
                                gamblingItem.mItemId = (int)ItemTypeID.SeniorSwiftnessPotion;
                            }
                            break;
                        default:
                            {
                                Debug.LogWarning("wps data is wrong!");
                            }
                            break;
                    }
                }
                break;
            case FriendSlotType.RoleChip:
                {
                    {
                        switch (curSlot.ID)
                        {
                            case 101:
                                {
                                    gamblingItem.mItemId = (int)ItemTypeID.LittleSoldierPuzzle;
                                }
                                break;
                            case 102:
                                {
                                    gamblingItem.mItemId = (int)ItemTypeID.LittlePrincessPuzzle;
                                }
                                break;
                            case 103:
                                {
                                    gamblingItem.mItemId = (int)ItemTypeID.LittlePrincePuzzle;
                                }
                                break;
                            case 104:
                                {
                                    gamblingItem.mItemId = (int)ItemTypeID.LittleHagPuzzle;
                                }
                                break;
                            case 105:
                                {
                                    gamblingItem.mItemId = (int)ItemTypeID.LittleInventorPuzzle;
                                }
                                break;
                            case 106:
                                {
                                    gamblingItem.mItemId = (int)ItemTypeID.LittleMermaidPuzzle;
                                }
                                break;
                        }
                    }
                }
                break;
            case FriendSlotType.PetChip:
                {
                    {
                        switch (curSlot.ID)
                        {
                            case 201:
                                {
                                    gamblingItem.mItemId = (int)ItemTypeID.YangPuzzle;
                                }
                                break;
                            case 202:
                                {
                                    gamblingItem.mItemId = (int)ItemTypeID.HeMaPuzzle;
                                }
                                break;
                            case 203:
                                {
                                    gamblingItem.mItemId = (int)ItemTypeID.QEPuzzle;
                                }
                                break;
                            case 204:
                                {
                                    gamblingItem.mItemId = (int)ItemTypeID.LangPuzzle;
                                }
                                break;
                            case 205:
                                {
                                    gamblingItem.mItemId = (int)ItemTypeID.XiangPuzzle;
                                }
                                break;
                            case 206:
                                {
                                    gamblingItem.mItemId = (int)ItemTypeID.XiongPuzzle;
                                }
                                break;
                            case 207:
                                {
                                    gamblingItem.mItemId = (int)ItemTypeID.SongShuPuzzle;
                                }
                                break;
                            case 208:
                                {
                                    gamblingItem.mItemId = (int)ItemTypeID.ShiZiPuzzle;
                                }
                                break;
                            case 209:
                                {
                                    gamblingItem.mItemId = (int)ItemTypeID.MaoPuzzle;
                                }
                                break;
                            case 210:
                                {
                                    gamblingItem.mItemId = (int)ItemTypeID.FeiMaPuzzle;
                                }
                                break;
                        }
                    }
                }
                break;
        }
        // The count always comes from the slot, whatever the type.
        gamblingItem.mItemCount = curSlot.Num;

        return gamblingItem;
    }

    /// <summary>
    /// Maps a numeric item id back to the enum. Ids 3 and 7, and anything outside 0-28, come back
    /// as Bottle, the starting value.
    /// </summary>
    private ItemTypeID GetItemType(GamblingItem item)
    {
        ItemTypeID eBracket = ItemTypeID.Bottle;
        switch (item.mItemId)
        {
            case 0:
                {
                    eBracket = ItemTypeID.GoldCoin;
                }
                break;
            case 1:
                {
                    eBracket = ItemTypeID.Bottle;
                }
                break;
            case 2:
                {
                    eBracket = ItemTypeID.Diamond;
                }
                break;
            case 3:
                {

                }
                break;
            case 4:
                {
                    eBracket = ItemTypeID.RoleOfDebris;
                }
                break;
            case 5:
                {
                    eBracket = ItemTypeID.PetOfPieces;
                }
                break;
            case 6:
                {
                    eBracket = ItemTypeID.ExperienceValue;
                }
                break;
            case 7:
                {
                }
                break;
            case 8:
                {
                    eBracket = ItemTypeID.GoddessOfWaterBomb;
                }
                break;
            case 9:
                {
                    eBracket = ItemTypeID.IntermediateSwiftnessPotion;
                }
                break;
            case 10:
                {
                    eBracket = ItemTypeID.SeniorSwiftnessPotion;
                }
                break;
            case 11:
                {
                    eBracket = ItemTypeID.ProlongedPropTime;
                }
                break;
            case 12:
                {
                    eBracket = ItemTypeID.DoubleGoldCOINS;
                }
                break;
            case 13:
                {
                    eBracket = ItemTypeID.LittleSoldierPuzzle;
                }
                break;
            case 14:
                {
                    eBracket = ItemTypeID.LittlePrincessPuzzle;
                }
                break;
            case 15:
                {
                    eBracket = ItemTypeID.LittlePrincePuzzle;
                }
                break;
            case 16:
                {
                    eBracket = ItemTypeID.LittleHagPuzzle;
                }
                break;
            case 17:
                {
                    eBracket = ItemTypeID.LittleInventorPuzzle;
                }
                break;
            case 18:
                {
                    eBracket = ItemTypeID.LittleMermaidPuzzle;
                }
                break;
            case 19:
                {
                    eBracket = ItemTypeID.YangPuzzle;
                }
                break;
            case 20:
                {
                    eBracket = ItemTypeID.HeMaPuzzle;
                }
                break;
            case 21:
                {
                    eBracket = ItemTypeID.QEPuzzle;
                }
                break;
            case 22:
                {
                    eBracket = ItemTypeID.LangPuzzle;
                }
                break;
            case 23:
                {
                    eBracket = ItemTypeID.XiangPuzzle;
                }
                break;
            case 24:
                {
                    eBracket = ItemTypeID.XiongPuzzle;
                }
                break;
            case 25:
                {
                    eBracket = ItemTypeID.SongShuPuzzle;
                }
                break;
            case 26:
                {
                    eBracket = ItemTypeID.ShiZiPuzzle;
                }
                break;
            case 27:
                {
                    eBracket = ItemTypeID.MaoPuzzle;
                }
                break;
            case 28:
                {
                    eBracket = ItemTypeID.FeiMaPuzzle;
                }
                break;
        }

        return eBracket;
    }

    /// <summary>
    /// Uses the locally saved slot list unless LocalPlayerprefsData says a server load is due.
    /// </summary>
    private void GetItemsDataFromServer()
    {
        if (LocalPlayerprefsData.IsNeedToLoadGamblingServerData())
        {
            GetDataFromServer();
        }
        else
        {
            InitializeItem(LocalPlayerprefsData.GetGalingListData());
        }
    }

    /// <summary>
    /// Requests the lottery slots. On success the cells show FriendGameData.SlotList in server
    /// order, and each slot is saved with its index as grid id. The server's last update time is
    /// also stored so later opens can reuse the cache. A failed request changes nothing on screen.
    /// </summary>
    private void GetDataFromServer()
    {
        Singleton<ServerResultManager>.Instance.GetFriendLotteryData((state, datas) =>
        {
            if (state)
            {
                InitializeItem(SingletonSystem<GameData>.Instance.FriendGameData.SlotList);
                int girdId = 0;
                foreach (var SlotListData in SingletonSystem<GameData>.Instance.FriendGameData.SlotList)
                {
                    LocalPlayerprefsData.SaveItemData(girdId, SlotListData.ID, SlotListData.Num, SlotListData.Type);
                    girdId++;

                }


                LocalPlayerprefsData.SaveCurLoadGamblingDataTime(SingletonSystem<GameData>.Instance.FriendGameData.LastUpdateTime);
            }


        });
    }

    /// <summary>
    /// Runs after the paid refresh is confirmed. The server's new slots are shown in the order
    /// LocalPlayerprefsData.GetRndList returns for indexes 0-7, so SlotList needs at least eight
    /// entries. They are saved in the server's own order.
    /// </summary>
    private void UpdateItemsDataFromServer()
    {

        Singleton<ServerResultManager>.Instance.RefreshFriendLottery((state, datas) =>
        {

            if (state)
            {
                List<FriendSlot> friendSlotList = new List<FriendSlot>();
                List<int> CurRndList = new List<int>();
                for (int i = 0; i < MAX_ITEM_COUNT; i++)
                {
                    CurRndList.Add(i);
                }

                // Example: if this returns [3, 0, ...], cell 0 shows SlotList[3] and cell 1 shows
                // SlotList[0].
                CurRndList = LocalPlayerprefsData.GetRndList(CurRndList);
                foreach (var item in CurRndList)
                {
                    friendSlotList.Add(SingletonSystem<GameData>.Instance.FriendGameData.SlotList[item]);
                }

                InitializeItem(friendSlotList);
                int girdId = 0;

                foreach (var SlotListData in SingletonSystem<GameData>.Instance.FriendGameData.SlotList)
                {


                    LocalPlayerprefsData.SaveItemData(girdId, SlotListData.ID, SlotListData.Num, SlotListData.Type);
                    girdId++;

                }

            }


        });
    }


    /// <summary>
    /// Confirm handler of the refresh box. Brings the cells back, refreshes the points label and
    /// sends the refresh request. Also hides the win highlight, since the old winning cell no
    /// longer applies.
    /// </summary>
    private void UpdateItemUISucess()
    {
        ActiveItems();
        InitlializeLab();

        UpdateItemsDataFromServer();

        FadeOutTipSprite(mLuckTipBrightSp);
    }

    /// <summary>
    /// Confirm handler when diamonds are short: shows the cells again and opens the diamond shop.
    /// </summary>
    private void ChangeUIToBuyDiammand()
    {
        ActiveItems();
        UIManage.m_UIManageInstance.ShowBuyDiamond();

    }

    private void ChangeUIToUpgradeVIP()
    {
        ActiveItems();
    }

    /// <summary>
    /// Restores what HideItems hid. The runner and the luck highlight are touched only when a
    /// runner exists, which needs at least one spin.
    /// </summary>
    private void ActiveItems()
    {
        NGUITools.SetActive(this.mObjItemParent, true);

        if (mCurJoyRunner != null)
        {
            NGUITools.SetActive(mCurJoyRunner.mObjJoyRunner, true);
            NGUITools.SetActive(this.mLuckTipBrightSp.transform.parent.gameObject, true);
        }
    }

    /// <summary>
    /// Hides the cells, runner, luck highlight and result label so a message box has the screen.
    /// Each box's buttons lead back through ActiveItems.
    /// </summary>
    private void HideItems()
    {
        if (mCurJoyRunner != null)
        {
            NGUITools.SetActive(this.mLabShow.transform.parent.gameObject, false);
            NGUITools.SetActive(mCurJoyRunner.mObjJoyRunner, false);
            NGUITools.SetActive(this.mLuckTipBrightSp.transform.parent.gameObject, false);

        }

        NGUITools.SetActive(this.mObjItemParent, false);
    }

    /// <summary>
    /// Cancel handler shared by all three prompt boxes.
    /// </summary>
    void CloseBounce()
    {
        ActiveItems();
    }

    /// <summary>
    /// Checks the player can pay for one play. If not, shows a text message in mLabShow, which
    /// fades in and later fades out through OnFinishedFadeColor.
    /// </summary>
    bool IsFriendShipEnough()
    {
        if (SingletonSystem<GameData>.Instance.ActorFriendData.FriendPoint < NEED_FRINEDSHIPPOINT_ONCE)
        {
            string text = ConstDataHelp.Get101UIText(14);

            ShowCompleteResult(mLabShow, true, 1.0f, "OnFinishedFadeColor", text);

            return false;
        }

        return true;
    }

    /// <summary>
    /// Short-circuits, so the refresh limit is checked only when diamonds suffice and at most one
    /// prompt box opens.
    /// </summary>
    bool IsDiamandAndCostNumberEnough()
    {
        if (!IsDiamandEnough() || !IsUpdateCostNumberEnough())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Reloads the cost from the constants table on every call, compares it with the gem balance,
    /// and opens the buy-diamond prompt if the player is short.
    /// </summary>
    bool IsDiamandEnough()
    {
        //Get the data from const data table!
        UpdateNeedDiammandCount = ConstDataHelp.GetIntValue(1, 24, "n_VALUE_VARIABLE");
        if (SingletonSystem<GameData>.Instance.ActorData.Gem < UpdateNeedDiammandCount)
        {
            string text = ConstDataHelp.Get101UIText(5);

            OpenDiammandNotEnoughPromptBox(text);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Refuses a refresh once FriendLotteryRefreshCount exceeds 9999 and opens the alternative
    /// prompt.
    /// </summary>
    bool IsUpdateCostNumberEnough()
    {
        if (SingletonSystem<GameData>.Instance.ActorFriendData.FriendLotteryRefreshCount > 9999)
        {
            string text = ConstDataHelp.Get101UIText(18);

            OpenCountNotEnough(text);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Hides the panel contents and queues a two-button box: the first button runs CloseBounce, the
    /// second runs the refresh.
    /// </summary>
    private void OpenConfirmUpdatePromptBox(string text)
    {
        HideItems();

        MainManage.GetMessageBoxManager().AddNewMessage(
            string.Empty,
            text,
              new string[] { "取消", "确定" },
            new System.Action[] { CloseBounce, UpdateItemUISucess },
            MessageBoxManager.MessageType.Normal);
    }

    /// <summary>
    /// Same layout as the confirmation box, with the second button going to the diamond shop.
    /// </summary>
    private void OpenDiammandNotEnoughPromptBox(string text)
    {
        HideItems();
        MainManage.GetMessageBoxManager().AddNewMessage("", text,
         new string[] { "取消", "确定" },
            new System.Action[] { CloseBounce, ChangeUIToBuyDiammand }, MessageBoxManager.MessageType.Normal);
    }

    /// <summary>
    /// Here the second button only shows the items again.
    /// </summary>
    private void OpenCountNotEnough(string text)
    {
        HideItems();
        MainManage.GetMessageBoxManager().AddNewMessage("", text,
            new string[] { "取消", "确定" },
            new System.Action[] { CloseBounce, ChangeUIToUpgradeVIP }, MessageBoxManager.MessageType.Normal);
    }

    /// <summary>
    /// Rebuilds the cells from a slot list: list position i becomes grid id i and uses the i-th
    /// icon and label, so the list must not be longer than those arrays. A list shorter than eight
    /// leaves the remaining cells showing their old content with no dictionary entry.
    /// </summary>
    private void InitializeItem(List<FriendSlot> friendslotdata)
    {
        mDicGamblingItems.Clear();

        for (int i = 0; i < friendslotdata.Count; i++)
        {
            GamblingItem item = new GamblingItem();
            item = FriendSlotTypeToItem(friendslotdata[i]);
            item.mItemCount = friendslotdata[i].Num;

            InitializeGird(mLabItemCount[i], mTexItemIcon[i], item);
            item.mGirdId = i;
            mDicGamblingItems.Add(item.mGirdId, item);
        }
    }

    /// <summary>
    /// Initializes the grid. the arrays of mats are in order of the
    /// gamble materials, and the item id picks the mat from its group;
    /// for example the gold coin mat corresponds to 0, and the bottle 
    /// mat(padding skin) corresponds to 1 and diamond mat corresponds 
    /// to 2.
    /// </summary>
    /// <param name="lab">Count label.</param>
    /// <param name="tex">Tex.</param>
    /// <param name="item">Item.</param>
    private void InitializeGird(UILabel lab, UITexture tex, GamblingItem item)
    {
        lab.text = item.mItemCount.ToString();

        // The id range picks the material group and the offset inside it. Example: id 15 falls in
        // 13-18, so it uses mMatRoleChipIcon[2]; id 9 uses mMatPropItemIcon[1]; id 6 uses
        // mMatItemIcon[6]. Ids of 29 and above log an error and keep the old material.
        if (item.mItemId < 8)
        {
            tex.material = mMatItemIcon[item.mItemId];
        }
        else if (item.mItemId < 11)
        {
            tex.material = mMatPropItemIcon[item.mItemId - 8];
        }
        else if (item.mItemId < 13)
        {
            tex.material = mMatBuffItemIcon[item.mItemId - 11];
        }
        else if (item.mItemId < 19)
        {
            tex.material = mMatRoleChipIcon[item.mItemId - 13];
        }
        else if (item.mItemId < 29)
        {
            tex.material = mMatPetChipIcon[item.mItemId - 19];
        }
        else
        {
            Debug.LogError("the item id is wrong!");
        }

    }

    /// <summary>
    /// Builds the indexes 0-7 and returns them in random order.
    /// </summary>
    private List<int>  PutEachItemInToGrid()
    {
        List<int> rndItemInGridList = new List<int>();
        for (int i = 0; i < MAX_ITEM_COUNT; i++)
        {
            rndItemInGridList.Add(i);
        }

        rndItemInGridList = GetRndList(rndItemInGridList);

        return rndItemInGridList;

    }

    /// <summary>
    /// Shuffles by drawing without replacement: each pass picks a random remaining element, appends
    /// it and removes it, so the argument list ends up empty. Example: from [0, 1, 2], picking
    /// index 1, then 0, then 0 gives [1, 0, 2].
    /// </summary>
    private List<int> GetRndList(List<int> listorigine)
    {
        List<int> rndItemInGridList = new List<int>();

        while (listorigine.Count > 0)
        {

            int i = UnityEngine.Random.Range(0, listorigine.Count);
            rndItemInGridList.Add(listorigine[i]);
            listorigine.RemoveAt(i);

        }
        return rndItemInGridList;
    }

    /// <summary>
    /// Each frame refreshes the lights. While a spin runs, it moves the runner one cell whenever
    /// the time since the last step exceeds mSpeed. The spin has three phases by step count:
    /// speeding up for the first four steps, a fixed 0.125-second pace up to step 28, then slowing
    /// down. Once it lands on the target cell, the completion callback fires instead of a step.
    /// </summary>
    void Update()
    {
        ChangeLight();
        if (!mPlayGame)
        {
            return;
        }

        if (Time.time - mCurRunTime > mCurJoyRunner.mSpeed)
        {
            mTotalRunCount++;

            // Steps 1-4 take 0.2 off the interval while it is above 0.125, giving 0.8, 0.6, 0.4,
            // 0.2, then about 0; step 5 replaces that with 0.125.
            if (mTotalRunCount <= 4)
            {
                if (mCurJoyRunner.mSpeed > 0.125f)
                {
                    mCurJoyRunner.mSpeed -= 0.2f;
                }

            }
            else if (mCurJoyRunner.mSpeed != 0.125f)
            {
                // Steps 5 to 28 run at one step every 0.125 seconds.
                if (mTotalRunCount <= 4 * 7)
                {
                    mCurJoyRunner.mSpeed = 0.125f;
                }
            }


            if (mTotalRunCount > 4 * 7)
            {
                if (mCurJoyRunner.GetCurSpeedType != JoyRunner.SpeedType.DownSpeed)
                {
                    // Slowing starts only when the target is far enough ahead: target minus
                    // current is 4 or more, or between -3 and -1. Example: current 5 and target 2
                    // give -3, so slowing begins with five steps to go (6, 7, 0, 1, 2). Current 5
                    // and target 7 give 2, so the runner keeps cruising around the ring until a
                    // later step qualifies.
                    int count = mCurJoyRunner.mNumberOfTarItemPoint - mCurJoyRunner.mCurNumberOfItemPoint;
                    if (count >= 4 || (count < 0 && count > -4))
                    {
                        mCurJoyRunner.GetCurSpeedType = JoyRunner.SpeedType.DownSpeed;
                    }
                }

                if (mCurJoyRunner.GetCurSpeedType == JoyRunner.SpeedType.DownSpeed)
                {
                    // While slowing, reaching the target ends the spin without another step. Until
                    // then each step adds 0.2 seconds while the interval is below
                    // INITIAL_VELOCITY, so 0.125 grows to 0.325, 0.525, 0.725 and 0.925 and stays
                    // there.
                    if (mCurJoyRunner.mCurNumberOfItemPoint == mCurJoyRunner.mNumberOfTarItemPoint)
                    {
                        mCurJoyRunner.mDelOnRunnerComplete();
                        return;
                    }
                    else if (mCurJoyRunner.mSpeed < INITIAL_VELOCITY)
                    {
                        mCurJoyRunner.mSpeed += 0.2f;
                    }
                }
            }

            // The step time is recorded before moving, so the next interval counts from this
            // frame.
            mCurRunTime = Time.time;

            JoyRun(mCurJoyRunner);
        }
    }

    /// <summary>
    /// Set when a play request is sent, and cleared on a failed reply or in OnGameComplete. It
    /// blocks refreshes and repeat play requests while the reply and the spin are pending.
    /// </summary>
    private bool mRequestPlayGame = false;

    /// <summary>
    /// Turns the request away if one is already pending, a spin is running or points are too low;
    /// otherwise asks the server to play. On success the cost popup floats up and grows and the
    /// tie-rod animates. One second later the spin is armed: input is locked, the target cell is
    /// found from the reward, and the runner is either reused from its last cell or created on a
    /// random cell. On failure the slots are reloaded from the server and all play flags are
    /// cleared.
    /// </summary>
    void PlayJoyRunner()
    {
        if (mRequestPlayGame)
        {
            return;
        }
        if (mPlayGame)
        {
            return;
        }

        if (!IsFriendShipEnough())
        {
            return;
        }
        mRequestPlayGame = true;
        Singleton<ServerResultManager>.Instance.
            PlayFriendLottery((state, datas) =>
            {
                if (state)
                {
                    HidePromptBox();
                    EnableAnim();
                    mLabFriendShipCountDown.gameObject.SetActive(true);
                    // The popup rises by 0.05 world units and scales up over one second. After
                    // half a second it is hidden, and its scale and local position are set to 15
                    // and (40, -25).
                    Vector3 des = mLabFriendShipCountDown.transform.position + new Vector3(0, 0.05f, 0);
                    iTween.MoveTo(mLabFriendShipCountDown.gameObject, des, 1.0f);
                    iTween.ScaleTo(mLabFriendShipCountDown.gameObject, new Vector3(20, 20, 1), 1.0f);
                    PlayAnimCallBack(0.5f, () => {
                        mLabFriendShipCountDown.gameObject.SetActive(false);
                        mLabFriendShipCountDown.transform.localScale = new Vector3(15, 15, 1);
                        mLabFriendShipCountDown.transform.localPosition = new Vector3(40, -25, 0);
                    });
                    PlayAnimCallBack(1.0f, () =>
                    {
                        // The reply is cast to PlayFriendLotteryResult, and its Reward slot
                        // decides the target.
                        PlayFriendLotteryResult result = datas as PlayFriendLotteryResult;
                        mSucResponcePl = true;
                        mBeginPosY = 0;
                        mEndPosY = 0;
                        // Disabling the play button's collider, together with mSucResponcePl,
                        // stops further drags until OnGameComplete.
                        mBtnPlay.collider.enabled = false;

                        FadeOutTipSprite(mLuckTipBrightSp);

                        InitializeAnim();
                        InitlializeLab();

                        mPlayGame = true;

                        // mTarGirdId must be set before the runner is configured, because both
                        // branches copy it.
                        GetServerTarItemId(result.Reward);
                        int girdId = UnityEngine.Random.Range(0, MAX_ITEM_COUNT);
                        if (mCurJoyRunner != null)
                        {
                            // A reused runner keeps its current cell and its completion handler;
                            // only its speed phase, interval and target are reset.
                            mCurJoyRunner.GetCurSpeedType = JoyRunner.SpeedType.AddSpeed;
                            mCurJoyRunner.mSpeed = INITIAL_VELOCITY;
                            mCurJoyRunner.mNumberOfTarItemPoint = mTarGirdId;

                        }
                        else
                        {
                            mCurJoyRunner = new JoyRunner();
                            mCurJoyRunner.mNumberOfTarItemPoint = mTarGirdId;
                            // The completion handler is attached once, here. Update invokes it
                            // when the runner reaches the target while slowing.
                            mCurJoyRunner.mDelOnRunnerComplete += OnGameComplete;
                            mCurJoyRunner.mCurNumberOfItemPoint = girdId;
                            // The runner prefab is placed on the starting cell's icon and parented
                            // to this panel.
                            Initialize(mCurJoyRunner, mobjJoyRunner, mTexItemIcon[mCurJoyRunner.mCurNumberOfItemPoint].transform.position, transform);
                        }

                    });
                }
                else
                {
                    GetDataFromServer();
                    mRequestPlayGame = false;
                    mPlayGame = false;
                    mSucResponcePl = false;
                }


            });
    }

    /// <summary>
    /// Called by the runner when it lands on the target. Plays the reward sound, clears the play
    /// flags and step count so a new play can start, and re-enables the play button. Then
    /// highlights the winning cell and flashes all lights. After one second it shows the reward
    /// text and calls ValueChange on GameData.
    /// </summary>
    void OnGameComplete()
    {
        MainManage.GetAudioManage().PlayGamblingReward();
        mRequestPlayGame = false;
        mPlayGame = false;
        mTotalRunCount = 0;

        PlayAnimTieRodArrow(ARROW_BEGIN_SPEED);
        mSucResponcePl = false;
        mBtnPlay.collider.enabled = true;

        FadeInTipSprite(mLuckTipBrightSp);
        ChangeLightAllUPDown();

        PlayAnimCallBack(1, () =>
        {
            ShowCompleteResult(mLabShow, true, 1.0f, "OnFinishedFadeColor");
            SingletonSystem<GameData>.Instance.ValueChange();
        });


    }

    /// <summary>
    /// Finds the cell whose item id and count both match the reward's; the first match in the
    /// dictionary's enumeration wins. If no cell matches, mTarGirdId keeps its previous value.
    /// </summary>
    private void GetServerTarItemId(FriendSlot fs)
    {
        GamblingItem item = FriendSlotTypeToItem(fs);
        foreach (var itemData in mDicGamblingItems.Values)
        {
            if (itemData.mItemCount == item.mItemCount && itemData.mItemId == item.mItemId)
            {
                mTarGirdId = itemData.mGirdId;
                break;
            }
        }

    }

    /// <summary>
    /// Sets the starting interval and instantiates the runner object at the given position under
    /// the given parent, with unit local scale.
    /// </summary>
    private void Initialize(JoyRunner objectJoyRunner, GameObject joyRunner, Vector3 v3initpos, Transform parent)
    {
        objectJoyRunner.mSpeed = INITIAL_VELOCITY;
        objectJoyRunner.mObjJoyRunner = GameObject.Instantiate(joyRunner, v3initpos, Quaternion.identity)
                                                 as GameObject;

        objectJoyRunner.mObjJoyRunner.transform.parent = parent;

        objectJoyRunner.mObjJoyRunner.transform.localScale = Vector3.one;

    }

    /// <summary>
    /// Moves the runner one cell forward, stores the new index and plays the step sound.
    /// </summary>
    private void JoyRun(JoyRunner objectJoyRunner)
    {
        if (objectJoyRunner == null)
        {
            return;
        }

        objectJoyRunner.mCurNumberOfItemPoint = GetGirdID(objectJoyRunner.mObjJoyRunner.transform, objectJoyRunner.mCurNumberOfItemPoint);

        MainManage.GetAudioManage().PlayRunGamblingSound();

    }

    /// <summary>
    /// iterate the girdid can cycle between 0 - 7!
    /// </summary>
    /// <returns>The grid ID.</returns>
    /// <param name="girdId">Gird identifier.</param>
    private int GetGirdID(Transform traJoyRunner, int girdId)
    {
        // Example: from 7 the next index is 8, which wraps to 0. The runner is placed 0.001 in z
        // off the icon's position.
        int tmp = girdId + 1;

        if (tmp >= MAX_ITEM_COUNT)
        {
            tmp = 0;
        }

        Vector3 v3TarPos = mTexItemIcon[tmp].transform.position;
        v3TarPos.z += 0.001f;
        traJoyRunner.position = v3TarPos;

        return tmp;
    }

    /// <summary>
    /// Fades a label in or out with a fresh TweenAlpha. When showing with no text given, it builds
    /// the reward text from the table prefix, the target cell's item name, a space and its count;
    /// given text is shown as is. When hiding, the text is left alone. If the finish method name is
    /// not empty, the tween calls it on this GameObject when it ends.
    /// </summary>
    private void ShowCompleteResult(UILabel showTarget, bool toShow, float durtion, string onFinishedFadeColor, string strtext = null)
    {
        if (showTarget != null)
        {
            string showText = null;
            float fromAlpha1 = 0f;
            float toAlpha1 = 0f;
            if (toShow)
            {
                if (strtext == null)
                {
                    showText = ConstDataHelp.Get101UIText(13) + GetCompleteItemName(mTarGirdId) + " "
                     + GetCompleteItemCount(mTarGirdId);
                }
                else
                {
                    showText = strtext;
                }

                showTarget.text = showText;
                NGUITools.SetActive(showTarget.transform.parent.gameObject, true);
                fromAlpha1 = 0f;
                toAlpha1 = 1.0f;
            }
            else
            {
                fromAlpha1 = 1.0f;
                toAlpha1 = 0f;
            }

            // Any earlier alpha tween is destroyed and a new one added, so the fade restarts from
            // the given alpha.
            TweenAlpha resultAlpa = showTarget.gameObject.GetComponent<TweenAlpha>();
            Object.Destroy(resultAlpa);
            resultAlpa = showTarget.gameObject.AddComponent<TweenAlpha>();
            resultAlpa.from = fromAlpha1;
            resultAlpa.to = toAlpha1;
            resultAlpa.duration = durtion;

            if (onFinishedFadeColor != null && onFinishedFadeColor != string.Empty)
            {
                resultAlpa.eventReceiver = this.gameObject;
                resultAlpa.callWhenFinished = onFinishedFadeColor;
            }

        }
    }

    /// <summary>
    /// Runs when the fade-in ends: the text stays visible two more seconds, then fades out over one
    /// second, and OnFinishFadeOutColor hides its parent. Example: with a 1-second fade-in, about
    /// four seconds pass from start to hidden.
    /// </summary>
    private void OnFinishedFadeColor()
    {
        StartCoroutine(IEOnFinishedFadeColor());
    }

    private void OnFinishFadeOutColor()
    {
        NGUITools.SetActive(mLabShow.transform.parent.gameObject, false);
    }

    private IEnumerator IEOnFinishedFadeColor()
    {
        yield return new WaitForSeconds(2f);
        ShowCompleteResult(mLabShow, false, 1.0f, "OnFinishFadeOutColor", string.Empty);
    }

    /// <summary>
    /// Resolves the display name of the item at a grid index. Ids 0-12 read a name text id from a
    /// row of a constants table and translate it with GetUIText. Ids 13-28 pass the chip ids
    /// 101-106 and 201-210 to GetChipName. Ids 3 and 7, and unknown ids, give null. The key must be
    /// present in mDicGamblingItems.
    /// </summary>
    private string GetCompleteItemName(int key)
    {
        GamblingItem item = mDicGamblingItems[key];
        string text = null;

        int n_ITEMSID = 0;
        string n_NAME = "n_NAME";

        switch (item.mItemId)
        {
            case 0:
                {
                    n_ITEMSID = ConstDataHelp.GetIntValue(32, 1, n_NAME);

                    text = ConstDataHelp.GetUIText(n_ITEMSID);
                }
                break;
            case 1:
                {
                    n_ITEMSID = ConstDataHelp.GetIntValue(32, 2, n_NAME);

                    text = ConstDataHelp.GetUIText(n_ITEMSID);
                }
                break;
            case 2:
                {
                    n_ITEMSID = ConstDataHelp.GetIntValue(32, 3, n_NAME);

                    text = ConstDataHelp.GetUIText(n_ITEMSID);
                }
                break;
            case 3:
                {

                }
                break;
            case 4:
                {
                    n_ITEMSID = ConstDataHelp.GetIntValue(34, 101, n_NAME);

                    text = ConstDataHelp.GetUIText(n_ITEMSID);
                }
                break;
            case 5:
                {
                    n_ITEMSID = ConstDataHelp.GetIntValue(34, 201, n_NAME);

                    text = ConstDataHelp.GetUIText(n_ITEMSID);
                }
                break;
            case 6:
                {
                    n_ITEMSID = ConstDataHelp.GetIntValue(32, 7, n_NAME);

                    text = ConstDataHelp.GetUIText(n_ITEMSID);
                }
                break;
            case 7:
                {

                }
                break;
            case 8:
                {
                    n_ITEMSID = ConstDataHelp.GetIntValue(28, 2, n_NAME);

                    text = ConstDataHelp.GetUIText(n_ITEMSID);
                }
                break;
            case 9:
                {
                    n_ITEMSID = ConstDataHelp.GetIntValue(28, 3, n_NAME);

                    text = ConstDataHelp.GetUIText(n_ITEMSID);
                }
                break;
            case 10:
                {
                    n_ITEMSID = ConstDataHelp.GetIntValue(28, 4, n_NAME);

                    text = ConstDataHelp.GetUIText(n_ITEMSID);
                }
                break;
            case 11:
                {
                    n_ITEMSID = ConstDataHelp.GetIntValue(33, 1, n_NAME);

                    text = ConstDataHelp.GetUIText(n_ITEMSID);
                }
                break;
            case 12:
                {
                    n_ITEMSID = ConstDataHelp.GetIntValue(33, 2, n_NAME);

                    text = ConstDataHelp.GetUIText(n_ITEMSID);
                }
                break;
            case 13:
                {
                    n_ITEMSID = 101;
                    text = ConstDataHelp.GetChipName(n_ITEMSID);
                }
                break;
            case 14:
                {
                    n_ITEMSID = 102;
                    text = ConstDataHelp.GetChipName(n_ITEMSID);
                }
                break;
            case 15:
                {
                    n_ITEMSID = 103;
                    text = ConstDataHelp.GetChipName(n_ITEMSID);
                }
                break;
            case 16:
                {
                    n_ITEMSID = 104;
                    text = ConstDataHelp.GetChipName(n_ITEMSID);
                }
                break;
            case 17:
                {
                    n_ITEMSID = 105;
                    text = ConstDataHelp.GetChipName(n_ITEMSID);
                }
                break;
            case 18:
                {
                    n_ITEMSID = 106;
                    text = ConstDataHelp.GetChipName(n_ITEMSID);
                }
                break;
            case 19:
                {
                    n_ITEMSID = 201;
                    text = ConstDataHelp.GetChipName(n_ITEMSID);
                }
                break;
            case 20:
                {
                    n_ITEMSID = 202;
                    text = ConstDataHelp.GetChipName(n_ITEMSID);
                }
                break;
            case 21:
                {
                    n_ITEMSID = 203;
                    text = ConstDataHelp.GetChipName(n_ITEMSID);
                }
                break;
            case 22:
                {
                    n_ITEMSID = 204;
                    text = ConstDataHelp.GetChipName(n_ITEMSID);
                }
                break;
            case 23:
                {
                    n_ITEMSID = 205;
                    text = ConstDataHelp.GetChipName(n_ITEMSID);
                }
                break;
            case 24:
                {
                    n_ITEMSID = 206;
                    text = ConstDataHelp.GetChipName(n_ITEMSID);
                }
                break;
            case 25:
                {
                    n_ITEMSID = 207;
                    text = ConstDataHelp.GetChipName(n_ITEMSID);
                }
                break;
            case 26:
                {
                    n_ITEMSID = 208;
                    text = ConstDataHelp.GetChipName(n_ITEMSID);
                }
                break;
            case 27:
                {
                    n_ITEMSID = 209;
                    text = ConstDataHelp.GetChipName(n_ITEMSID);
                }
                break;
            case 28:
                {
                    n_ITEMSID = 210;
                    text = ConstDataHelp.GetChipName(n_ITEMSID);
                }
                break;
        }

        return text;

    }

    /// <summary>
    /// Count shown for the given grid index; the key must be present.
    /// </summary>
    private int GetCompleteItemCount(int key)
    {
        GamblingItem item = mDicGamblingItems[key];
        return item.mItemCount;
    }

    /// <summary>
    /// Places the luck highlight over the target cell, slightly offset in z, shows it, and fades it
    /// in over half a second.
    /// </summary>
    private void FadeInTipSprite(UISprite tipLuckSprite)
    {
        Vector3 v3Tmp = mTexItemIcon[mTarGirdId].transform.position;
        v3Tmp.z -= 0.0005f;
        tipLuckSprite.transform.parent.position = v3Tmp;
        NGUITools.SetActive(tipLuckSprite.transform.parent.gameObject, true);

        float fromAlpha1 = 0f;
        float toAlpha1 = 1.0f;
        TweenAlpha tipAlpha = tipLuckSprite.gameObject.GetComponent<TweenAlpha>();
        Object.Destroy(tipAlpha);
        tipAlpha = tipLuckSprite.gameObject.AddComponent<TweenAlpha>();
        tipAlpha.from = fromAlpha1;
        tipAlpha.to = toAlpha1;
        tipAlpha.duration = 0.5f;
    }

    /// <summary>
    /// Hides the highlight's parent; used when a spin starts and when the cells are refreshed.
    /// </summary>
    private void FadeOutTipSprite(UISprite tipLuckSprite)
    {
        NGUITools.SetActive(tipLuckSprite.transform.parent.gameObject, false);
    }

    private void HidePromptBox()
    {
        NGUITools.SetActive(this.mLabShow.transform.parent.gameObject, false);
    }

    /// <summary>
    /// Shows a random light pattern every 0.3 seconds unless the flash is running. For each side it
    /// picks how many lights are bright, from 1 up to all of them, and shuffles the indexes. The
    /// first that many become bright at scale 44, the rest dark at scale 29. Example: with 6 lights
    /// and a count of 2, two random lights glow and four are dark.
    /// </summary>
    private void ChangeLight()
    {
        if (mEnterLightsUpStyle)
        {
            return;
        }

        if (Time.time - mLastChangeLightTime > CHANGE_LIGHT_DELAY)
        {
            mLastChangeLightTime = Time.time;

            int lefbrightLightCount = Random.Range(1, mLeftSpLight.Length + 1);

            List<int> lefLightGird = new List<int>();

            for (int i = 0; i < mLeftSpLight.Length; i++)
            {
                lefLightGird.Add(i);
            }

            List<int> lefLightRndGird = GetRndList(lefLightGird);

            for (int i = 0; i < lefLightRndGird.Count; i++)
            {
                if (i < lefbrightLightCount)
                {
                    mLeftSpLight[lefLightRndGird[i]].spriteName = BRIGHT_LIGHT_SPNAME;
                    mLeftSpLight[lefLightRndGird[i]].transform.localScale = new Vector3(44, 44, 1);
                }
                else
                {
                    mLeftSpLight[lefLightRndGird[i]].spriteName = DARK_LIGHT_SPNAME;
                    mLeftSpLight[lefLightRndGird[i]].transform.localScale = new Vector3(29, 29, 1);
                }

            }

            int rtbrightLightCount = Random.Range(1, mRightSpLight.Length + 1);

            List<int> rbLightGird = new List<int>();

            for (int i = 0; i < mRightSpLight.Length; i++)
            {
                rbLightGird.Add(i);
            }

            List<int> rtLighRndtGird = GetRndList(rbLightGird);

            for (int i = 0; i < rtLighRndtGird.Count; i++)
            {
                if (i < rtbrightLightCount)
                {
                    mRightSpLight[rtLighRndtGird[i]].spriteName = BRIGHT_LIGHT_SPNAME;
                    mRightSpLight[rtLighRndtGird[i]].transform.localScale = new Vector3(44, 44, 1);
                }
                else
                {
                    mRightSpLight[rtLighRndtGird[i]].spriteName = DARK_LIGHT_SPNAME;
                    mRightSpLight[rtLighRndtGird[i]].transform.localScale = new Vector3(29, 29, 1);
                }

            }



        }
    }

    private void ChangeLightAllUPDown()
    {
        StartCoroutine(IEChangeLightAllUPDown());
    }

    /// <summary>
    /// Flashes all lights together five times, half a second each, about 2.5 seconds in all, while
    /// ChangeLight is suspended. Example: starting with mLightsUp false, the states are dark,
    /// bright, dark, bright, dark, leaving mLightsUp true for the next flash.
    /// </summary>
    private IEnumerator IEChangeLightAllUPDown()
    {
        mEnterLightsUpStyle = true;

        mLightChangeNum = 0;
        while (mLightChangeNum < 5)
        {
            if (mLightsUp)
            {
                for (int i = 0; i < mLeftSpLight.Length; i++)
                {
                    mLeftSpLight[i].spriteName = BRIGHT_LIGHT_SPNAME;
                    mLeftSpLight[i].transform.localScale = new Vector3(44, 44, 1);
                }

                for (int i = 0; i < mRightSpLight.Length; i++)
                {
                    mRightSpLight[i].spriteName = BRIGHT_LIGHT_SPNAME;
                    mRightSpLight[i].transform.localScale = new Vector3(44, 44, 1);
                }
            }
            else
            {
                for (int i = 0; i < mLeftSpLight.Length; i++)
                {
                    mLeftSpLight[i].spriteName = DARK_LIGHT_SPNAME;
                    mLeftSpLight[i].transform.localScale = new Vector3(29, 29, 1);
                }

                for (int i = 0; i < mRightSpLight.Length; i++)
                {
                    mRightSpLight[i].spriteName = DARK_LIGHT_SPNAME;
                    mRightSpLight[i].transform.localScale = new Vector3(29, 29, 1);
                }

            }

            mLightChangeNum++;
            mLightsUp = !mLightsUp;

            yield return new WaitForSeconds(CHANGE_LIGHTS_UPDOWN_TIME);
        }

        mEnterLightsUpStyle = false;
    }

    /// <summary>
    /// Clears the flash counter and stops the flash coroutine by name; runs when the panel closes.
    /// </summary>
    private void ResetLight()
    {
        mLightChangeNum = 0;
        StopCoroutine("IEChangeLightAllUPDown");
    }


}
