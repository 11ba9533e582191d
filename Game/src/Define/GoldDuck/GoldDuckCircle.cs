/*
 * Wraps the moving target circle. It clones a prefab at a start point under a parent and stores
 * the move delay and the time of the last move. The owner reads and resets these to decide when to
 * start the next path tween.
 */
using UnityEngine;

namespace Define.GoldDuck
{	// 黃金鴨黃色圓命名空間

	// 黃金鴨黃色圓類
	
	public class GoldDuckCircle 
	{
		// 需要初始化的物件
		public GameObject mObjGoldDuckCircle; 							// 黃金鴨黃色圓物件

		// 需要初始化的物件的變形物件 
		public Transform mTraGoldDuckCircle;							// 黃金鴨黃色圓物件的變形物件
		public Rigidbody mRigidbody;									// 黃金鴨黃色圓的剛體的物件

		// 黃金鴨黃色圓的座標
		private Vector3 mV3CirclePos;									
		
		// 持續移動時間
		private float mCurMoveTime;									
		
		// 下次移動的延遲時間
		private float mMoveTimeDelay;								
		
		public GoldDuckCircle(GameObject objCircle, 
		               Vector3 pos, float moveTimeDelay, Transform parent)
		{
			GameObject objGoldDuckCicle = Object.Instantiate(objCircle, pos, Quaternion.identity) as GameObject;
			mTraGoldDuckCircle = objGoldDuckCicle.transform;
			mObjGoldDuckCircle = mTraGoldDuckCircle.gameObject;

			mMoveTimeDelay = moveTimeDelay;
			// The timer starts at creation, so the first scheduled move is measured from this
			// moment.
			mCurMoveTime = Time.time;
			
			// 設定父物件與位置
			mTraGoldDuckCircle.parent = parent;
			mTraGoldDuckCircle.position = pos;	
		}

		public Vector3 GetCirclePos
		{	// 獲得黃金鴨黃色圓座標
			get
			{
				return mV3CirclePos;
			}
			set
			{
				if (mTraGoldDuckCircle != null)
				{
					mTraGoldDuckCircle.position = value;
				}
				// The cache is read back from the transform right after assignment, so the getter
				// returns only what was last set through this setter. Later tween movement does
				// not update it, and until the setter first runs the getter returns Vector3.zero.
				mV3CirclePos = mTraGoldDuckCircle.position;
			}
		}

		public float GetCurMoveTime
		{	// 獲得黃金鴨黃色圓移動時間 
			get
			{
				return mCurMoveTime;
			}
			set
			{	//重置當前的移動時間
				mCurMoveTime = value;
			}
		} 

		public float GetMoveTimeDelay
		{	// 獲得黃金鴨黃色圓移動停止時間
			get
			{
				return mMoveTimeDelay;
			}
		}
	}
}
