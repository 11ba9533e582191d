/*
 * A list row that shows a friend's role icon, level and name, taken from the FriendData set as the
 * row's data.
 */
using Dravalix.MWKShareLib;
using UnityEngine;

public class UIDoublePlayItem : UIListItemComponent
{
    public UITexture iconTexture;

    public UILabel levelLabel;

    public UILabel nameLabel;

    private Dravalix.MWKShareLib.FriendData mFriendData;

    public override void OnDelete()
    {
        base.OnDelete();
    }

    public override void Redraw()
    {
        base.Redraw();
        this.mFriendData = (this.data as Dravalix.MWKShareLib.FriendData);
        this.iconTexture.material = MainManage.GetAssetManager().GetRoleIconMaterial(this.mFriendData.RoleID);
        // A level of 12 is shown as "LV12".
        this.levelLabel.text = "LV" + this.mFriendData.Level;
        this.nameLabel.text = this.mFriendData.Name;
    }

    /// <summary>
    /// Named OnClick so that NGUI's click message can reach it. It makes this row the owning list's
    /// selection.
    /// </summary>
    private void OnClick()
    {
        Debug.Log("OnClick");
        base.viewList.SelectIndex = base.index;
    }
}
