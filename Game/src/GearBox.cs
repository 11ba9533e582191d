/*
 * Displays one equipment or backpack slot and routes clicks on its button. SetGearBoxState chooses
 * the sprite, lock icon and description group, and whether the button collider accepts clicks. The
 * choice depends on the target state and on whether the slot is in the backpack or the equipment
 * nest. The button is wired by method name. AddGearBox calls the stored action through
 * OnClickUnlockBtn. Unlocked passes mgearBoxId to mDelExpandEquipSlot through OnClickExpandSlot.
 */
using System;
using UnityEngine;

public class GearBox : MonoBehaviour
{
	public delegate void DelExpandEquipSlot(int slot);

	public enum GearBoxState
	{
		Unlocked,
		Empty,
		Full,
		AddGearBox,
		NotShow,
		None
	}

	public enum GearBoxLoacation
	{
		BackPack,
		EquipNest
	}


	public UISprite mSpGearBox;
	public UISprite mSpLock;
	public NguiButton mUnlockbuttom;

	public System.Action mOnclickButton;
	public DelExpandEquipSlot mDelExpandEquipSlot;

	public int mgearBoxId;

	public GameObject mGroupUnclockDiscription;

	public GearBoxState mGearBoxState = GearBoxState.None;

	public Vector3 GetGearBoxWordPos
	{
		get
		{
			if (transform != null)
			{
				return transform.position;
			}
			else
			{
				Debug.Log("删除装备格子出问题");
				return Vector3.zero;
			}
		}
	}

	public void SetGearBoxState(GearBoxState targetState, GearBoxLoacation location, Action OnclickButton)
	{
		// The button is rewired before the same-state check, so the click target is refreshed even
		// when the state does not change.
		if (targetState == GearBoxState.AddGearBox)
		{
			InitNguiBtn(mUnlockbuttom, "OnClickUnlockBtn");
		}
		else if (targetState == GearBoxState.Unlocked)
		{
			InitNguiBtn(mUnlockbuttom, "OnClickExpandSlot");
		}

		if (targetState == mGearBoxState)
		{
			return;
		}

		mGearBoxState = targetState;

		// Every visual is reset to a default before the switch, so each case only sets what
		// differs from it.
		mSpLock.gameObject.SetActive(false);
		mOnclickButton = OnclickButton;

		if (mGroupUnclockDiscription != null)
		{
			this.mGroupUnclockDiscription.SetActive(false);
		}
		mUnlockbuttom.collider.enabled = true;
		mSpGearBox.enabled = true;
		mSpLock.enabled = true;
		
		// 重置容器大小
		mSpGearBox.transform.localScale = new Vector3(84f,
		                                              84f, 1);
		
		switch (targetState)
		{
		case GearBoxState.Empty:
			{
				if (location == GearBoxLoacation.BackPack)
				{
					mSpGearBox.spriteName = "EmptyBackPack";
				}
				else
				{
					mUnlockbuttom.collider.enabled = false;
					mSpGearBox.spriteName = "NotWearButton";
				}

				// An empty slot drops the click action, so OnClickUnlockBtn then does nothing.
				this.mOnclickButton = null;
				break;
			}
		case GearBoxState.Unlocked:
			{
				if (location == GearBoxLoacation.BackPack)
				{
					// In the backpack, an unlocked slot keeps the defaults and whatever sprite it
					// already had.
					break;
				}
				mSpLock.gameObject.SetActive(true);
				mSpGearBox.spriteName = "NotWearButton";
				if (this.mGroupUnclockDiscription != null)
				{
					this.mGroupUnclockDiscription.SetActive(true);
				}
				
				InitNguiBtn(mUnlockbuttom, "OnClickExpandSlot");
				break;
			}
		case GearBoxState.Full:
			{
				mSpGearBox.spriteName = "packBackEquippedBk";
				mUnlockbuttom.collider.enabled = false;
				break;
			}
		case GearBoxState.AddGearBox:
			{
				if (location == GearBoxLoacation.EquipNest)
				{
					break;
				}
				mSpGearBox.spriteName = "AddBackPack";
				break;
			}
		case GearBoxState.NotShow:
			{
				// NotShow hides both sprites, but the button collider stays enabled from the reset
				// above.
				mSpGearBox.enabled = false;
				mSpLock.enabled = false;
				this.mOnclickButton = null;
				break;
			}
		default:
			{
				break;
			}
		}
	}

	/// <summary>
	/// Points the button at a method on this object by name. It clears any callback and parameter
	/// left from earlier use.
	/// </summary>
	protected void InitNguiBtn(NguiButton btn, string methodName)
	{
		if (btn != null)
		{
			btn.m_objTarget = base.gameObject;
			btn.m_strOnClick = methodName;
			btn.gameObject.SetActive(true);
			btn.m_Callback = null;
			btn.m_Param = 0;
		}
	}

	private void OnClickUnlockBtn()
	{
		if (mOnclickButton != null)
		{
			mOnclickButton();
		}
	}

	private void OnClickExpandSlot()
	{
		if (mDelExpandEquipSlot != null)
		{
			mDelExpandEquipSlot(mgearBoxId);
		}
	}
}
