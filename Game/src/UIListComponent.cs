using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds one row from itemPrefab under grid for each element of dataList, and tracks the
/// selected row; selectCallBack hears every selection.
/// </summary>
public class UIListComponent : MonoBehaviour
{
    public UIGrid grid;
    public GameObject itemPrefab;

    public Action selectCallBack;

    private IList mDataList;
    private int mSelectIndex = -1;
    private List<UIListItemComponent> mListItems = new List<UIListItemComponent>();
    private GameObjectRecyclePool mRecyclePool;

    public List<UIListItemComponent> listItems
    {
        get { return mListItems; }
    }

    /// <summary>
    /// Setting it makes one row per element (reusing the rows there are) and redraws them all; the list keeps
    /// the elements it drew, so a later change to the caller's list (a logout clears GameData's) shows only when set again.
    /// </summary>
    public IList dataList
    {
        get { return mDataList; }
        set
        {
            mDataList = value == null ? null : new ArrayList(value);
            CreateItems();
        }
    }

    public int SelectIndex
    {
        get { return mSelectIndex; }
        set
        {
            mSelectIndex = value;
            for (int i = 0; i < mListItems.Count; i++)
            {
                mListItems[i].isSelect = i == mSelectIndex;
            }
            if (selectCallBack != null)
            {
                selectCallBack();
            }
        }
    }

    /// <summary>
    /// The element of the selected row; null when none is selected.
    /// </summary>
    public object SelectData
    {
        get
        {
            if (mDataList == null || mSelectIndex < 0 || mSelectIndex >= mDataList.Count)
            {
                return null;
            }
            return mDataList[mSelectIndex];
        }
    }

    // Scrolls the list back to its first row.
    public void MoveToTop()
    {
        UIDraggablePanel panel = GetComponentInChildren<UIDraggablePanel>();
        if (panel != null)
        {
            panel.ResetPosition();
        }
    }

    private void CreateItems()
    {
        int count = mDataList == null ? 0 : mDataList.Count;
        if (mRecyclePool == null)
        {
            mRecyclePool = new GameObjectRecyclePool(itemPrefab);
        }
        while (mListItems.Count > count)
        {
            UIListItemComponent last = mListItems[mListItems.Count - 1];
            mListItems.RemoveAt(mListItems.Count - 1);
            last.OnDelete();
            mRecyclePool.Recycle(last.gameObject);
        }
        Transform parent = grid != null ? grid.transform : transform;
        while (mListItems.Count < count)
        {
            GameObject itemObj = mRecyclePool.Get(parent);
            itemObj.name = string.Format("{0}{1:D3}", itemPrefab.name, mListItems.Count);
            UIListItemComponent item = itemObj.GetComponent<UIListItemComponent>();
            item.viewList = this;
            mListItems.Add(item);
        }
        if (mSelectIndex >= count)
        {
            mSelectIndex = -1;
        }
        for (int i = 0; i < count; i++)
        {
            mListItems[i].index = i;
            mListItems[i].data = mDataList[i];
            mListItems[i].Redraw();
            mListItems[i].isSelect = i == mSelectIndex;
        }
        if (grid != null)
        {
            grid.Reposition();
        }
    }
}
