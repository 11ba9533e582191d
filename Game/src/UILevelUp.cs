/*
 * Shows the level-up pop-up, with the player's previous level stats next to the current ones. Open
 * plays the level-up sound, then fills both columns from rows of table 27, keyed by the last and
 * the current actor level. The OK button closes the pop-up.
 */
using UnityEngine;

public class UILevelUp : UIPopUpWindow
{
    public UIButton okButton;
    public UILabel fromLevel;
    public UILabel toLevel;
    public UILabel fromEP;
    public UILabel toEP;
    public UILabel fromCoinAddition;
    public UILabel toCoinAddition;
    public UILabel fromScoreAddition;
    public UILabel toScoreAddition;
    public UILabel fromExchangeCoinOtherReward;
    public UILabel toExchangeCoinOtherReward;
    public UILabel fromExchangeCoin2TimesReward;
    public UILabel toExchangeCoin2TimesReward;
    public UILabel fromExchangeCoin3TimesReward;
    public UILabel toExchangeCoin3TimesReward;

    private void Awake()
    {
        UIEventListener.Get(okButton.gameObject).onClick += ClickOKButton;
    }

    public override void Open()
    {
        base.Open();
        MainManage.GetAudioManage().PlayPlayerLevelUp();
        SetLastProperties();
        SetCurrentProperties();
    }

    public void SetLastProperties()
    {
        // The previous level comes from LastActorData and the new one from ActorData, so both must
        // be set before Open runs.
        int lv = ((BaseAttribute)SingletonSystem<GameData>.Instance.LastActorData).Level;
        PLAYER_LV setting = ConstDataHelp.Get<PLAYER_LV>(27, lv);
        fromLevel.text = "LV." + lv;
        fromEP.text = setting.n_ENERGY_CUMULATIVE_MAX.ToString();
        // Values from the f_ fields are shown as percentages by adding a "%" sign; the n_ fields
        // are shown as plain numbers.
        fromCoinAddition.text = setting.f_STAR_ADD + "%";
        fromScoreAddition.text = setting.f_SCORE_ADD + "%";
        fromExchangeCoinOtherReward.text = setting.n_DISCOUNT_GOLD.ToString();
        fromExchangeCoin2TimesReward.text = setting.f_EXCHANGE_2XGOLD + "%";
        fromExchangeCoin3TimesReward.text = setting.f_EXCHANGE_3XGOLD + "%";
    }

    public void SetCurrentProperties()
    {
        int lv = ((BaseAttribute)SingletonSystem<GameData>.Instance.ActorData).Level;
        PLAYER_LV setting = ConstDataHelp.Get<PLAYER_LV>(27, lv);
        toLevel.text = "LV." + lv;
        toEP.text = setting.n_ENERGY_CUMULATIVE_MAX.ToString();
        toCoinAddition.text = setting.f_STAR_ADD + "%";
        toScoreAddition.text = setting.f_SCORE_ADD + "%";
        toExchangeCoinOtherReward.text = setting.n_DISCOUNT_GOLD.ToString();
        toExchangeCoin2TimesReward.text = setting.f_EXCHANGE_2XGOLD + "%";
        toExchangeCoin3TimesReward.text = setting.f_EXCHANGE_3XGOLD + "%";
    }

    private void ClickOKButton(GameObject go)
    {
        Close();
    }

}
