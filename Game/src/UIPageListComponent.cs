using System;
using UnityEngine;

/// <summary>
/// A list whose rows are grouped in pages of pageSize; currentPage stays within the pages the data fills and
/// onChangePage hears each change.
/// </summary>
public class UIPageListComponent : UIListComponent
{
    public int pageSize = 1;

    public Action onChangePage;

    private int mCurrentPage = 0;

    public int pageCount
    {
        get
        {
            int count = dataList == null ? 0 : dataList.Count;
            int size = Mathf.Max(1, pageSize);
            return Mathf.Max(1, (count + size - 1) / size);
        }
    }

    public int currentPage
    {
        get { return Mathf.Min(mCurrentPage, pageCount - 1); }
        set
        {
            int page = Mathf.Max(0, Mathf.Min(value, pageCount - 1));
            if (page == currentPage)
            {
                return;
            }
            mCurrentPage = page;
            if (onChangePage != null)
            {
                onChangePage();
            }
        }
    }

    public void Reposition()
    {
        if (grid != null)
        {
            grid.Reposition();
        }
    }
}
