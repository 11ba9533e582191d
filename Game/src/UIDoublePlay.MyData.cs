using Dravalix.MWKShareLib;

public partial class UIDoublePlay
{
	/// <summary>
	/// The player's own side of the screen: role picture, level and name, as SetFriendData does for
	/// the partner.
	/// </summary>
	void SetMyData (FriendData self)
	{
		playerRolePic.material = MainManage.GetAssetManager().GetRolePicMaterial(self.RoleID);
		playerLevelLabel.text = self.Level.ToString();
		playerNameLabel.text = self.Name;
	}
}
