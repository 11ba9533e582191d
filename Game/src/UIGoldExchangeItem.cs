/*
 * A list row that shows one gold purchase result: the diamonds spent, the gold received, and a
 * luck line when Crit is above 1. It then fades every child widget in, with a delay and duration
 * set by the row's index.
 */
using Dravalix.MWKShareLib;
using UnityEngine;

public class UIGoldExchangeItem : UIListItemComponent
{
    public const string LUCK_MESSAGE = "x{0:D}倍好运";

    public UILabel diamondLabel;

    public UILabel coinLabel;

    public UILabel doubleLuckyMessage;

    public override void Redraw()
    {
        base.Redraw();
        Dravalix.MWKShareLib.BuyGoldResultData buyGoldResultData = this.data as Dravalix.MWKShareLib.BuyGoldResultData;
        this.diamondLabel.text = buyGoldResultData.Cost.ToString();
        this.coinLabel.text = buyGoldResultData.Get.ToString();
        // Crit 3 gives "x3倍好运", and a Crit of 1 or less clears the line.
        if (buyGoldResultData.Crit > 1)
        {
            this.doubleLuckyMessage.text = string.Format("x{0:D}倍好运", buyGoldResultData.Crit);
        }
        else
        {
            this.doubleLuckyMessage.text = string.Empty;
        }
        UIWidget[] componentsInChildren = base.GetComponentsInChildren<UIWidget>();
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            this.Tween(componentsInChildren[i]);
        }
    }

    private void Tween(UIWidget widget)
    {
        widget.alpha = 0f;
        // Duration and delay both grow with the index. Index 2 waits 2.4 s and then fades over 2
        // s, while index 0 starts at once with zero duration.
        TweenAlpha tweenAlpha = TweenAlpha.Begin(widget.gameObject, 1f * (float)this.index, 1f);
        tweenAlpha.delay = 1.2f * (float)this.index;
    }
}
