/*
 * Starts a linear iTween path for a circle through random head points chosen by GoldDuckPt. The
 * circle's move delay is used as the whole travel time of that path.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Define.GoldDuck
{	// 黃金鴨命名空間

	// 黃金鴨黃色圓管理類

	public class GoldDuckCircleManage
	{
		private GoldDuckPt mGoldDuckPt;											// 黃金鴨點擊偵測類 

		// 預設黃金鴨黃色圓管理類
		public GoldDuckCircleManage(GoldDuckPt goldDuckPt)
		{
			mGoldDuckPt = goldDuckPt;
		}

		public void MoveTo(GoldDuckCircle duckCircle)
		{ 
			// 黃金鴨頭部隨機跳動數
			Vector3[] arrPos = mGoldDuckPt.GetHeadRndArrPos();

			List<Vector3> listPath = new List<Vector3>();
			listPath.AddRange(arrPos);

            // Every call starts a new path tween on the circle object, with a speed set by the
            // number of points and the delay.
            iTween.MoveTo(duckCircle.mObjGoldDuckCircle, iTween.Hash(
				"path", listPath.ToArray(),
				"time", duckCircle.GetMoveTimeDelay,
				"easetype", iTween.EaseType.linear,
				"oncomplete", "null"
			));
		}
	}
}
