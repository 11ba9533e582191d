/*
 * Pop-up offering to pay for a rebirth. It shows the cost text and the current gem count, and each
 * of its two buttons closes it and then runs the callback given to Open. The gem label follows
 * GameData changes through an event that is hooked in Awake and unhooked in OnDestroy.
 */
using System;
using UnityEngine;

public class UIRebirthPay : MonoBehaviour
{
    public UILabel diamondValue;
    public UILabel costRMBValue;

    public UIButton gameEndButton;
    public UIButton rebirthButton;

    private Action mPayCallback;
    private Action mGameEndCallback;

    private const int COST_MONEY_MESSAGE = 42;

    void Awake()
    {
        GameData.Instance.OnValueChanged += UpdateData;
        UIEventListener.Get(gameEndButton.gameObject).onClick += ClickGameEndButton;
        UIEventListener.Get(rebirthButton.gameObject).onClick += ClickRebirthButton;
    }

    void OnDestroy()
    {
        GameData.Instance.OnValueChanged -= UpdateData;  
    }

    public void Open(int costRMB, Action payCallback, Action gameEndCallback)
    {
        gameObject.SetActive(true);
        mPayCallback = payCallback;
        mGameEndCallback = gameEndCallback;

        costRMBValue.text = ConstDataHelp.GetSystemText(COST_MONEY_MESSAGE, costRMB);
        UpdateData();

        // Grows from 0.001 to full size in 0.2 s. Close runs the reverse and deactivates the
        // object once that tween ends.
        TweenScale tween = TweenScale.Begin(gameObject, 0.2f, Vector3.one);
        tween.from = Vector3.one * 0.001f;
    }

    void Close()
    {
        TweenScale tween = TweenScale.Begin(gameObject, 0.2f, Vector3.one * 0.001f);
        tween.from = Vector3.one;
        tween.onFinished = CloseTweenFinish;
    }

    void CloseTweenFinish(UITweener tweener)
    {
        gameObject.SetActive(false);
    }

    void UpdateData()
    {
        diamondValue.text = GameData.Instance.ActorData.Gem.ToString();
    }

    void ClickGameEndButton(GameObject btn)
    {
        // The callback runs at once, while the closing tween is still playing. A null callback is
        // skipped.
        Close();

        if (mGameEndCallback != null)
        {
            mGameEndCallback();
        }
    }

    void ClickRebirthButton(GameObject btn)
    {
        Close();

        if (mPayCallback != null)
        {
            mPayCallback();
        }
    }
}
