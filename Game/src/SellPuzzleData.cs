/// <summary>
/// One sell entry: puzzle id, count, total sale price and name.
/// </summary>
public struct SellPuzzleData
{
    public int puzzleID;
    public short count;
    public int totalsellprice;
    public string puzzleName;
}
