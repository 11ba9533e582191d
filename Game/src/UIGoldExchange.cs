/*
 * Runs the pop-up that trades diamonds for gold, once or in bulk. Open scales the window in and
 * shows the price of the next purchase; Close scales it out and hides the window when the tween
 * ends. BuyGood checks the player's diamonds on the client, sends the purchase to the server and,
 * on success, fills the record list and starts a coroutine. That coroutine shows each gold result
 * in turn while both exchange buttons stay disabled. The price comes from an expense table indexed
 * by the player's daily purchase count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dravalix.MWKShareLib;

public class UIGoldExchange : UIPopUpWindow
{
    /// <summary>
    /// Used below as a table id and as a system text id.
    /// </summary>
    public const int NUMBER_INFINITE_MESSAGE_TEXT = 36;
    /// <summary>
    /// Used below as an integer-setting id for the coin label and as the system text for the
    /// not-enough-diamonds message.
    /// </summary>
    public const int DIAMONDS_NOT_ENOUGTH_TEXT = 37;
    public const float OPEN_UI_SECONDS = 0.15f;
    public const float SHOW_MESSAGE_SECONDS = 1.0f;
    public const float SHOW_MESSAGE_DELAY_SECONDS = 0.2f;
    /// <summary>
    /// Integer-setting id that gives the number of purchases in one bulk exchange.
    /// </summary>
    private const int BULK_BUY_TIMES_MESSAGE = 38;
    public GameObject mainContentGroup;
    public UIButton backButton;
    public UILabel numberLabel;
    public UILabel exchangeDaimondLabel;
    public UILabel exchangeCoinLabel;
    public UIButton exchangeOnceButton;
    public UIButton exchangeContinueButton;
    public GameObject recordGroup;
    public UIPanel messageGroup;
    public UILabel getMoneyCountLabel;
    public UIListComponent list;
    public AnimationCurve messageAnimCurve;

    public void Awake()
    {
        UIEventListener.Get(backButton.gameObject).onClick += ClickBackButton;
        UIEventListener.Get(exchangeOnceButton.gameObject).onClick += ClickExchangeOnce;
        UIEventListener.Get(exchangeContinueButton.gameObject).onClick += ClickExchangeContinue;
    }

    public override void Open()
    {
        base.Open();
        gameObject.SetActive(true);
        exchangeOnceButton.isEnabled = true;
        exchangeContinueButton.isEnabled = true;
        UpdateData();
        mainContentGroup.transform.localScale = Vector3.zero;
        // The window starts at zero scale and grows to full size over OPEN_UI_SECONDS.
        TweenScale.Begin(mainContentGroup, OPEN_UI_SECONDS, Vector3.one);
    }

    public override void Close()
    {
        base.Close();
        TweenScale.Begin(mainContentGroup, OPEN_UI_SECONDS, Vector3.zero);
        // Waits as long as the shrink tween runs, so the groups and the window are hidden only
        // after the close animation ends.
        StartWaitForCallback(OPEN_UI_SECONDS, ()=>{
            recordGroup.SetActive(false);
            messageGroup.gameObject.SetActive(false);
            gameObject.SetActive(false);
        });
    }

    private void UpdateData()
    {
        int diamondsNotEnoughtText = ConstDataHelp.GetIntValue((ENUM_VARIABLE_INTEGER)DIAMONDS_NOT_ENOUGTH_TEXT);
        exchangeCoinLabel.text = diamondsNotEnoughtText.ToString();
        exchangeDaimondLabel.text = GetExhangeDaimond().ToString();
        numberLabel.text = ConstDataHelp.GetSystemText(NUMBER_INFINITE_MESSAGE_TEXT);
    }

    private int GetExhangeDaimond()
    {
        int buyCount = SingletonSystem<GameData>.Instance.ExtraData.DailyBuyGoldCount;
        // The next purchase is one past today's count, clamped to the table size, so every
        // purchase past the last row keeps the last row's price. For example, with 3 rows and 5
        // purchases made, row 3 is used.
        int buyCountNext = buyCount + 1;
        int max = ConstDataHelp.GetTableCount(NUMBER_INFINITE_MESSAGE_TEXT);
        if (buyCountNext > max)
        {
            buyCountNext = max;
        }
        CHANGE_EXPEND expendData = ConstDataHelp.Get<CHANGE_EXPEND>(NUMBER_INFINITE_MESSAGE_TEXT, buyCountNext);
        return expendData.n_EXPEND_DIAMOND;
    }

    private void ShowDataList(List<BuyGoldResultData> resultDatas)
    {
        recordGroup.SetActive(true);
        list.dataList = resultDatas;
    }

    private void ClickBackButton(GameObject go)
    {
        Close();
    }

    private void ClickExchangeOnce(GameObject go)
    {
        BuyGood(false);
    }

    private void ClickExchangeContinue(GameObject go)
    {
        BuyGood(true);
    }

    private void BuyGood(bool isBulk)
    {
        int bulkTimes = ConstDataHelp.GetIntValue((ENUM_VARIABLE_INTEGER)BULK_BUY_TIMES_MESSAGE);
        int times = isBulk ? bulkTimes : 1;
        // The bulk cost is the next single price times the bulk count; with a price of 10 and a
        // bulk count of 10, a bulk exchange needs 100 diamonds. This is only a client check before
        // the request.
        int needDiamonds = GetExhangeDaimond() * times;
        if (SingletonSystem<GameData>.Instance.ActorData.Gem < needDiamonds)
        {
            MainManage.GetMessageBoxManager().AddNewMessage(string.Empty, ConstDataHelp.GetSystemText(DIAMONDS_NOT_ENOUGTH_TEXT), "确定", null, MessageBoxManager.MessageType.Normal);
        }
        else
        {
            // Nothing happens on the client when the server reports failure.
            Singleton<ServerResultManager>.Instance.BuyGold(isBulk, (state, datas) =>
            {
                if (state)
                {
                    BuyGoldResult result = datas as BuyGoldResult;
                    ShowDataList(result.ResultList);
                    UpdateData();
                    // UpdateData runs before the messages play, so the labels show the next price
                    // at once.
                    StartCoroutine(DelayShowMessage(result.ResultList));
                }
            });
        }
    }

    private void ShowMoneyMessage(int coin)
    {
        messageGroup.gameObject.SetActive(true);
        getMoneyCountLabel.text = coin.ToString();
        // Alpha is reset to 0 on each call, so every result fades in from invisible over
        // SHOW_MESSAGE_SECONDS along messageAnimCurve.
        messageGroup.alpha = 0.0f;
        TweenAlpha tween = TweenAlpha.Begin(messageGroup.gameObject, SHOW_MESSAGE_SECONDS, 1.0f);
        tween.animationCurve = messageAnimCurve;
    }

    private IEnumerator DelayShowMessage(List<BuyGoldResultData> datas)
    {
        // Both buttons stay disabled until every result has shown, which blocks new purchases
        // during the sequence.
        exchangeOnceButton.isEnabled = false;
        exchangeContinueButton.isEnabled = false;
        for (int i=0;i<datas.Count;i++)
        {
            BuyGoldResultData data = datas[i];
            ShowMoneyMessage(data.Get);
            // Each result takes 1.2 seconds (show time plus delay), so ten bulk results keep the
            // buttons disabled for about 12 seconds.
            yield return new WaitForSeconds(SHOW_MESSAGE_SECONDS+SHOW_MESSAGE_DELAY_SECONDS);
        }
        exchangeOnceButton.isEnabled = true;
        exchangeContinueButton.isEnabled = true;
    }
}
