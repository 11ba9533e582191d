/*
 * Shows the lucky-bag shop list and handles buying one bag. Before any request it checks for a
 * free equipment slot and enough of the bag's sale currency, and shows a message box instead if
 * either is missing. The purchase request and a scale-in/scale-out reveal panel start together.
 * The server callback stores the result in a shared field, and the reveal reads that field when it
 * ends. If a result has arrived by then, the reveal opens the result popup and starts an effect,
 * which the popup's close callback stops.
 */
using Dravalix;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using Dravalix.MWKShareLib;

/// <summary>
/// 神秘宝匣
/// </summary>
public class UILuckyBag : UIBaseMoney
{
    /// <summary>
    /// The open and close tweens both last this long, and the close waits exactly this long before
    /// hiding the panel.
    /// </summary>
    public const float SHOW_MESSAGE_DELAY_SECONDS = 0.2f;
    /// <summary>
    /// Measured from the start of the open tween, so the panel sits at full size for about 1.8
    /// seconds before it shrinks.
    /// </summary>
    public const float SHOW_SHAKE_SECONDS = 2f;

    /// <summary>
    /// Member order gives Gold 1, Diamond 2, Chip 3, the integers that n_SALE_TYPE is compared
    /// against.
    /// </summary>
    public enum SaleType { None, Gold, Diamond, Chip }

    public UIButton backButton;
    public UIButton equipButton;
    public UILabel chipCountLabel;
    public GameObject randomPanel;
    public UISprite mIconSprite;
    public UILuckyBagResult resultPanel;
    public UIBaseEffect effect;
    public UIListComponent list;

    private LUCKY_BAG_SETTING mCurrentBuyEquipItem;
    private BuyEquipLuckyBagResult mBuyResult;


    private void Awake()
    {
        InitButton();
        UIEventListener.Get(backButton.gameObject).onClick += ClickBackButton;
        UIEventListener.Get(equipButton.gameObject).onClick += ClickEquipButton;
        // Keeps the chip count and money labels current on any game-data change, and is
        // unsubscribed in OnDestroy.
        SingletonSystem<GameData>.Instance.OnValueChanged += UpdateDatas;
    }

    private void OnDestroy()
    {
        SingletonSystem<GameData>.Instance.OnValueChanged -= UpdateDatas;
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        // The rows are reversed before being given to the list, so the list shows them in the
        // opposite order.
        List<LUCKY_BAG_SETTING> datas = ConstDataHelp.GetDatas<LUCKY_BAG_SETTING>(42);
        datas.Reverse();

        list.dataList = datas;
        UpdateDatas();
    }

    private void UpdateDatas()
    {
        chipCountLabel.text = SingletonSystem<GameData>.Instance.ActorData.EquipPiece.ToString();
        UpdateMoney();
    }

    private void ClickBackButton(GameObject go)
    {
    }

    private void ClickEquipButton(GameObject go)
    {
        UIManage.m_UIManageInstance.m_UIEquipViewList.Open();
    }

    public void OpenToBuy(LUCKY_BAG_SETTING setting)
    {
        // Cleared so that a reveal that ends before this purchase's reply arrives does not show an
        // earlier purchase's result.
        mBuyResult = null;
        mCurrentBuyEquipItem = setting;
        mIconSprite.spriteName = mCurrentBuyEquipItem.s_PHOTO;

        // Free slots are total space minus owned equipment, so 50 total and 50 owned gives 0 and
        // stops here with no request sent.
        if (SingletonSystem<GameData>.Instance.ActorData.EquipTotalSpace - SingletonSystem<GameData>.Instance.ReadListOwnEquipment.Count <= 0)
        {
            MainManage.GetMessageBoxManager().AddNewMessage(string.Empty, ConstDataHelp.GetServerResultText(543), "确认", null, MessageBoxManager.MessageType.Normal);
            return;
        }
        else
        {
                // A sale type of None or any value outside 1–3 skips every balance check and goes
                // straight to the request.
                if (setting.n_SALE_TYPE == (int)SaleType.Chip)
                {
                    if (SingletonSystem<GameData>.Instance.ActorData.EquipPiece < setting.n_SALE_NUMBER)
                    {
                        MainManage.GetMessageBoxManager().AddNewMessage(string.Empty, ConstDataHelp.GetServerResultText(550), "确认", null,
                            MessageBoxManager.MessageType.Normal);
                        return;
                    }
                }
                else if (setting.n_SALE_TYPE == (int)SaleType.Diamond)
                {
                    if (SingletonSystem<GameData>.Instance.ActorData.Gem < setting.n_SALE_NUMBER)
                    {
                        MainManage.GetMessageBoxManager().AddNewMessage(string.Empty, ConstDataHelp.GetServerResultText(547), "确认", null,
                            MessageBoxManager.MessageType.Normal);
                        return;
                    }
                }
                else if (setting.n_SALE_TYPE == (int)SaleType.Gold)
                {
                    if (SingletonSystem<GameData>.Instance.ActorData.Gold < setting.n_SALE_NUMBER)
                    {
                        MainManage.GetMessageBoxManager().AddNewMessage(string.Empty, ConstDataHelp.GetServerResultText(548), "确认", null,
                            MessageBoxManager.MessageType.Normal);
                        return;
                    }
                }
        }

        // On failure the running reveal is stopped before it can reach its result step, and the
        // panel is shrunk and hidden.
        Singleton<ServerResultManager>.Instance.BuyEquipLuckyBag(setting.n_ID, (state, datas) =>
        {
            if (state)
            {
                mBuyResult = datas as BuyEquipLuckyBagResult;
                // A reveal that is still running shows the result itself; one that has ended gets a new one.
                if (!randomPanel.activeSelf)
                {
                    StartCoroutine(OpenRandomPanel());
                }
            }
            else
            {
                StopAllCoroutines();
                StartCoroutine(CloseRandomPanel());
            }
        });

        StartCoroutine(OpenRandomPanel());
    }

    IEnumerator CloseRandomPanel()
    {
        // Begin sets the target scale, and overriding from afterward makes the panel shrink from
        // full size down to 0.01.
        TweenScale ts = TweenScale.Begin(randomPanel, SHOW_MESSAGE_DELAY_SECONDS, new Vector3(0.01f, 0.01f, 0.01f));
        ts.from = Vector3.one;
        yield return new WaitForSeconds(SHOW_MESSAGE_DELAY_SECONDS);

        randomPanel.SetActive(false);
    }

    IEnumerator OpenRandomPanel()
    {
        randomPanel.SetActive(true);
        TweenScale ts = TweenScale.Begin(randomPanel, SHOW_MESSAGE_DELAY_SECONDS, Vector3.one);
        ts.from = new Vector3(0.01f, 0.01f, 0.01f);
        yield return new WaitForSeconds(SHOW_SHAKE_SECONDS);

        // Yielding on the nested coroutine means the result popup opens only after the panel has
        // been deactivated.
        yield return StartCoroutine(CloseRandomPanel());

        if (mBuyResult != null)
        {
            MainManage.GetAudioManage().PlayGamblingReward();

            resultPanel.Open(mBuyResult.ItemType, mBuyResult.ItemID, mBuyResult.ItemCount, () =>
            {
                effect.Stop();
            });
            effect.StartEffect(null);
        }
    }
}
