/*
 * Fills one row of the chip-selling list from a Chip. When the chip may be sold, the row's sell
 * button hands the row's data to the puzzle screen. InitPuzzleItem keeps the ID, count, name and
 * total price in mpuzzleData, and OnClickSellButton stores that data on the puzzle screen before
 * opening the sell prompt.
 */
using UnityEngine;

public class PuzzleItem : UIListItemComponent 
{
    public UILabel puzzleName;
    public UILabel puzzleCount;
    public UILabel puzzleSellPrice;

    public NguiButton sellButton;
    public GameObject unclockObj;

    private SellPuzzleData mpuzzleData;

    public void InitPuzzleItem(Chip chipdata)
    {
        if (null == chipdata)
        {
            return;
        }

        mpuzzleData.puzzleID = chipdata.ChipID;
        mpuzzleData.count    = chipdata.Count;

        CHIP chipConst = ConstDataHelp.Get<CHIP>((int)ConstTableID.CHIP, mpuzzleData.puzzleID);
        string puzzleNameText = ConstDataHelp.GetChipName(mpuzzleData.puzzleID);
        string puzzleCountText = chipdata.Count.ToString();
        string puzzleSellPriceText = chipConst.n_PRICE.ToString();

        // The total is the CHIP table's unit price times the held count, so the whole stack is
        // priced at once, e.g. 25 × 4 = 100.
        mpuzzleData.totalsellprice = chipConst.n_PRICE * chipdata.Count;
        mpuzzleData.puzzleName = puzzleNameText;
        // A chip tied to an unlock shows its lock marker instead of the sell button and is drawn
        // in red NGUI color markup ([FF0000]...[-]). Only sellable rows get a click handler.
        bool isRelated = ConstDataHelp.IsChipRelatedUnlock(mpuzzleData.puzzleID);

        var sellbutton = sellButton.gameObject;
        NGUITools.SetActive(sellbutton, !isRelated);
        NGUITools.SetActive(unclockObj, isRelated);

        if (isRelated)
        {
            puzzleName.text = "[FF0000]" + puzzleNameText + "[-]";
            puzzleCount.text = "[FF0000]" + puzzleCountText + "[-]";
            puzzleSellPrice.text = "[FF0000]" + puzzleSellPriceText + "[-]";
        }
        else
        {
            puzzleName.text = "[2B5B9B]" + puzzleNameText + "[-]";
            puzzleCount.text = "[2B5B9B]" + puzzleCountText + "[-]";
            puzzleSellPrice.text = "[2B5B9B]" + puzzleSellPriceText + "[-]";
            
            InitNguiBtn(sellButton, "OnClickSellButton");
        }

    }

    void OnClickSellButton()
    {
        UIManage.m_UIManageInstance.uiPuzzle.mSellPuzzleData = mpuzzleData;
        UIManage.m_UIManageInstance.uiPuzzle.OpenSellPuzzleBounce();
    }
}
