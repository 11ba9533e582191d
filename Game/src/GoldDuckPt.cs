/*
 * Holds the spawned duck's anchor points, animation and health bar renderer. It clamps a transform
 * into the rectangle set by mTraTop and mTraButtom, and picks random head points that form the
 * circle's path.
 */
using UnityEngine;
using System.Collections.Generic;

// 黃金鴨點擊偵測類

public class GoldDuckPt : MonoBehaviour 
{
	// 掛點預製的隨機偵測點 - 頭/身
	public Transform[] mTraHeadGoldDuck; 							// 黃金鴨頭
	public Transform[] mTraBodyGoldDuck;							// 黃金鴨身體
    public Animation mAnimation;

	public Transform mTraTop;										// 隨機偵測點最大上
	public Transform mTraButtom;									// 隨機偵測點最大下
	
	public MeshRenderer mHPMeshRenderer;							// HP

	void Start () {
	
	}

	void Update () {
	
	}
	
	/// <summary>
	/// mTraButtom gives the right x limit and the lower y limit, and mTraTop gives the left x limit
	/// and the upper y limit. For example, with top at (-3, 4) and bottom at (3, -1), a point at
	/// (5, 6) becomes (3, 4), with z set to 0.
	/// </summary>
	public void MakeTransformInArea(Transform traTraget)			// 黃金鴨圓是否在範圍內
	{
		Vector3 v3Pos = traTraget.position;
		v3Pos.z = 0;

        // 如果x大於x上限則等於上限
        if (v3Pos.x > mTraButtom.position.x)
        {
            v3Pos.x = mTraButtom.position.x;
        }
        // 如果x小於x下限則等於下限
        if (v3Pos.x < mTraTop.position.x)
        {
            v3Pos.x = mTraTop.position.x;
        }
        // 如果y大於y上限則等於上限
        if (v3Pos.y > mTraTop.position.y)
        {
            v3Pos.y = mTraTop.position.y;
        }
        // 如果y小於y下限則等於下限
        if (v3Pos.y < mTraButtom.position.y)
        {
            v3Pos.y = mTraButtom.position.y;
        }

		traTraget.position = v3Pos;
	}

	/// <summary>
	/// Returns the elements in random order and empties the list passed in as it goes.
	/// </summary>
	private List<int> GetRndList(List<int> listorigine)
	{ 
        // 新產生的鴨子 - 記錄部分
		List<int> listRndDuck = new List<int>();
		while (listorigine.Count > 0)
		{	
            // 亂數隨機
			int nRnd = Random.Range(0, listorigine.Count);

            // 記錄隨機數中要產生的鴨子記錄
			listRndDuck.Add(listorigine[nRnd]);
			listorigine.RemoveAt(nRnd);
		}
		return listRndDuck;
	}
	
	public Vector3[] GetHeadRndArrPos()								// 頭部隨機陣列內数
	{
        // 獲得（陣列總數/3-1）大小
        int nRtnNum = (mTraHeadGoldDuck.Length / 3) - 1;

        // 指定陣列大小回傳 
        Vector3[] rtnPosArr = new Vector3[nRtnNum];
		// With 12 head points, nRtnNum is 12/3 - 1 = 3 and nStep is min(3, 4) = 3, so the picks
		// come from indices 0-2, 3-5 and 6-8 in order. Indices 9-11 are not picked.
		for (int i = 0; i < nRtnNum; i++) 
		{	// 跳動總數
			int nStep = Mathf.Min(nRtnNum, mTraHeadGoldDuck.Length / nRtnNum);
			int nRnd = Random.Range(nStep * i, nStep * (i + 1));
            // 直接輸入 XYZ資料進去
            rtnPosArr[i] = mTraHeadGoldDuck[nRnd].position;
            // Each returned point has its depth set to 0.
            rtnPosArr[i].z = 0;
        }
                    
		return rtnPosArr;
	}

	void Damage() // 受攻擊點
	{

	}

	void MonsterOut() // 物件噴出
	{

	}

	void DamagePercent() // 攻擊比
	{

	}
}
