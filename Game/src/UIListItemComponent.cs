using UnityEngine;

/// <summary>
/// A row of a UIListComponent: the list sets data, index and viewList, then calls Redraw.
/// </summary>
public class UIListItemComponent : MonoBehaviour
{
    public object data;
    public int index = 0;
    public UIListComponent viewList;

    private bool mIsSelect = false;
    private Transform mCacheTransform;

    public Transform cacheTransform
    {
        get
        {
            if (mCacheTransform == null)
            {
                mCacheTransform = transform;
            }
            return mCacheTransform;
        }
    }

    public virtual bool isSelect
    {
        get { return mIsSelect; }
        set { mIsSelect = value; }
    }

    /// <summary>
    /// Called when the list drops the row; rows holding resources release them here.
    /// </summary>
    public virtual void OnDelete()
    {
    }

    /// <summary>
    /// Shows data; each row type draws its own.
    /// </summary>
    public virtual void Redraw()
    {
    }

    /// <summary>
    /// Points the button at this row's method by name; a null button is skipped.
    /// </summary>
    protected void InitNguiBtn(NguiButton btn, string methodName)
    {
        if (btn != null)
        {
            btn.m_objTarget = gameObject;
            btn.m_strOnClick = methodName;
            btn.gameObject.SetActive(true);
        }
    }
}
