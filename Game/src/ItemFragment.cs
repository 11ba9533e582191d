/*
 * Handles card-fragment pickups. The item keeps a fragment id and uses the chip material that the
 * asset manager returns for that id.
 */
using UnityEngine;

/// <summary>
/// 卡牌碎片对象池数据
/// </summary>
public class ItemFragment : ItemBase 
{
    public MeshRenderer m_mrCache;
    private int m_nID;

    public void SetTexture(int nID)
    {
        m_nID = nID;
        // Replaces the whole material, so every fragment item shows the chip for its own id.
        m_mrCache.material = MainManage.GetAssetManager().GetChipByID(nID);
    }

    public int GetID()
    {
        return m_nID;
    }
}
