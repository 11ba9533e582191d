using System.Collections.Generic;
using UnityEngine;
using Dravalix.MWKShareLib;

/// <summary>
/// The game shop (ViewState.UIGameShop) that ShowBuyDiamond and ShowBuyEP open: the diamond packs of
/// the China Mobile store table, one chosen (ShopItem sets SelectIndex) and paid with real money
/// through the China Mobile billing (OK button) or Alipay, and EP bought for diamonds. The pay SDKs
/// answer on the Alipay receiver below this panel, which reports back through AlipayResultCallBack;
/// the diamonds of a paid order come from the server (GetActorData).
/// </summary>
public class UIGameShop : UIList
{
    public NguiButton alipayButton;
    public NguiButton buyEPButton;
    public UILabel epPriceLabel;
    public Alipay alipay;

    protected override void Start()
    {
        base.Start();
        InitButton();
        InitNguiBtn(alipayButton, "PayWithAlipay");
        InitNguiBtn(buyEPButton, "BuyEP");
        SingletonSystem<GameData>.Instance.OnValueChanged += UpdateMoney;
        UpdateMoney();
    }

    void OnDestroy()
    {
        SingletonSystem<GameData>.Instance.OnValueChanged -= UpdateMoney;
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        // The revive pack is sold in the round (PlayerRebirth), not here.
        List<CHINAMOBILE_STORE_SETTING> packs = ConstDataHelp.GetDatas<CHINAMOBILE_STORE_SETTING>((int)ConstTableID.CHINAMOBILE_STORE_SETTING);
        packs.RemoveAll(pack => pack.n_RELIVE != 0);
        dataList = packs;
        epPriceLabel.text = GetEPPrice().ToString();
        UpdateMoney();
    }

    /// <summary>
    /// Diamonds for the next EP purchase of the day: the CHANGE_ENERGY row after today's count,
    /// the last row once the count passes the table.
    /// </summary>
    private int GetEPPrice()
    {
        int next = Mathf.Min(SingletonSystem<GameData>.Instance.ExtraData.DailyBuyEPCount + 1, ConstDataHelp.GetTableCount((int)ConstTableID.CHANGE_ENERGY));
        return ConstDataHelp.Get<CHANGE_ENERGY>((int)ConstTableID.CHANGE_ENERGY, next).n_EXPEND_DIAMOND;
    }

    private CHINAMOBILE_STORE_SETTING SelectedPack()
    {
        if (dataList == null || SelectIndex < 0 || SelectIndex >= dataList.Count)
        {
            return null;
        }
        return dataList[SelectIndex] as CHINAMOBILE_STORE_SETTING;
    }

    /// <summary>
    /// China Mobile billing: the server opens the order, then the SDK sells the pack by the last
    /// three characters of its billing ID (as PlayerRebirth's revive pack).
    /// </summary>
    protected override void ChangeUIInterfaceNext()
    {
        CHINAMOBILE_STORE_SETTING pack = SelectedPack();
        if (pack == null)
        {
            return;
        }
        Singleton<ServerResultManager>.Instance.CmgpayGetOutTradeNo(CmgpayType.BuyGem, (state, datas) =>
        {
            if (state)
            {
                PayManager.BuyGood(CmgpayType.BuyGem, pack.s_CHINAMOBIL_ID.Remove(0, pack.s_CHINAMOBIL_ID.Length - 3));
            }
        });
    }

    private void PayWithAlipay()
    {
        CHINAMOBILE_STORE_SETTING pack = SelectedPack();
        if (pack == null)
        {
            return;
        }
        Singleton<ServerResultManager>.Instance.AlipayGetOutTradeNo(AlipayType.BuyGem, (state, datas) =>
        {
            if (state)
            {
                AlipayAndroid.Pay(SingletonSystem<GameData>.Instance.currentTradNumber, pack.n_NUMBER + ConstDataHelp.Get101UIText(20101),
                    pack.f_NEED_COST.ToString(), alipay.gameObject, "AlipayCallBack");
            }
        });
    }

    private void BuyEP()
    {
        Singleton<ServerResultManager>.Instance.BuyEP((state, datas) =>
        {
            if (state)
            {
                epPriceLabel.text = GetEPPrice().ToString();
                UpdateMoney();
            }
        });
    }

    private void AlipayResultCallBack(bool isSuccess)
    {
        UpdateMoney();
    }
}
