/*
 * Lists the player's chips for sale and sends a sale to the server. UpdatePuzzleList recycles the
 * previous rows through a pool and builds one PuzzleItem per chip with a positive count. A row's
 * sell click stores its data in mSellPuzzleData and opens the prompt through OpenSellPuzzleBounce,
 * and SellPuzzle sells whatever that field holds.
 */
using UnityEngine;
using System.Collections.Generic;


public class UIPuzzle : UIBasic 
{
    public UIGrid puzzleListGrid;
    public GameObject prePuzzle;
    private GameObjectRecyclePool mpool;

    private List<GameObject> mpuzzleList = new List<GameObject>();
    
    public SellPuzzleData mSellPuzzleData;
    public SellPuzzleTips mSellPuzzleTips;

    protected override void Start()
    {
        base.Start();       
    }

    public override void UpdateUI()
    {
        base.UpdateUI();

        UpdatePuzzleList();
    }

    void UpdatePuzzleList()
    {
        // The pool is made on first use with the row prefab and kept for later rebuilds.
        if (mpool == null)
        {
            mpool = new GameObjectRecyclePool();
            mpool.prefab = prePuzzle;
        }

        if (null != mpuzzleList && mpuzzleList.Count > 0)
        {
            foreach (GameObject go in mpuzzleList)
            {
                mpool.Recycle(go);
            }

            mpuzzleList.Clear();
        }
        List<Chip> chipList = new List<Chip>();
        foreach (Chip chipdata in GameData.Instance.ChipList)
        {
            if (chipdata.Count > 0)
            {
                chipList.Add(chipdata);
            }
        }
        Transform parentTransform = puzzleListGrid.transform;
        for (int i = 0; i < chipList.Count; i++)
        {
            GameObject puzzle = mpool.Get(parentTransform);
            mpuzzleList.Add(puzzle);
            // Rows are stacked downward by hand, e.g. with a cellHeight of 80 the third row sits
            // at y -160.
            puzzle.transform.localPosition = new Vector3(0, -puzzleListGrid.cellHeight * i, 0);
            puzzle.transform.localScale = Vector3.one;
            PuzzleItem item = puzzle.GetComponent<PuzzleItem>();
            item.InitPuzzleItem(chipList[i]);
        }

    }

    //碎片兑换金币
    public void SellPuzzle(System.Action callback)
    {
        var serverResultManager = Singleton<ServerResultManager>.Instance;
        // Sells the stored chip's whole held count. On success the list is rebuilt before the
        // callback runs; on failure neither happens.
        serverResultManager.SellPuzzle(mSellPuzzleData.puzzleID, mSellPuzzleData.count,
            (state, data) =>
            {
                if(state)
                {
                    UpdatePuzzleList();
                    if(callback != null)
                    {
                        callback();
                    }
                }
            });
    }

    public void OpenSellPuzzleBounce()
    {
        mSellPuzzleTips.OpenSellTips();
    }
}
