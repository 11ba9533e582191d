/*
 * Draws editor gizmo icons at a list of spawn positions, one icon for each position, with the icon
 * chosen by the item type stored at the same index. The lists are read side by side, so
 * mListItemType needs at least as many entries as mListObjPos. Drawing happens only while m_bDraw
 * is true.
 */
using UnityEngine;
using System.Collections.Generic;
// 模擬匆忙抓捕資訊記錄一條用戶條列

public class HastilyRodsPoolStack : MonoBehaviour
{
    // 临时存放Icon的模型字符串
    private const string m_strExp = "tx_item_exp.png";
    private const string m_strCoin = "tx_item_coin.png";
    private const string m_strRedGem = "tx_item_red-gem.png";
    private const string m_strBuleGem = "tx_item_bule-gem.png";
    private const string m_strGreenGem = "tx_item_green-gem.png";

	private const string mStrBricsMonster = "tx_monster_Brics.png";
	private const string mStrBriceShootMonster = "tx_monstershootBrics.png";

	// OBJ的位置存放pool，用來放置OBJ產生預製的位置                                                                                                                                        
	public List<Vector3> mListObjPos = new List<Vector3>();					

	// 預製物件在這進行區分 判斷是什麼型別
	public List<HastilyodsItemType> mListItemType = new List<HastilyodsItemType>();
		
	// 預製物件產生的方向
	public List<HastilyodsItemDir> mListHastilyodsItemDir = new List<HastilyodsItemDir>();

	// 打開的話是製作事件記錄表關閉的話讀取事件記錄表（後者為遊戲需求讀取）
	private bool m_bDraw = true; 

	void Start()
	{
		// Start runs once the component enters play mode, so the icons show while the layout is
		// edited and stop once the game runs.
		m_bDraw = false;	// 创立后设为false
	}

	public virtual void OnDrawGizmos()
	{ 
		if (!m_bDraw)
		{	return;
		}
        // 紀錄列表的數
		int nCount = mListObjPos.Count;
		// 圖示名稱
		string position =  string.Empty;
		if (nCount > 0)
		{	// 看事件記錄列表上有多少個為止
			// The count comes from mListObjPos alone; if mListItemType is shorter,
			// mListItemType[i] throws.
			for (int i = 0; i < nCount; i++)
			{	
				// 從不同類的type區分為獎勵還是怪物材質
				switch (mListItemType[i])
                {
                    case HastilyodsItemType.Coin:
                        position = m_strCoin;
                        break;
                    case HastilyodsItemType.Exp:
                        position = m_strExp;
                        break;
                    case HastilyodsItemType.RedGem:
                        position = m_strRedGem;
                        break;
                    case HastilyodsItemType.BlueGem:
                        position = m_strBuleGem;
                        break;
                    case HastilyodsItemType.GreenGem:
                        position = m_strGreenGem;
                        break;
					case HastilyodsItemType.Brics:
						position = mStrBricsMonster;
						break;
					case HastilyodsItemType.BricsButShoot:
						position = mStrBriceShootMonster;
						break;
					// An unlisted type leaves position as the previous item set it, so that item's
					// icon is drawn again.
					default:
					break;
				}
				// DrawIcon loads these names from the Gizmos folder of the project.
				Gizmos.DrawIcon(mListObjPos[i], position);
			}
		}
	}
}
