/*
 * Applies the current role's equipment bonuses. ExcuteEquipEffect raises player bullet damage once
 * for damage equipment and records magnet and double-reward equipment as timed entries. If there
 * are no timed entries, the manager destroys itself and clears the play UI's equipment message.
 * Otherwise Update fires each timed entry whenever its delay has passed, spawning an item from the
 * item manager that shows that equipment's texture.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameEquipManage : MonoBehaviour
{
	public class EquipEffectData
	{
		public int mEquipID;
		public EquipEffect mEquipEffect;
		public float mLastExcuteTime;
		public float mExcuteDelay;
		public string mEquipName;
		public string mEquipSpriteName;
	}
	
	private static GameEquipManage mGameEquipManage;
	private bool mIsCanExcute = false;
	private List<EquipEffectData> mListABEffect;
	
	/// <summary>
	/// The instance is looked up in the scene on first access and cached. ResetEquip sets it back
	/// to null so the next access searches again.
	/// </summary>
	public static GameEquipManage Instance
	{
		get
		{
			if (mGameEquipManage == null)
			{
				mGameEquipManage = FindObjectOfType(typeof(GameEquipManage)) as GameEquipManage;
			}
			return mGameEquipManage;
		}
	}
	
	public void ExcuteEquipEffect()
	{
		List<EquipmentCoreData> equipData = SingletonSystem<GameData>.Instance.GetCurrentRoleEquipData();
		if (equipData == null || equipData.Count <= 0)
		{
			ResetEquip();
			return;
		}
		
		// The list is not cleared. A second call adds each timed equipment again and applies the
		// damage bonus again.
		if (mListABEffect == null)
		{
			mListABEffect = new List<EquipEffectData>();
		}
		
		foreach (EquipmentCoreData data in equipData)
		{
			if (data.mEquipEffect == EquipEffect.EE_IMPROVE_BULLET_DAMAGE)
			{
				// A value of 1.0 or less counts as a ratio, and larger values as a flat bonus.
				// Example: damage 100 with 0.5 adds round(0.5 * 100) = 50, giving 150. With 20 it
				// adds 20.
				if (data.mEquipedIncrease <= 1.0f)
				{
					MainManage.GetBulletManage().GetPlayerAttackDamage += Mathf.RoundToInt(((data.mEquipedIncrease)
					                                                                       * MainManage.GetBulletManage().GetPlayerAttackDamage));
				}
				else
				{
					MainManage.GetBulletManage().GetPlayerAttackDamage += Mathf.RoundToInt(data.mEquipedIncrease);
				}
			}
			else if (data.mEquipEffect == EquipEffect.EE_DOUBLE_REWARD || data.mEquipEffect == EquipEffect.EE_MAGNET)
			{
				EquipEffectData effectData = new EquipEffectData();
				effectData.mEquipEffect = data.mEquipEffect;
				// For these entries, mEquipedIncrease is the firing interval in seconds.
				effectData.mExcuteDelay = data.mEquipedIncrease;
				// Setting the last time to 2 minus the delay makes the first firing due once
				// Time.time passes 2. Example: a delay of 10 gives -8, and Time.time - (-8) > 10
				// once Time.time exceeds 2.
				effectData.mLastExcuteTime = -effectData.mExcuteDelay + 2f;
				effectData.mEquipName = data.mEquipmentName;
				effectData.mEquipSpriteName = data.mEquitAtlasName;
				effectData.mEquipID = data.mExcleRowID;
				mListABEffect.Add(effectData);
			}
		}
		
		if (!IsEquipEffectExsit())
		{
			ResetEquip();
		}
		
		// Update does nothing until this flag is set.
		mIsCanExcute = true;
	}
	
	/// <summary>
	/// The static reference is cleared first so Instance does not hand out the destroyed object.
	/// </summary>
	private void ResetEquip()
	{
		mGameEquipManage = null;
		Destroy(gameObject);
		MainManage.GetGamePlayUI().mEquipEffectMessage = null;
	}
	
	/// <summary>
	/// Only magnet and double-reward entries are ever added, so this returns true whenever the list
	/// is non-empty.
	/// </summary>
	private bool IsEquipEffectExsit()
	{
		if (mListABEffect == null)
		{
			return false;
		}
		foreach (EquipEffectData data in mListABEffect)
		{
			if (data.mEquipEffect == EquipEffect.EE_MAGNET || data.mEquipEffect == EquipEffect.EE_DOUBLE_REWARD)
			{
				return true;
			}
		}
		
		return false;
	}
	
	private void Update()
	{
		if (mIsCanExcute && (mListABEffect != null))
		{
			if (mListABEffect.Count > 0)
			{
				for (int i = 0; i < mListABEffect.Count; i++)
				{
					// A due entry fires at most once per frame. Its timer restarts from the
					// current time rather than from the due time.
					if ((Time.time - mListABEffect[i].mLastExcuteTime) > mListABEffect[i].mExcuteDelay)
					{
						mListABEffect[i].mLastExcuteTime = Time.time;
						if (mListABEffect[i].mEquipEffect == EquipEffect.EE_MAGNET)
						{
							SendMagnet(mListABEffect[i]);
						}
						else if (mListABEffect[i].mEquipEffect == EquipEffect.EE_DOUBLE_REWARD)
						{
							SendDoubleReward(mListABEffect[i]);
						}
					}
				}
			}
		}
	}
	
	private void SendMagnet(EquipEffectData data)
	{
		// Both senders differ only in which item pool they draw from. The item's texture is scaled
		// to 0.8 and shows the equipment material looked up by its row ID.
		GameObject g = MainManage.GetItemManage().EquipEffectDequeue(Vector3.zero, false
		                                                             , 2);
		ItemEquipEffect itemEquipeff = g.GetComponent<ItemEquipEffect>();
		if (itemEquipeff != null)
		{
			itemEquipeff.OpenDragEffect();
			if (itemEquipeff.m_mrTexture != null)
			{
				itemEquipeff.m_mrTexture.transform.localScale = Vector3.one * 0.8f;
				itemEquipeff.m_mrTexture.material = MainManage.GetAssetManager().GetStaticEquipByID(data.mEquipID);
			}
		}
	}
	
	private void FollowItem(GameObject objTarget, GameObject objOrigin)
	{
		StartCoroutine(IEFollowItem(objTarget, objOrigin));
	}
	
	/// <summary>
	/// Keeps objOrigin at obj's position, with Z set to 0, every frame, then destroys objOrigin
	/// once obj becomes inactive.
	/// </summary>
	IEnumerator IEFollowItem(GameObject obj, GameObject objOrigin)
	{
		while (obj.activeSelf)
		{
			Vector3 followPos = obj.transform.position;
			followPos.z = 0.0f;
			objOrigin.transform.position = followPos;
			yield return null;
		}
		Destroy(objOrigin);
	}
	
	private void SendDoubleReward(EquipEffectData data)
	{
		GameObject g = MainManage.GetItemManage().DoubleBonusDequeue(Vector3.zero, false, 2);
		ItemEquipEffect itemEquipeff = g.GetComponent<ItemEquipEffect>();
		if (itemEquipeff != null)
		{
			itemEquipeff.OpenDragEffect();
			if (itemEquipeff.m_mrTexture != null)
			{
				itemEquipeff.m_mrTexture.transform.localScale = Vector3.one * 0.8f;
				itemEquipeff.m_mrTexture.material = MainManage.GetAssetManager().GetStaticEquipByID(data.mEquipID);
			}
		}
	}
}
