/*
 * Handles experience potions, moving them along a path from point -1 to the given point.
 */
using UnityEngine;

/// <summary>
/// 经验药水对象池数据
/// </summary>
public class ItemExp : ItemBase 
{
    public override void Move(int nInitPointNum)
    {
        // m_bDropOut is left unchanged here, unlike the base Move.
        m_bNew = true;

        Vector3[] v3Path = m_mm.GetPath(-1, nInitPointNum);

        StartCoroutine(MovePath(v3Path));
    }
}
