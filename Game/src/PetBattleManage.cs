/*
 * Brings the player's pet and the battle friend's pet into a round, then drives them as a group.
 * EnterGame puts one PetBasicMessage per owner into mListPets, waits PET_ENTER_TIME if any exist,
 * and fires mDelPetEnterGameSuc. The other methods walk that list, filtered by SetWhosePet. Awake
 * sets mInstance, so the instance that woke last is the one Instance returns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Define.Pet;

/// <summary>
/// 宠物战斗管理：带玩家与良师益友的宠物进场，切换战斗/休息，回收子弹，并给出屏幕边界。
/// Lives in the game scene; Instance creates it there when no object carries it yet.
/// </summary>
public class PetBattleManage : MonoBehaviour
{
	public enum SetWhosePet
	{
		SetPlayerPet,							// 玩家的宠物
		SetFriendPet,							// 良师益友的宠物
		SetAll,									// 全部
	}

	public delegate void DelPetEnterGameSuc();
	public DelPetEnterGameSuc mDelPetEnterGameSuc;		// 宠物进场完成

	private const float PET_ENTER_TIME = 1.0f;			// 宠物从屏幕下方飞到主人身边的时间
	private static PetBattleManage mInstance = null;
	private List<PetBasicMessage> mListPets = new List<PetBasicMessage>();

	public static PetBattleManage Instance
	{
		get
		{
			if (mInstance == null)
			{
				// AddComponent runs Awake at once on the new active object, and that also sets
				// mInstance.
				mInstance = new GameObject("PetBattleManage").AddComponent<PetBattleManage>();
			}
			return mInstance;
		}
	}

	void Awake()
	{
		mInstance = this;
	}

	#region 屏幕
	public Vector3 GetScreenLeftButtom
	{
		get { return MainManage.GetGamePlayUI().ComputePoint(0f, 0f); }
	}

	public Vector3 GetScreenRightTop
	{
		get { return MainManage.GetGamePlayUI().ComputePoint(1f, 1f); }
	}

	// 两点围成的范围内的随机一点
	public Vector3 GetRandomPos(Vector3 v3From, Vector3 v3To)
	{
		// Each axis is drawn on its own: (0,0,0) and (2,4,0) give x in 0..2, y in 0..4 and z 0.
		return new Vector3(Random.Range(v3From.x, v3To.x), Random.Range(v3From.y, v3To.y), Random.Range(v3From.z, v3To.z));
	}
	#endregion

	#region 宠物
	// 玩家或良师益友带了宠物
	public bool IsExistPet()
	{
		// A friend counts only when GetFriendPetData builds pet data, so a friend with no pet, or
		// with no AI on the field, adds nothing.
		return SingletonSystem<GameData>.Instance.CurrentPet != null || GetFriendPetData() != null;
	}

	/// <summary>
	/// Creates the pets below the screen; they fly to their owners' perches, and
	/// mDelPetEnterGameSuc fires once they are there (at once when there is no pet).
	/// </summary>
	public void PetEnterGame()
	{
		StartCoroutine(EnterGame());
	}

	IEnumerator EnterGame()
	{
		if (SingletonSystem<GameData>.Instance.CurrentPet != null)
		{
			mListPets.Add(CreatePet(SingletonSystem<GameData>.Instance.CurrentPet, 0, false));
		}
		PetData friendPet = GetFriendPetData();
		if (friendPet != null)
		{
			mListPets.Add(CreatePet(friendPet, 1, true));
		}
		// With no pet there is no yield, so the callback runs inside the PetEnterGame call itself.
		if (mListPets.Count > 0)
		{
			yield return new WaitForSeconds(PET_ENTER_TIME);
		}
		if (mDelPetEnterGameSuc != null)
		{
			mDelPetEnterGameSuc();
		}
	}

	// 良师益友的宠物，只有队友已在场时才有
	PetData GetFriendPetData()
	{
		var friend = SingletonSystem<GameData>.Instance.BattleFriend;
		// A PetID of zero or less means no pet. The friend AI must exist because CreatePet reads
		// its position.
		if (friend == null || friend.PetID <= 0 || MainManage.battleFriendAI == null)
		{
			return null;
		}
		PetData petData = new PetData();
		petData.ConstDataID = friend.PetID;
		petData.Level = friend.PetLV;
		return petData;
	}

	PetBasicMessage CreatePet(PetData petData, short petId, bool bFriend)
	{
		Vector3 v3Start = GetScreenLeftButtom;
		// The pet starts at its owner's x, one unit below the bottom y of the screen.
		v3Start.x = bFriend ? MainManage.battleFriendAI.transform.position.x : MainManage.GetPlayer().position.x;
		v3Start.y -= 1f;
		return new PetBasicMessage(petData, transform, v3Start, petId, bFriend);
	}

	bool IsWhosePet(PetBasicMessage pet, SetWhosePet whosePet)
	{
		// SetAll matches every pet. Otherwise the pet's friend flag must equal whether
		// SetFriendPet was asked, so SetPlayerPet matches only pets whose flag is false.
		return whosePet == SetWhosePet.SetAll || pet.GetIsFeirndPet == (whosePet == SetWhosePet.SetFriendPet);
	}

	// 宠物开始战斗或休息
	public void SetPetBattle(bool bBattle, SetWhosePet whosePet)
	{
		foreach (PetBasicMessage pet in mListPets)
		{
			if (IsWhosePet(pet, whosePet))
			{
				pet.SetBattleOrRest = bBattle;
			}
		}
	}

	// 有宠物在战斗
	public bool IsPetBattle(SetWhosePet whosePet)
	{
		foreach (PetBasicMessage pet in mListPets)
		{
			if (IsWhosePet(pet, whosePet) && pet.SetBattleOrRest)
			{
				return true;
			}
		}
		return false;
	}

	// 回收还在飞的宠物子弹
	public void RecycleAllPetBullet(SetWhosePet whosePet)
	{
		foreach (PetBasicMessage pet in mListPets)
		{
			if (IsWhosePet(pet, whosePet) && pet.mDefinePetBattleManage != null)
			{
				// Recycle returns at once for bullets that are not flying, so bullets at rest in
				// the queue are passed over.
				foreach (PetBullet bullet in pet.mDefinePetBattleManage.mQueuePetAllBullet)
				{
					bullet.Recycle();
				}
			}
		}
	}

	// 良师益友离开：删掉它的宠物和子弹
	public void RecycleFriendPets()
	{
		for (int i = mListPets.Count - 1; i >= 0; i--)
		{
			PetBasicMessage pet = mListPets[i];
			if (!pet.GetIsFeirndPet)
			{
				continue;
			}
			if (pet.mDefinePetBattleManage != null)
			{
				foreach (PetBullet bullet in pet.mDefinePetBattleManage.mQueuePetAllBullet)
				{
					Destroy(bullet.GetObjCache);
				}
			}
			// Destroy takes effect at the frame's end: hidden now, the pet no longer seeks the partner's perch.
			pet.GetObjPetCache.SetActive(false);
			Destroy(pet.GetObjPetCache);
			mListPets.RemoveAt(i);
		}
	}

	// 打倒Boss后，玩家的宠物给玩家补一点血
	public void RecoverPlayerHp()
	{
		// Heals once if any player pet is in the list; friend pets never heal.
		foreach (PetBasicMessage pet in mListPets)
		{
			if (!pet.GetIsFeirndPet)
			{
				MainManage.GetGamePlayUI().AddHp();
				return;
			}
		}
	}
	#endregion
}
