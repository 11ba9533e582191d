/*
 * Holds one entry tile on the main activity screen. InitActionItem stores the activity type and
 * picks the tile's background material for that type from the main activity panel. It also asks
 * that panel whether to show the red highlight and binds the detail button. Clicking the tile
 * opens the detail popup for the stored type. The parameterless overload only refreshes the
 * highlight.
 */
using UnityEngine;

/// <summary>
/// 活动入口单元
/// </summary>
public class ItemAction : UIListItemComponent 
{
    /// <summary>
    /// 活动背景序列帧
    /// </summary>
    public UITexture texActionBk;

    /// <summary>
    /// 活动详情按钮
    /// </summary>
    public NguiButton detailButton;

    /// <summary>
    /// 是否有红色高亮提示
    /// </summary>
    public GameObject objLightBk;

    /// <summary>
    /// Set by InitActionItem and read by the click handler, so a tile must be initialised before
    /// its button is used.
    /// </summary>
    public UIMainAction.Action_Type type;

    #region public method

    /// <summary>
    /// 初始化活动入口单元信息
    /// </summary>
    public void InitActionItem(UIMainAction.Action_Type curtype)
    {
        type = curtype;
        // A type not listed here keeps whatever material the texture already had.
        switch (curtype)
        {
            case UIMainAction.Action_Type.everyday:
                texActionBk.material = UIManage.m_UIManageInstance.m_UIMainGame.mainAction.everydayMat;

                break;
            case UIMainAction.Action_Type.upgrade:
                texActionBk.material = UIManage.m_UIManageInstance.m_UIMainGame.mainAction.upgradeMat;
                break;
            case UIMainAction.Action_Type.topup:
                texActionBk.material = UIManage.m_UIManageInstance.m_UIMainGame.mainAction.topupMat;
                break;
            default:
                break;
        }

        // The panel gets the enum as an int, along with the highlight object to toggle.
        UIManage.m_UIManageInstance.m_UIMainGame.mainAction.SetLightBk((int)type,objLightBk);
        InitNguiBtn(detailButton, "OnClickDetailButton");
    }
    /// <summary>
    /// 初始化活动入口单元信息
    /// </summary>
    public void InitActionItem()
    {
        // Uses the type stored by the earlier typed call to refresh only the highlight.
        UIManage.m_UIManageInstance.m_UIMainGame.mainAction.SetLightBk((int)type, objLightBk);
    }

    #endregion

    #region private method

    private void OnClickDetailButton()
    {
        // Types without a case do nothing on click.
        switch (type)
        {
            case UIMainAction.Action_Type.everyday:
                UIManage.m_UIManageInstance.m_UIMainGame.mainAction.OpenEverydayGiftDetailsBounce();
                break;
            case UIMainAction.Action_Type.topup:
                UIManage.m_UIManageInstance.m_UIMainGame.mainAction.OpentopupFullBagsDetailsBounce();
                break;
            case UIMainAction.Action_Type.upgrade:
                UIManage.m_UIManageInstance.m_UIMainGame.mainAction.OpenplayersUpgradeGiftDetailsBounce();
                break;
            default:
                break;
        }
    }
    #endregion
}
