/*
 * A whale skill that sets up its whale, plays the skill sound and ends when the whale raises
 * mAcnWhaleEnd; ending unhooks the handler and destroys the object just once, since mWhale is
 * cleared.
 */
using UnityEngine;

/// <summary>
/// 鲸鱼技能
/// </summary>
public class WhaleSkillAI : BaseSkill
{
	public Whale mWhale = null;
	
	#region 委托事件
	
	protected override void ChildAwake()
	{
		if(mWhale != null)
		{
			mWhale.OutInitializeWhale();
			mWhale.mAcnWhaleEnd	+= SkillEnd;
			
			//播放音效
			m_am.PlayCharacterSkillSound(m_nSkillID - 1);
		}
	}
	
	protected override void SkillEnd()
	{
		base.SkillEnd();
		
		if(mWhale != null)
		{
			mWhale.mAcnWhaleEnd	-= SkillEnd;
			mWhale = null;
			GameObject.Destroy(gameObject);
		}
	}
	#endregion
		
}
