using UnityEngine;
using Define.Pet;

/// <summary>
/// 宠物技能界面，GamePlayUI.mPetSkillUI 只持有它的引用。
/// While the player's pet fights it uses its special skill every SKILL_TRIGGER_DELAY seconds: a missile (ForkJi)
/// that flies up beside the player and then follows a monster on the screen; the next waits until it is gone.
/// </summary>
public class PetSkillUI : MonoBehaviour
{
	public GameObject m_preForkJi;							// 宠物技能：追踪飞弹

	private const float SKILL_TRIGGER_DELAY = 10.0f;		// 技能间隔（秒）
	private PetSpecialSkill mPetSpecialSkill = null;
	private ForkJi mForkJi = null;

	void Update()
	{
		if (!PetBattleManage.Instance.IsPetBattle(PetBattleManage.SetWhosePet.SetPlayerPet))
		{
			return;
		}
		if (mPetSpecialSkill == null)
		{
			// 宠物参战一个间隔后第一次放技能
			mPetSpecialSkill = new PetSpecialSkill();
			mPetSpecialSkill.GetCurSkillTriggerDelay = SKILL_TRIGGER_DELAY;
			mPetSpecialSkill.mLastSkillTriggerTime = Time.time;
		}
		if (mForkJi != null || Time.time - mPetSpecialSkill.mLastSkillTriggerTime < mPetSpecialSkill.GetCurSkillTriggerDelay)
		{
			return;
		}
		mPetSpecialSkill.mLastSkillTriggerTime = Time.time;
		mForkJi = ((GameObject)Instantiate(m_preForkJi)).GetComponent<ForkJi>();
		mForkJi.mAcnEnd += ForkJiEnd;
		mForkJi.InitializeFJSkill();
	}

	// 飞弹飞出屏幕或打中Boss
	void ForkJiEnd()
	{
		Destroy(mForkJi.gameObject);
		mForkJi = null;
	}
}
