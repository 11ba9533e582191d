/*
 * Stores the positions and item types of one coin pool layout and shows them as icons in the Scene
 * view. Each point is drawn with the icon that matches its ItemType, so a designer can see the
 * layout. Drawing stops once Start runs in play mode, so the gizmos appear only while editing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 金币池栈
/// </summary>
public class CoinPoolStack : MonoBehaviour 
{
    /// <summary>
    /// Icon file names passed to Gizmos.DrawIcon, which looks them up among the editor's gizmo
    /// icons.
    /// </summary>
    private const string m_strExp = "tx_item_exp.png";
    private const string m_strCoin = "tx_item_coin.png";
    private const string m_strRedGem = "tx_item_red-gem.png";
    private const string m_strBuleGem = "tx_item_bule-gem.png";
    private const string m_strGreenGem = "tx_item_green-gem.png";

    private const string mStrBricsMonster = "tx_monster_Brics.png";
    private const string mStrBriceShootMonster = "tx_monstershootBrics.png";

    /// <summary>
    /// 金币池栈本身的世界坐标.
    /// </summary>
    public List<Vector3> m_lsitCoinPoint = new List<Vector3>();

    /// <summary>
    /// 金币的类型.
    /// </summary>
    public List<ItemType> m_listItemType = new List<ItemType>();

    /// <summary>
    /// 是否画图.
    /// </summary>
    private bool m_bDraw = true;

    #region MonoBehavior

    private void Start()
    {
        m_bDraw = false;
    }

    public virtual void OnDrawGizmos()
    {
        if (m_bDraw == false) 
        {
            return;        
        }

        int coinCount = m_lsitCoinPoint.Count;
        string _iconName = string.Empty;

        if (coinCount > 0)
        {
            for (int i = 0; i < coinCount; ++i)
            {
                // An ItemType with no case leaves _iconName unchanged, so that point reuses the
                // previous point's icon, or an empty name if it is the first.
                switch (m_listItemType[i])
                {
                    case ItemType.Coin:
                        _iconName = m_strCoin;
                        break;
                    case ItemType.Exp:
                        _iconName = m_strExp;
                        break;
                    case ItemType.RedGem:
                        _iconName = m_strRedGem;
                        break;
                    case ItemType.BlueGem:
                        _iconName = m_strBuleGem;
                        break;
                    case ItemType.GreenGem:
                        _iconName = m_strGreenGem;
                        break;
                    default:
                        break;
                }

                Gizmos.DrawIcon(m_lsitCoinPoint[i], _iconName);
            }
        }
    }

    #endregion
}
