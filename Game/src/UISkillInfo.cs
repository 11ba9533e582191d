/*
 * Popup that shows a role skill's highlighted icon, name and description, fills them in before
 * opening, and closes when the back button is pressed.
 */
using UnityEngine;

// 角色技能信息窗口
public class UISkillInfo : UIPopUpWindow 
{
	public UIButton backButton;
	public UITexture icon;
	public UILabel skillName;
	public UILabel skillInfo;
	void Awake()
	{
		UIEventListener.Get(backButton.gameObject).onClick += ClickBackButton;
	}
	public void Open(ROLE_SKILL skill)
	{
		icon.material=MainManage.GetAssetManager().GetSkillHighLightIcon(skill.n_ID);
		// The name and description are looked up as UI text by the skill's n_NAME and n_MOUNT ids.
		skillName.text=ConstDataHelp.GetUIText(skill.n_NAME);
		skillInfo.text=ConstDataHelp.GetUIText(skill.n_MOUNT);
		base.Open();	
	}
	void ClickBackButton(GameObject go)
	{
		Close();
	}
}
