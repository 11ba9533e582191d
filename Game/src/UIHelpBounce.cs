/*
 * Shows a help popup: Open stores the help record, fills the title and text, and sizes and
 * textures the picture before playing the bounce animation. Prop entries take a material straight
 * from the asset manager. Other entries load a picture by name and receive it through a callback.
 */
using UnityEngine;

public class UIHelpBounce : UIBasic
{
		public UILabel labHelpTitel;
		public UILabel labHelpContent;
		public UITexture texHelp = null;
	
		public Animation aniBounce;
	
		private HelpData mHelpData;
	
		public struct HelpData
		{
				public UIHelp.UIType uiType;
				public string titel;
				public string content;
				public HELP_SETTING setting;
			
		}

		protected override void Start ()
		{
				// Wires the back button by method name, so renaming Close would break it.
				InitNguiBtn (m_backbtn, "Close");
		}
	
		public void Open (HelpData helpdata)
		{
				mHelpData = helpdata;
				InitUIBounce ();
				Open (aniBounce, null);
		}
	
		public void Close ()
		{
				Close (aniBounce, null);
		}
	
		private void InitUIBounce ()
		{
				labHelpTitel.text = mHelpData.titel;
				labHelpContent.text = mHelpData.content;
			
				// For props, the setting whose n_ID is 4016 gets a wider 400 by 100 picture, and
				// every other prop gets 100 by 100.
				if (mHelpData.uiType == UIHelp.UIType.Props) {
						if (mHelpData.setting.n_ID == 4016) {
								texHelp.transform.localScale = new Vector3 (400, 100, 1);
						} else {
								texHelp.transform.localScale = new Vector3 (100, 100, 1);
						}		
					
						SetItemMaterial ();
						return;	
				}
			
				texHelp.transform.localScale = new Vector3 (692, 392, 1);
				// Clears the previous material so the old picture is not shown while the new one
				// loads asynchronously.
				texHelp.material = null;
				MainManage.GetAssetManager ().LoadHelpTexture (mHelpData.setting.s_PHOTO, LoadMaterialCallback);
		}
	
		//处理道具介绍图片
		private void SetItemMaterial ()
		{
				// Prop IDs are turned into a zero-based material index, so n_ID 4003 gives 4003 -
				// 4000 - 1 = 2.
				int n = mHelpData.setting.n_ID - 4000 - 1;
				texHelp.material = MainManage.GetAssetManager ().GetUIHelpItemMaterial (n);
		}
	
		//处理装备和静魂符介绍图片
		private void LoadMaterialCallback (Material mat)
		{
				texHelp.material = mat;
		}
}
