/*
 * Shows an equipment icon by sprite name, sized to the sprite's pixel size.
 */
using UnityEngine;

public class EquipEffectMessage : MonoBehaviour
{
	public UISprite mSpEquip;
	
	public void InitializeEquip(string spName)
	{
		mSpEquip.spriteName = spName;
		mSpEquip.MakePixelPerfect();
	}
}
