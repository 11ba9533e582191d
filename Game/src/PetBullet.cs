/*
 * Flies a pet bullet along its own up axis until it hits a monster or leaves the bullet border,
 * then hands it back through mDelRecyclePetBullet. The owner sets GetPetBulletMessage, then calls
 * InitliazeBullet to copy the damage and start flight. mIsFlying gates Update, the trigger and
 * Recycle.
 */
using UnityEngine;
using Define.Pet;

/// <summary>
/// 宠物子弹：沿发射方向飞行，打中怪物或飞出边界后通过 mDelRecyclePetBullet 交回宠物的子弹池
/// </summary>
public class PetBullet : MonoBehaviour
{
	public float mSpeed = 8f;									// 飞行速度

	public delegate void DelRecyclePetBullet(PetBullet bullet);
	public DelRecyclePetBullet mDelRecyclePetBullet;			// 回收事件

	private PetBulletMessage mPetBulletMessage;
	private DamageData mDamageData = new DamageData();
	private bool mIsFlying = false;
	private Transform mTraCache;
	private GameObject mObjCache;

	public PetBulletMessage GetPetBulletMessage
	{
		get { return mPetBulletMessage; }
		set { mPetBulletMessage = value; }
	}

	// 正在飞行
	public bool GetBulletActiveState
	{
		get { return mIsFlying; }
	}

	public GameObject GetObjCache
	{
		get
		{
			if (mObjCache == null)
			{
				mObjCache = gameObject;
			}
			return mObjCache;
		}
	}

	public Transform GetTraBulletCache
	{
		get
		{
			if (mTraCache == null)
			{
				mTraCache = transform;
			}
			return mTraCache;
		}
	}

	public void InitliazeBullet()
	{
		mDamageData.m_strType = "PetBullet";
		// Throws if GetPetBulletMessage was not set first.
		mDamageData.m_nDamage = mPetBulletMessage.mDamage;
		mIsFlying = true;
	}

	void Update()
	{
		if (!mIsFlying)
		{
			return;
		}
		// 子弹生成时已转向发射方向，所以沿自身的上方飞
		GetTraBulletCache.Translate(Vector3.up * mSpeed * Time.deltaTime);

		GamePlayUI gpu = MainManage.GetGamePlayUI();
		Vector3 position = GetTraBulletCache.position;
		// Only x and y are checked against the border; z is never tested.
		if (position.x < gpu.m_v3BulletBorderMin.x || position.y < gpu.m_v3BulletBorderMin.y ||
			position.x > gpu.m_v3BulletBorderMax.x || position.y > gpu.m_v3BulletBorderMax.y)
		{
			Recycle();
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (mIsFlying && other.gameObject.activeSelf &&
			(other.CompareTag("Monster") || other.CompareTag("SkillMonster") || other.CompareTag("Boss")))
		{
			// With DontRequireReceiver, a tagged collider that has no Damage method raises no
			// error.
			other.SendMessage("Damage", mDamageData, SendMessageOptions.DontRequireReceiver);
			Recycle();
		}
	}

	// 停止飞行并交回子弹池
	public void Recycle()
	{
		// A bullet is handed back at most once per flight, even if it hits a monster and leaves
		// the border in the same frame.
		if (!mIsFlying)
		{
			return;
		}
		mIsFlying = false;
		if (mDelRecyclePetBullet != null)
		{
			mDelRecyclePetBullet(this);
		}
	}
}
