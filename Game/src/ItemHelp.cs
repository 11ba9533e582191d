/*
 * Shows one entry in the help list. InitHelpItem sets the label's text and pivot and stores the
 * help id. It then sizes and offsets the click collider from the text length so that clicks land
 * on the visible text. Awake binds the button, and a click opens the help popup for the stored id.
 */
using UnityEngine;

public class ItemHelp : UIListItem
{
    public UILabel labHelpName;

    public UIButton helpButton;

    /// <summary>
    /// Set by InitHelpItem and sent to OpenUIHelpBounce when the entry is clicked.
    /// </summary>
    public int excleID;

    public BoxCollider itemCollider;
    #region public method

    /// <summary>
    /// 初始化关于dialog单元对象
    /// </summary>
    /// <param name="id">帮助排序ID</param>
    /// <param name="name">帮助名称</param>
    /// <param name="pivot">帮助排序支点</param>
    public void InitHelpItem(int id, string name, UIWidget.Pivot pivot)
    {
        labHelpName.pivot = pivot;
        labHelpName.text = name;
        labHelpName.transform.localPosition = Vector3.zero;

        excleID = id;

        // Integer division makes the width 60 per two characters, with at least 60. Five
        // characters give 5 / 2 * 60 = 120, and one character gives 0, raised to 60.
        int colliderSize = name.Length / 2 * 60;
        colliderSize = Mathf.Max(60, colliderSize);
        itemCollider.size = new Vector3(colliderSize, 20, 1);

        switch (pivot)
        {
            case UIWidget.Pivot.Center:
                itemCollider.center = new Vector3(0, 0, -1);
                break;
            case UIWidget.Pivot.Left:
                // A left-pivoted label grows to the right, so the collider centre moves right by
                // 10 per character. Right pivot mirrors this. z = -1 keeps the collider just in
                // front of the label.
                itemCollider.center = new Vector3(name.Length * 10, 0, -1);
                break;
            case UIWidget.Pivot.Right:
                itemCollider.center = new Vector3(-name.Length * 10, 0, -1);
                break;
            default:
                break;
        }
    }

    #endregion

    #region MonoBehavior

    private void Awake()
    {
        // Binding in Awake means the handler exists before InitHelpItem runs, and it reads excleID
        // at click time.
        UIEventListener.Get(helpButton.gameObject).onClick = OnClickButton;
    }



    private void OnClickButton(GameObject go)
    {
        UIManage.m_UIManageInstance.m_UIHelp.OpenUIHelpBounce(excleID);
    }
    #endregion
}
