/*
 * One row in a list of friends the player can pick as an assist. Redraw reads the bound
 * FriendData, asks GameData for its assist type and shows one of three layouts. For NO_ONE it
 * shows an invite panel. For SYSTEM it shows a system badge. Otherwise it shows the friend's name,
 * level, icon, combined attack, the cost of using them and a cooldown bar. mResetTime, loaded in
 * Initialize, is the cooldown length in minutes shared by the cost rule and the timer. Clicking
 * the row toggles selection through viewList.SelectIndex, and messages go through the shared
 * MessageBoxManager.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Dravalix;
using System;

public class UISelectFriendItem : UIListItem {

    /// <summary>
    /// Id of the system text shown when no system assists remain.
    /// </summary>
    private const int ASSIST_COUNT_NOT_ENOUGTH_MESSAGE = 40;

    public GameObject inviteFriendGroup;
    public GameObject frindDataGroup;
    public GameObject dragContent;
    public UISprite selectBackground;

    public UILabel nameLab;
    public UILabel gradeLab;
    public UITexture iconTex;
    public UILabel attackLab;
    public UILabel finalAttackLab;
    public UISprite coinSprite;
    public UISprite diamondSprite;
    public UILabel moneyLab;
    public UISlider timeSlider;
    public UILabel timeLab;
    public GameObject moneyGroup;
    public GameObject freeGroup;
    public GameObject systemGroup;
    public NguiButton inviteFriendBtn;

    /// <summary>
    /// Full cooldown length, set in RefreshTime and used there as the divisor for the slider
    /// fraction.
    /// </summary>
    private TimeSpan totalTimeInterval;
    private Dravalix.MWKShareLib.FriendData mFriendData;
    private AssistFriendType mAssistType;
    private float mResetTime;

    /// <summary>
    /// The setter also shows or hides the selection background, so the highlight follows any
    /// selection made through this property.
    /// </summary>
    public override bool isSelect
    {
        get
        {
            return base.isSelect;
        }
        set
        {
            base.isSelect = value;
            NGUITools.SetActive(selectBackground.gameObject, isSelect);
        }
    }

    void Awake()
    {
        UIEventListener.Get(dragContent).onClick = OnClickNormalBg;
    }

    /// <summary>
    /// Redraw, RefreshTime and the cost rule all read mResetTime, so they depend on this method
    /// having run first.
    /// </summary>
    public override void Initialize()
    {
        inviteFriendBtn.m_objTarget = this.gameObject;
        inviteFriendBtn.m_strOnClick = "OnClickInviteFriend";
        inviteFriendBtn.gameObject.SetActive(true);

        isSelect = false;
        mResetTime = ConstDataHelp.GetIntValue(ENUM_VARIABLE_INTEGER.FriendUseCoolDown);
    }

    public override void Redraw()
    {
        // The as cast yields null if the bound data is some other type.
        mFriendData = (data as Dravalix.MWKShareLib.FriendData);
        mAssistType = GameData.Instance.GetFriendAssistType(mFriendData);

        NGUITools.SetActive(inviteFriendGroup.gameObject, mAssistType == AssistFriendType.NO_ONE);
        NGUITools.SetActive(frindDataGroup.gameObject, mAssistType != AssistFriendType.NO_ONE);
        if (mAssistType != AssistFriendType.NO_ONE)
        {
            Dravalix.MWKShareLib.FriendData factor = (data as Dravalix.MWKShareLib.FriendData);

            nameLab.text = factor.Name;
            gradeLab.text = "LV." + factor.Level;
            iconTex.material = MainManage.GetAssetManager().GetRoleIconMaterial(factor.RoleID);
            // This label shows the current player's own role attack, not the friend's.
            attackLab.text = "自身攻击力" + ConstDataHelp.GetRoleLVATK(GameData.Instance.CurrentRole.ConstDataID, (int)GameData.Instance.CurrentRole.Level);
            finalAttackLab.text = GetFinalAttackValue(factor).ToString();

            if (mAssistType == AssistFriendType.SYSTEM)
            {
                NGUITools.SetActive(moneyGroup, false);
                NGUITools.SetActive(freeGroup, false);
                NGUITools.SetActive(systemGroup, true);
            }
            else
            {
                NGUITools.SetActive(systemGroup.gameObject, false);

                Dravalix.MWKShareLib.CurrencyType currencyType;
                int money = 0;
                // The cost picks the panels: a cost of 0 shows the free group and hides the timer
                // and slider, while a positive cost shows the price and the cooldown.
                GetCheerUpFriendPayMoney(factor, out currencyType, out money);

                NGUITools.SetActive(moneyGroup, money > 0);
                NGUITools.SetActive(freeGroup, money <= 0);
                NGUITools.SetActive(systemGroup, false);
                NGUITools.SetActive(timeLab.gameObject, money > 0);
                NGUITools.SetActive(timeSlider.gameObject, money > 0);

                NGUITools.SetActive(coinSprite.gameObject, false);
                NGUITools.SetActive(diamondSprite.gameObject, false);
                // At most one currency sprite is shown, matching the currency the cost rule chose.
                if (currencyType == Dravalix.MWKShareLib.CurrencyType.Gold)
                {
                    NGUITools.SetActive(coinSprite.gameObject, true);
                    moneyLab.text = money.ToString();
                }
                else if (currencyType == Dravalix.MWKShareLib.CurrencyType.GEM)
                {
                    NGUITools.SetActive(diamondSprite.gameObject, true);
                    moneyLab.text = money.ToString();
                }
                RefreshTime();
            }
        }
    }

    public override void OnDelete()
    {

    }
    /// <summary>
    /// Only NORMAL friends get a timer. UIHelper.GetColdDownTime returns the text and a span from
    /// the server time, the friend's UniteTime and the cooldown in seconds, and the slider is that
    /// span over the full cooldown. For example, mResetTime 30 gives 1800 s, and a 900 s span sets
    /// the slider to 0.5.
    /// </summary>
    public void RefreshTime()
    {
        if (data == null)
            return;
        TimeSpan ts;

        if (mAssistType == AssistFriendType.NORMAL)
        {
            string sTime = UIHelper.GetColdDownTime(Singleton<ServerTimeSystem>.Instance.ServerTime, mFriendData.UniteTime, mResetTime * 60.0f, out ts);

            totalTimeInterval = TimeSpan.FromSeconds(mResetTime * 60.0f);
            double percent = ts.TotalSeconds / totalTimeInterval.TotalSeconds;

            timeSlider.sliderValue = float.Parse((percent).ToString());
            timeLab.text = sTime;
        }
    }
    /// <summary>
    /// A SYSTEM row is blocked with a message when exactly zero system assists remain. Otherwise
    /// the click selects this row, or clears the selection to -1 if the row was already selected.
    /// </summary>
    void OnClickNormalBg(GameObject go)
    {
        if (GameData.Instance.GetFriendAssistType(mFriendData) == AssistFriendType.SYSTEM)
        {
            if (GameData.Instance.GetRemainSystemAssistTimes() == 0)
            {
                MainManage.GetMessageBoxManager().AddNewMessage(string.Empty, ConstDataHelp.GetSystemText(ASSIST_COUNT_NOT_ENOUGTH_MESSAGE), "确定", null);
                return;
            }
        }
        if (data != null)
        {
            if (viewList.SelectIndex != this.index)
            {
                viewList.SelectIndex = this.index;
            }
            else
            {
                viewList.SelectIndex = -1;
            }
        }
    }

    /// <summary>
    /// Returns false and shows a not-enough message when the player's Gold or Gem is below the
    /// cost; other assist types, and balances that cover the cost, return true.
    /// </summary>
    bool CanUseThisFriend()
    {
        if (mAssistType == AssistFriendType.NORMAL)
        {
            Dravalix.MWKShareLib.CurrencyType currencyType;
            int money = 0;
            GetCheerUpFriendPayMoney(mFriendData, out currencyType, out money);
            if (currencyType == Dravalix.MWKShareLib.CurrencyType.Gold)
            {
                if (GameData.Instance.ActorData.Gold < money)
                {
                    string sNotEnoughHintMessage = UIManage.m_UIManageInstance.m_UIPromptBounced.m_landatainstance.GetCurTextData(34);
                    MainManage.GetMessageBoxManager().AddNewMessage(string.Empty, sNotEnoughHintMessage, "确定", null);
                    return false;
                }
            }
            else if (currencyType == Dravalix.MWKShareLib.CurrencyType.GEM)
            {
                if (GameData.Instance.ActorData.Gem < money)
                {
                    string sNotEnoughHintMessage = UIManage.m_UIManageInstance.m_UIPromptBounced.m_landatainstance.GetCurTextData(34);
                    MainManage.GetMessageBoxManager().AddNewMessage(string.Empty, sNotEnoughHintMessage, "确定", null);
                    return false;
                }
            }
        }
        return true;
    }

    public void OnClickInviteFriend()
    {
        MainManage.GetShare().ShowShareView(GameSetting.g_strInviteContent);
    }

    /// <summary>
    /// Cost rule. Once more than mResetTime minutes have passed since UniteTime, use is free.
    /// Within the cooldown, UniteCount 0 is free, 1 costs half the friend's base attack in Gold, 2
    /// to maxCount costs (times-1)*yuanBaoCost in GEM, and higher counts are capped at
    /// maxCount*yuanBaoCost. For example, with maxCount 5 and yuanBaoCost 10, times 3 costs 20 and
    /// times 7 costs 50.
    /// </summary>
    private void GetCheerUpFriendPayMoney(Dravalix.MWKShareLib.FriendData friend, out Dravalix.MWKShareLib.CurrencyType currencyType, out int money)
    {
        TimeSpan ts = DateTime.Now - friend.UniteTime;

        if (ts.TotalMinutes > mResetTime)
        {
            currencyType = Dravalix.MWKShareLib.CurrencyType.GEM;
            money = 0;
        }
        else
        {
            int times = friend.UniteCount;
            int maxCount = ConstDataHelp.GetIntValue(ENUM_VARIABLE_INTEGER.EVI_TEAM_FRIENG_MAX_COUNT);
            int yuanBaoCost = ConstDataHelp.GetIntValue(ENUM_VARIABLE_INTEGER.FriendUseSecondCost);

            if (times == 0)
            {
                currencyType = Dravalix.MWKShareLib.CurrencyType.Gold;
                money = 0;
            }
            else if (times == 1)
            {
                currencyType = Dravalix.MWKShareLib.CurrencyType.Gold;
                int originATK = ConstDataHelp.GetRoleLVATK(friend.RoleID, friend.RoleLV);
                // Integer division drops the remainder, so a base attack of 101 costs 50.
                money = originATK / 2;
            }
            else if (times < maxCount + 1)
            {
                currencyType = Dravalix.MWKShareLib.CurrencyType.GEM;
                money = (times - 1) * yuanBaoCost;
            }
            else
            {
                currencyType = Dravalix.MWKShareLib.CurrencyType.GEM;
                money = maxCount * yuanBaoCost;
            }
        }
    }

    /// <summary>
    /// The friend's base attack scaled by friend.Level percent, plus the current player's attack,
    /// rounded. For example, a friend base of 200 at Level 30 adds 60, and with an own attack of
    /// 150 the result is 210.
    /// </summary>
    public int GetFinalAttackValue(Dravalix.MWKShareLib.FriendData friend)
    {
        float friendATK = ConstDataHelp.GetRoleLVATK(friend.RoleID, friend.RoleLV);
        float strengthenValue = friendATK * friend.Level * 0.01f;

        float myAtk = ConstDataHelp.GetRoleLVATK(GameData.Instance.CurrentRole.ConstDataID, (int)GameData.Instance.CurrentRole.Level);

        return Mathf.RoundToInt(strengthenValue + myAtk);
    }
}
