/*
 * Shows a role's picture and remembers its ID. A null role leaves both the ID and the texture
 * unchanged.
 */
using UnityEngine;

public class PlayerItem : MonoBehaviour
{
	public UITexture mTexPlayer;
	private int mRoleId;

	public int GetRoleId
	{
		get
		{
			return this.mRoleId;
		}
	}

	public void InitializePlayerItem(RoleData data)
	{
		if (data == null) {
			return;	
		}
		mRoleId = data.ConstDataID;
		
		if (this.mTexPlayer != null)
		{
			this.mTexPlayer.material = MainManage.GetAssetManager().GetRolePicMaterial(data.ConstDataID);
		}
	}
}
