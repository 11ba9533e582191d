/*
 * Confirmation popup for selling puzzle pieces. OpenSellTips fills three coloured lines from UI
 * texts 44–46 with the name, count and total price in uiPuzzle.mSellPuzzleData, then plays the
 * open bounce. OK hands the sale to uiPuzzle.SellPuzzle, whose callback closes the popup.
 */
using UnityEngine;

public class SellPuzzleTips : UIBasic
{
    public Animation sellTipsAnimation;
    public NguiButton cancleButton;
    public NguiButton okButton;
    public UILabel tipsContent;

    protected override void Start()
    {
        base.Start();
        // OK sells the chosen pieces, cancel closes the tips.
        InitNguiBtn(okButton, "OnClickConfirmSellButton");
        InitNguiBtn(cancleButton, "Close");
    }

    void Update()
    {

    }

    void Open()
    {
        PlayOpenBounceAni(sellTipsAnimation, sellTipsAnimation.gameObject, null);

    }
    public void Close()
    {
        PlayCloseBounceAni(sellTipsAnimation, sellTipsAnimation.gameObject, null);
    }

    public void OpenSellTips()
    {
       
        // Each NGUI [RRGGBB]…[-] tag colours the whole line, and the inserted value carries its
        // own tag, so it keeps a different colour inside the line.
        string orfgint = "[2B5B9B]"+ConstDataHelp.GetUIText(44)+"[-]";
        string orfgoutt = "[2B5B9B]" + ConstDataHelp.GetUIText(45) + "[-]";
        string orfgresult= "[2B5B9B]" + ConstDataHelp.GetUIText(46) + "[-]";
        string nameText = "[006CFF]" + UIManage.m_UIManageInstance.uiPuzzle.mSellPuzzleData.puzzleName + "[-]";
        string countText = "[006CFF]" + UIManage.m_UIManageInstance.uiPuzzle.mSellPuzzleData.count.ToString() + "[-]";
        string resultText = "[FF0000]" + UIManage.m_UIManageInstance.uiPuzzle.mSellPuzzleData.totalsellprice.ToString() + "[-]";

        // Each template gets exactly one value: name, count and total price, in that order.
        orfgint = ConstDataHelp.ParseString(orfgint, new object[] { nameText });
        orfgoutt = ConstDataHelp.ParseString(orfgoutt, new object[] { countText });
        orfgresult = ConstDataHelp.ParseString(orfgresult, new object[] { resultText });

        // The three lines are joined with \r\n, in the order name, count, price.
        tipsContent.text = orfgint + "\r\n"+ orfgoutt + "\r\n"+ orfgresult;
  
        Open();
    }

    private void OnClickConfirmSellButton()
    {
        // The popup closes only when SellPuzzle invokes its callback.
        UIManage.m_UIManageInstance.uiPuzzle.SellPuzzle(() =>
        {
            Close();            
        });
    }
}
