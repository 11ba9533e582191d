/*
 * Holds one boss duck instance. It clones the given prefab under a parent, keeps total and current
 * hit points, and measures time alive against a maximum. Callers read CurrentHp and GetTotalHp to
 * size the health bar. They call IsEscape each frame to find out whether the time limit has
 * passed, and use GetGoldDuckId to name the duck in server calls.
 */
using UnityEngine;

namespace Define.GoldDuck
{
	// 黃金鴨類

	public class GoldDuck
	{
		// 黃金鴨需要傳入的變形元件
		public Transform mTraGoldDuck;				// 黃金鴨物件

		// 黃金鴨需要傳入的物件
		public GameObject mObjGoldDuck;				// 黃金鴨傳入物件

		private long mTotalHp;						// 血量總量
		private long mCurrentHp;					// 血量現量
		private float mInitializeTime;				// 初始化時間
		private float mCurAppearTime;				// 當前活躍時間
		private float mMaxAppearTime;				// 最大活躍時間
        // 黃金鴨移動 - 0.向右 1.向左
		public short mCurGoldDuckDir;				// 移動方向
        // 移動延遲
		public float mMoveNeedTime;					// 移動需時
		public float mCurDuckMoveTime;				// 當前鴨跳動時間
        // 血量用的材料
		public MeshRenderer mHpMeshRenderer;		// 血量網格物件
		public bool mGoldDuckDead;					// 是否死亡狀態
		private int mGoldDuckIntoLeave;				// 該近來的關卡
		private int mdeadGetScore;					// 死亡後獲得的分數
		
		public GoldDuck(GameObject objGoldDuck, long maxHp, float maxFightTime,
        Transform parent, Vector3 initPos,float moveNeedTime,  int goldDuckIntoLeave, int deadGetScore)
		{		
			// The prefab is cloned, so mObjGoldDuck is a new scene object and the prefab itself is
			// never moved.
			mObjGoldDuck = Object.Instantiate(objGoldDuck) as GameObject;			// 從外部生成黃金鴨物件
	
			mTraGoldDuck = mObjGoldDuck.transform;							// 從黃金鴨物件中分離出變形模組
			mTraGoldDuck.parent = parent;
			mTraGoldDuck.position = initPos;
			mTraGoldDuck.rotation = objGoldDuck.transform.rotation;
			mTotalHp = maxHp;
			mCurrentHp = maxHp;
			mMaxAppearTime = maxFightTime;
			// The appearance clock starts when this object is built, so GetGoldDuckAppearTime
			// counts from construction, not from any later spawn step.
			mInitializeTime = Time.time;

			mMoveNeedTime = moveNeedTime;

			mGoldDuckIntoLeave = goldDuckIntoLeave;
			mdeadGetScore = deadGetScore;
		}

		public long GetTotalHp
		{	// 獲得血量總量
			get
			{
				return mTotalHp;
			}
		}
		
		public long CurrentHp
		{	// 獲得血量現量
			get
			{
				return mCurrentHp;
			}
			set
			{	// 設定血量現量
				// Clamping keeps hit points at zero or above. For example, taking 30 from 20
				// stores 0, not -10, and the health bar math downstream stays within 0..1.
				if (value < 0)
				{	// HP最低降到0並扣在0上
					value = 0;
				}
				mCurrentHp = value;
			}
		}

		public float GetGoldDuckAppearTime
		{   // 初始化經過的時間
			get
			{
				return Time.time - mInitializeTime;
			}
		}
		
		public bool IsEscape() 	// 是否逃
		{	// 顯示倒數
			// Every call also pushes the remaining seconds to the UI. With a 30 s limit, a call at
			// 12 s shows 18, and after the limit the value passed is negative.
			MainManage.GetGamePlayUI().mUIEventManage.OutInitializeEventTime(mMaxAppearTime - GetGoldDuckAppearTime);
            // 當存活時間超過黃金鴨存活時間逃跑
			if (mCurrentHp > 0 && GetGoldDuckAppearTime - mMaxAppearTime > 0.0f)
			{
				// Escape needs both hit points left and elapsed time past the limit, so a duck
				// already at 0 HP never reports escape.
				return true;
			}
			return false;
		}

		public int GetDuckIntoLeave
		{	// 獲得黃金鴨是該場景的事件
			get
			{
				return mGoldDuckIntoLeave;
			}
		}

		public int GetDeadGetScroe
		{	// 獲得黃金鴨死後獎勵的分數
			get
			{
				return mdeadGetScore;
			}
		}
		
		// 用場景開始位置碼 + 黃金鴨BOSS CODE : XXX1401
		public int GetGoldDuckId()
		{
			// Appends the fixed digits to the decimal level value, so 3 becomes "31401" and parses
			// to 31401. int.Parse throws if the joined digits exceed the int range.
			string strGoldDuckId = mGoldDuckIntoLeave.ToString() + "1401";
			return int.Parse(strGoldDuckId); 
		}
	}
}
