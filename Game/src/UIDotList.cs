/*
 * Builds a row of page dots. init creates the pool from dotPrefab on first use, recycles the old
 * dots, takes totalPage new ones under the grid and asks the grid to reposition them.
 * SetCurrentIndex then checks only the dot at that index.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIDotList : MonoBehaviour
{
	/// <summary>
	/// 自动排列用的网格.
	/// </summary>
	public	UIGrid		grid;
	public	GameObject	dotPrefab;
	
	private GameObjectRecyclePool	mPool;
	private List<UIDotItem>			mList = new List<UIDotItem>();
	
	public void init(int totalPage)
	{
		if(null == mPool)
		{
			mPool = new GameObjectRecyclePool(dotPrefab);
		}
		for(int i=0;i<mList.Count;i++)
		{
			mPool.Recycle(mList[i].gameObject);
		}
		mList.Clear();
		
		Transform t = grid.transform;
		for(int i=0;i<totalPage;i++)
		{
			GameObject go = mPool.Get(t);
			// The numeric suffixes, such as "000" and "001", keep the names in page order.
			go.name = string.Format(dotPrefab.name + "{0:D3}",i);
			mList.Add(go.GetComponent<UIDotItem>());
		}
		grid.SendMessage("Reposition", SendMessageOptions.DontRequireReceiver);
	}
		
	public void SetCurrentIndex(int index)
	{
		for(int i=0;i<mList.Count;i++)
		{
			mList[i].isChecked = (index == i);
		}
	}
}
