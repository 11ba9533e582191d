/*
 * Firework variant of the texture effect. It plays a sound, then starts each texture animation
 * after its own delay, at a random local position and with its own size. Endings are counted
 * through the base class, which either loops or recovers the object.
 */
using UnityEngine;
using System.Collections;

public class FireworkEffect : BaseEffect {
    public float[] intervals;
    public float[] sizes;
    public float maxX, minX;
    public float maxY, minY;

    void Start() {
        
    }
    // 特效
    public override void Effect(Vector3 initPoint, Vector3 size, bool bLoop) {
        // 音效
        MainManage.GetAudioManage().PlayFireworksSound();

        m_nEndCount = 0; // 歸零
        initPoint.z = 0; // 歸零
        m_bLoop = bLoop;
        m_traCache.position = initPoint;
        m_traCache.localScale = size;

        for (int i = 0; i < m_tas.Length; i++)
            StartCoroutine(StartEffect(i));
    }

    /// <summary>
    /// intervals and sizes are indexed by animation index, so each needs at least as many entries
    /// as m_tas. The size is applied to X and Z, with Y kept at 1.
    /// </summary>
    IEnumerator StartEffect(int whichOne) {
        yield return new WaitForSeconds(intervals[whichOne]);

        NGUITools.SetActive(m_tas[whichOne].gameObject, true);
        Transform trans = m_tas[whichOne].transform;
        Vector3 pos = new Vector3(Random.Range(minX, maxX), Random.Range(minY, maxY), 0);
        trans.localPosition = pos;
        trans.localScale = new Vector3(sizes[whichOne], 1, sizes[whichOne]);

        m_tas[whichOne].PlayTexture(this, whichOne);
    }

    public override void OnPlayEnd(int nWhichOne) {
        base.OnPlayEnd(nWhichOne);
    }
    #region 回收
    protected override void RecoverEffect() {
        base.RecoverEffect();
    }
    #endregion
}
