/*
 * Animates the player's weekly rank change. The player's row swaps one cell at a time with each
 * friend it passed, and the panel scrolls along during some swaps. UpdateUI reads the old index
 * from lastRankIndex and the new one from the player's place in WeekRankFriendList, builds the
 * rows from a pool and starts StartAnimation. Update scrolls only while that coroutine sets
 * mStartScroll, and ResetUI returns every row to the pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dravalix.MWKShareLib;


public class UIRankMoveUp : UIBasic
{
    public NguiButton shareButton;

    public UIGrid grid;
    public UIDraggablePanel draggablePanel;
    public RankMoveUpItem rankListItem;

    private RankMoveUpItem mMoveItem;
    private GameObjectRecyclePool mPool;
    private bool mStartScroll;
    private float totalDeltaTime;

    private int mLastRankIndex;
    private int mCurrentRankIndex;

    public float animationScale = 1.2f;
    public float animationScaleSeconds = 0.2f;
    public float animationMoveSeconds = 0.2f;
    public float animationMoveDelaySeconds = 0.1f;
    public float delayStartAnimation = 1f;

    private List<RankMoveUpItem> mItems =  new List<RankMoveUpItem>();

    protected override void Start()
    {
        base.Start();
    }

    void Update()
    {
        if (mStartScroll)
        {
            totalDeltaTime += Time.deltaTime;
            
            float movePos = 0;

            // The speed is cellHeight / animationMoveSeconds, and the frame that passes the step
            // length moves only the remainder. E.g. cellHeight 100 and 0.2 s give 500 per second;
            // after 0.17 s (85 moved), a 0.05 s frame moves 500 × (0.05 - 0.22 + 0.2) = 15, for
            // 100 in all.
            if (totalDeltaTime > animationMoveSeconds)
            {
                movePos = -grid.cellHeight / animationMoveSeconds * (Time.deltaTime - totalDeltaTime + animationMoveSeconds);
            }
            else
            {
                movePos = -grid.cellHeight / animationMoveSeconds * Time.deltaTime;
            }

            draggablePanel.MoveRelative(new Vector3(0, movePos, 0));
        }
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        if (mPool == null)
            mPool = new GameObjectRecyclePool(rankListItem.gameObject);

        mLastRankIndex = GameData.Instance.lastRankIndex;
        // Indices are 0-based, so a smaller index is a higher rank. IndexOf gives -1 when the
        // player's data is not in the list.
        mCurrentRankIndex = GameData.Instance.WeekRankFriendList.IndexOf(GameData.Instance.SelfFriendData);
        CreatePlayerRankData(mLastRankIndex, mCurrentRankIndex);
        StartCoroutine(StartAnimation(mLastRankIndex, mCurrentRankIndex));
    }


    private void CreatePlayerRankData(int lastScoreNum, int nextScoreNum)
    {
        var friends = GameData.Instance.WeekRankFriendList;
        // True when the player's index fell, i.e. the player rose. Otherwise no friend rows are
        // built and only the player's row appears.
        var isDown = nextScoreNum < lastScoreNum;

        GameObject go = null;
        Transform parentTrans = grid.gameObject.transform;
        for (int i = 0; i < friends.Count; i++)
        {
            FriendData fd = friends[i];
            if (fd == GameData.Instance.SelfFriendData)
            {
                continue;
            }

            int rank = i;
            // Takes friends from just above the new index through the old one. E.g. old 5 and new
            // 2 give indices 1, 3, 4 and 5, skipping the player at 2. Index 1 is Normal with rank
            // 2, and 3, 4 and 5 are Down with ranks 4, 5 and 6.
            if (isDown && (rank <= lastScoreNum) && (rank >= nextScoreNum -1))
            {
                go = mPool.Get(parentTrans);
                RankMoveUpItem rankMoveUpItem = go.GetComponent<RankMoveUpItem>();
                if (i >= nextScoreNum)
                {
                    rankMoveUpItem.InitializeData(RankMoveUpItem.MoveType.Down, fd, rank + 1);
                }
                else
                {
                    rankMoveUpItem.InitializeData(RankMoveUpItem.MoveType.Normal, fd, rank + 1);
                }

                mItems.Add(rankMoveUpItem);
                // Zero-padded names such as "003" compare in index order.
                go.name = string.Format("{0:D3}", rank);
            }
        }


        go = mPool.Get(parentTrans);
        // The player's row is named after the old index but shows the new rank number.
        go.name = string.Format("{0:D3}", lastScoreNum);
        mMoveItem = go.GetComponent<RankMoveUpItem>();
        mMoveItem.InitializeData(isDown ? RankMoveUpItem.MoveType.Up : RankMoveUpItem.MoveType.Down,
                GameData.Instance.SelfFriendData, mCurrentRankIndex + 1);

        grid.Reposition();
    }


    IEnumerator StartAnimation(int fromIndex, int toIndex)
    {
        yield return new WaitForSeconds(delayStartAnimation);

        NGUITools.SetActive(shareButton.gameObject, false);
        NGUITools.SetActive(m_backbtn.gameObject, false);

        int pageCount = 3;
        draggablePanel.ResetPosition();
        draggablePanel.SetDragAmount(0.5f, 0, false);
        // E.g. with 4 rows the panel is moved by 4 - (3 - 1) = 2 cells.
        draggablePanel.MoveRelative(new Vector3(0, grid.cellHeight * (mItems.Count - (pageCount -1)), 0));

        TweenScale.Begin(mMoveItem.gameObject, animationScaleSeconds, Vector3.one * animationScale);
        yield return new WaitForSeconds(animationScaleSeconds);

        // Walks upward from the last item; each passed friend swaps one cell with the
        // player.
        for (int i = mItems.Count - 1; i >= 0; i--)
        {
            RankMoveUpItem item = mItems[i];
            if (item.rankIndex > mCurrentRankIndex)
            {
                mMoveItem.cacheTransform.name = string.Format("{0:D3}", toIndex);
                var targetPos = mMoveItem.cacheTransform.localPosition;
                targetPos.y += grid.cellHeight;
                TweenPosition.Begin(mMoveItem.gameObject, animationMoveSeconds, targetPos);

                var targetDownPos = mItems[i].cacheTransform.localPosition;
                targetDownPos.y -= grid.cellHeight;
                TweenPosition.Begin(mItems[i].gameObject, animationMoveSeconds, targetDownPos);

                if (item.rankIndex <= fromIndex)
                {
                    // Scrolling runs only for rows whose rankIndex is at most fromIndex and above
                    // 2. For the other rows the panel stays still during the swap.
                    if (item.rankIndex > 2)
                    {
                        mStartScroll = true;
                    }
                }
                yield return new WaitForSeconds(animationMoveSeconds);

                // The scroll state is cleared after each step so the next step's timing starts
                // from zero.
                mStartScroll = false;
                totalDeltaTime = 0;
                yield return new WaitForSeconds(animationMoveDelaySeconds);
            }
        }

        TweenScale.Begin(mMoveItem.gameObject, animationScaleSeconds, Vector3.one);
        yield return new WaitForSeconds(animationScaleSeconds);

        // Only the back button comes back; the share button stays hidden.
        NGUITools.SetActive(m_backbtn.gameObject, true);
    }

   
    public override void ResetUI()
    {
        base.ResetUI();
        totalDeltaTime = 0;
        mStartScroll = false;

        var count = mItems.Count;
        for (int i = 0; i < count; i++)
        {
            mPool.Recycle(mItems[i].gameObject);
        }
        mItems.Clear();

        // This needs an earlier UpdateUI, which creates mPool and mMoveItem.
        mPool.Recycle(mMoveItem.gameObject);

        UISprite uiSprite = GetComponent<UISprite>();
        if (uiSprite != null && uiSprite.atlas != null)
        {
            Resources.UnloadAsset(uiSprite.atlas.spriteMaterial);
        }

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    public void ClickShareButton()
    {

    }
}
