/*
 * Popup shown after an equipment upgrade attempt. Open shows either the success group, with the
 * upgraded piece, its rank letter and its description, or the fault group. In both cases it fills
 * the prayer points gained, the prayer uses left and a progress bar from the player's data. Either
 * confirm button closes the popup and then runs the callback given to Open.
 */
using UnityEngine;

//强化结果的弹出框
public class UIEquipUpgradeResult : UIPopUpWindow
{    

    public GameObject successGroup;
    public UIButton successConfirmButton;
    public UISlider successPrayProgress;
    public UILabel successPrayLabel;
    public UILabel successGetPrayLabel;
    public UILabel infoLabel;//装备简介

    public GameObject equipGroup;
    public EquipItem equipItem;
    public UISprite rankSprite;
    public GameObject faultGroup;
    public UIButton faultConfirmButton;
    public UISlider faultPrayProgress;
    public UILabel faultPrayLabel;
    public UILabel faultGetPrayLabel;

    /// <summary>
    /// Indexed by the quality value: 0 gives C and 3 gives S.
    /// </summary>
    private string[] RankSpriteNames = { "Text_EquipRankC", "Text_EquipRankB", "Text_EquipRankA", "Text_EquipRankS" };
    private const string GET_PRAY_COUNT_TEXT = "获得女神祈祷值：{0}";
    private const string CAN_USE_PRAY_COUNT_TEXT = "可使用女神祈祷次数：{0}";

    /// <summary>
    /// Replaced on each Open and kept after closing.
    /// </summary>
    private System.Action mCloseCallback;

	private void Awake () 
    {
        UIEventListener.Get(successConfirmButton.gameObject).onClick += ClickSuccessConfirmButton;
        UIEventListener.Get(faultConfirmButton.gameObject).onClick += ClickFaultConfirmButton;
	}

    public void Open(EquipmentCoreData equipCore, bool isSuccess,int getPoint, System.Action callback)
    {
        base.Open();

        // Sets the dark backdrop's layer after base.Open.
        darkBackgroundPanel.gameObject.layer = 0;

        mCloseCallback = callback;
        successGroup.SetActive(isSuccess);
        faultGroup.SetActive(!isSuccess);
        if (isSuccess)
        {
            if (equipItem == null)
            {
                // Built once on the first success and reused; its collider is turned off so the
                // cell can't be clicked.
                equipItem = UIManage.m_UIManageInstance.GreateEquipItem(equipGroup.transform);
                equipItem.collider.enabled = false;
            }
            // A null role hides the worn badge even though wear status is requested.
            equipItem.SetData(equipCore, null, true);
            successGetPrayLabel.text = ConstDataHelp.ParseString(GET_PRAY_COUNT_TEXT, getPoint);
            successPrayLabel.text = ConstDataHelp.ParseString(CAN_USE_PRAY_COUNT_TEXT, SingletonSystem<GameData>.Instance.ActorData.PrayCount);
            // The float cast keeps the ratio fractional: 30 of 100 gives 0.3 rather than 0.
            successPrayProgress.sliderValue = (float)SingletonSystem<GameData>.Instance.ActorData.PrayPoint / DataSetting.MAX_PRAY_POINT;
            rankSprite.spriteName = RankSpriteNames[(int)equipCore.mQuality];
            infoLabel.text = ConstDataHelp.GetEquipExplain(equipCore.mEquipData.EquipNo, equipCore.mEquipData.EquipLevel);
        }
        else
        {
            faultGetPrayLabel.text = ConstDataHelp.ParseString(GET_PRAY_COUNT_TEXT, getPoint);
            faultPrayLabel.text = ConstDataHelp.ParseString(CAN_USE_PRAY_COUNT_TEXT, SingletonSystem<GameData>.Instance.ActorData.PrayCount);
            faultPrayProgress.sliderValue = (float)SingletonSystem<GameData>.Instance.ActorData.PrayPoint / DataSetting.MAX_PRAY_POINT;
        }
    }

    private void ClickSuccessConfirmButton(GameObject go)
    {
        // The popup closes first, then the callback runs; a null callback is skipped.
        Close();
        if (mCloseCallback != null)
        {
            mCloseCallback();
        }
    }

    private void ClickFaultConfirmButton(GameObject go)
    {
        Close();
        if (mCloseCallback != null)
        {
            mCloseCallback();
        }
    }
}
