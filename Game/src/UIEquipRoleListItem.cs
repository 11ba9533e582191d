/*
 * Redraws a role cell by loading the role's picture material from its constant data ID.
 */
using UnityEngine;

/// <summary>
/// 装备角色列表
/// </summary>
public class UIEquipRoleListItem : UIListItemComponent
{	
	public UITexture roleTexture;

	public override void Redraw()
	{
		base.Redraw();
		RoleData roleData = data as RoleData;
		roleTexture.material = MainManage.GetAssetManager().GetRolePicMaterial(roleData.ConstDataID);
	}
}
