using UnityEngine;

/// <summary>
/// 宠物技能界面，GamePlayUI.mPetSkillUI 只持有它的引用
/// </summary>
public class PetSkillUI : MonoBehaviour
{
}
