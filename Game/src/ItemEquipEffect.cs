/*
 * Handles equipment-effect pickups. It keeps ItemBase's behaviour but returns the object to
 * ItemManage's equip-effect pool after the same reset and one-second wait.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Item equip effect.
/// </summary>
public class ItemEquipEffect : ItemBase 
{
    public MeshRenderer m_mrTexture;

    /// <summary>
    /// Recover the effect.
    /// </summary>
    protected override IEnumerator Recover()
    {
        if (mSpecialEffectDrag != null)
        {
            NGUITools.SetActive(mSpecialEffectDrag, false);
        }

        m_fSuckSpeed = 2f;
        m_rigCache.drag = 0f;
        m_traCache.localPosition = Vector3.zero;

        yield return new WaitForSeconds(1f);

        // This pool is used instead of the by-type ItemEnqueue used by the base class.
        m_im.EquipEffectEnqueue(m_objCache);
    }
}
