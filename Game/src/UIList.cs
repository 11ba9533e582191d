/*
 * Builds a list of pooled item objects from a data list and tracks one selected item. Setting
 * dataList does one of two things. If the count is the same as last time, it rebinds the existing
 * items. Otherwise it returns the items to the pool and creates one per entry. Either way, each
 * item then takes the entry at its own index and is redrawn. The pool is made only in UpdateUI, so
 * UpdateUI must run before any items are created. Subclasses add per-item refresh and selection
 * handling through the two virtual methods.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.Collections;

public class UIList : UIBaseMoney
{
	public UIGrid grid;
	public GameObject itemPrefab;

	/// <summary>
	/// Count of mDataList at the last rebuild; a new list with this count reuses the current items.
	/// </summary>
	private int mCheckCount = 0;
	private IList mDataList = null;
	/// <summary>
	/// Set when the count changes so that CreateItems rebuilds the items instead of only refreshing
	/// them.
	/// </summary>
	private bool isNeedCreateItem = false;
	private int mSelectIndex = -1;
	private List<UIListItem> mListItems = new List<UIListItem>();
	private UIDraggablePanel mDraggablePanel;
	private GameObjectRecyclePool mRecyclePool;

	public int SelectIndex {
		get {
			return mSelectIndex;
		}
		// Deselects the old item, marks the new one, refreshes all items, then notifies; an index
		// outside 0..Count-1, such as -1, clears the selection without notifying.
		set {
			if (mSelectIndex > -1 && mSelectIndex < mListItems.Count) {
				mListItems [mSelectIndex].isSelect = false;
				OnSelectItem (mListItems [mSelectIndex], false);
			}
			mSelectIndex = value;
			if (mSelectIndex > -1 && mSelectIndex < mListItems.Count) {
				mListItems [mSelectIndex].isSelect = true;
			}
			RefreshItems ();
			if (mSelectIndex > -1 && mSelectIndex < mListItems.Count) {
				OnSelectItem (mListItems [mSelectIndex], true);
			}
		}
	}

	public List<UIListItem> listItems {
		get {
			return mListItems;
		}
	}

	public IList dataList {
		get {
			return mDataList;
		}
		set {
			//设置数据时，如果列表中的记录数与之前的相等，保留已有列表项，更新其数据即可
			if (value != null && value.Count == mCheckCount) {
				mDataList = value;
				RefreshItems ();
			} else {
				//如果相等的情况就不用创建和删除列表项，减少Find查找时间
				if (mCheckCount != (value == null ? 0 : value.Count)) {
					isNeedCreateItem = true;
				}
				mDataList = value;
				
				if (mDataList != null) {
					mCheckCount = mDataList.Count;
				} else {
					mCheckCount = 0;
				}
				
				CreateItems ();
			}
		}
	}

	public UIDraggablePanel draggablePanel {
		get {
			if (mDraggablePanel == null) {
				mDraggablePanel = GetComponentInChildren<UIDraggablePanel> ();
			}
			return mDraggablePanel;
		}
	}

	public override void UpdateUI ()
	{
		base.UpdateUI ();
		
		if (mRecyclePool == null && grid != null) {
			mRecyclePool = new GameObjectRecyclePool (itemPrefab);
		}
		
		for (int i = 0; i < mListItems.Count; i++) {
			mListItems [i].Redraw ();
		}
	}

	public override void ResetUI ()
	{
		base.ResetUI ();
		
		//删除列表
		SelectIndex = -1;
		for (int i = 0; i < mListItems.Count; i++) {
			mListItems [i].OnDelete ();
			mRecyclePool.Recycle (mListItems [i].gameObject);
		}
		mListItems.Clear ();
		// Resets mCheckCount to 0 and runs CreateItems, which has no items left to recycle.
		dataList = null;
	}

	//将遮罩面板归位到顶部
	public void MoveToTop ()
	{
		//将列表菜单中的当前面板归位到顶部
		draggablePanel.ResetPosition ();
	}

	private void CreateItems ()
	{
		if (mDataList == null) {
			RecycleItems ();
			return;
		}
		
		if (isNeedCreateItem) {
			//创建和删除列表项
			RecycleItems ();
			Transform parentItem = grid.transform;
			for (int i = 0; i < mDataList.Count; i++) {
				GameObject itemObj = mRecyclePool.Get (parentItem);
				//开始创建并命名
				StringBuilder sb = new StringBuilder ();
				sb.Append (mRecyclePool.prefab.name);
				// Pads the index to three digits, so prefab "Row" with index 7 gives "Row007".
				string itemName = sb.AppendFormat ("{0:D3}", i).ToString ();
				UIListItem item = itemObj.GetComponent<UIListItem> ();
				item.name = itemName;
				item.index = i;
				item.viewList = this;
				item.Initialize ();
				mListItems.Add (item);
				
				UpdateItems (item);
				grid.Reposition ();
			}
		}
		//刷新每个列表项
		RefreshItems ();
	}

	// Returns every list item to the pool.
	private void RecycleItems ()
	{
		for (int i = 0; i < mListItems.Count; i++) {
			mRecyclePool.Recycle (mListItems [i].gameObject);
		}
		mListItems.Clear ();
	}

	private void RefreshItems ()
	{
		for (int i = 0; i < mListItems.Count; i++) {
			// Pairs items and data by index, so mDataList needs at least as many entries as there
			// are items.
			mListItems [i].data = mDataList [i];
			mListItems [i].Redraw ();
			UpdateItems (mListItems [i]);
		}
	}

	//在此方法中可处理一些额外需要刷新的数据
	protected virtual void UpdateItems (UIListItem item)
	{

	}

	//在此方法中可对当前选中的列表项进行额外操作
	protected virtual void OnSelectItem (UIListItem item, bool isSelect)
	{

	}
}
