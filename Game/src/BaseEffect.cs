/*
 * Plays a pooled visual effect, either as a set of texture animations or as particle systems, then
 * hides the object and hands it back to the effect manager. Awake caches the object, transform and
 * manager, so Effect or ParticleEffect must run after Awake. In texture mode, OnPlayEnd counts
 * finished animations; once every one has ended it restarts them all or recovers the object. In
 * particle mode the object is recovered after a fixed time, or after LoopEnd clears the loop flag.
 * Subclasses choose the return pool by overriding RecoverEffect.
 */
using UnityEngine;
using System.Collections;

public class BaseEffect : MonoBehaviour, TextureAnimationCallBack {
    #region 資料變數
    public float m_fParticleTime; // 粒子時間(如果是用Particle Effect需填)
    public ParticleSystem[] m_ps; // 粒子
    public TextureAnimation[] m_tas; // 貼圖動畫

    /// <summary>
    /// Counts animations that have reported their end in the current round; it is reset to 0 on
    /// each Effect call and on each loop restart.
    /// </summary>
    protected int m_nEndCount; // 結束次ㄕ
    protected bool m_bLoop; // 是否為循環

    protected Transform m_traCache; // 實作物件
    protected GameObject m_objCache; // 實作物件
    protected EffectManage m_em; // 特效管理器
    #endregion

    #region 基礎
    void Awake() {
        // 資料實作
        m_objCache = gameObject;
        m_traCache = transform;

        // 取得管理器
        m_em = MainManage.GetEffectManage();

        ChildAwake();
    }
    protected virtual void ChildAwake() { }
    #endregion

    #region 切換
    // 設定父母
    public void SetParent(Transform traParent) {
        m_traCache.parent = traParent;
    }
    // 直接結束迴圈
    public void LoopEnd() {
        m_bLoop = false;
    }
    #endregion

    #region 貼圖播放
    // 特效
    public virtual void Effect(Vector3 initPoint, Vector3 size, bool bLoop) {
        m_nEndCount = 0; // 歸零
        // Z is forced to 0 so the effect sits on the same depth plane whatever point the caller
        // passes.
        initPoint.z = 0; // 歸零
        m_bLoop = bLoop;
        m_traCache.position = initPoint;
        m_traCache.localScale = size;

        for (int i = 0; i < m_tas.Length; i++)
            m_tas[i].PlayTexture(this, i);
    }

    // 特效
    public virtual void ParticleEffect(Vector3 initPoint, bool bLoop) {
        // 初始化
        initPoint.z = 0; // 歸零
        m_bLoop = bLoop;

        // 位置
        m_traCache.position = initPoint;

        // 粒子開啟
        for (int i = 0; i < m_ps.Length; i++)
            m_ps[i].loop = m_bLoop;

        // 迴圈播放
        if (m_bLoop) {
            StartCoroutine(Loop());
        } else { // 播放一定時間
            StartCoroutine(life());
        }
    }

    // 迴圈播放
    protected IEnumerator Loop() {
        // Checks the flag once per frame, so recovery happens on the frame after LoopEnd is
        // called.
        while (m_bLoop)
            yield return null;

        // 停止
        RecoverEffect();
    }

    // 播放一定時間
    protected IEnumerator life() {
        yield return new WaitForSeconds(m_fParticleTime);
        RecoverEffect();
    }
    #endregion

    #region 結束
    public virtual void OnPlayEnd(int nWhichOne) {
        m_nEndCount++;

        // Example: with three animations, the third OnPlayEnd call brings the count to 3 and
        // triggers either the restart or recovery.
        if (m_nEndCount >= m_tas.Length) {
            if (m_bLoop) {
                m_nEndCount = 0; // 歸零
                for (int i = 0; i < m_tas.Length; i++)
                    m_tas[i].PlayTexture(this, i);
            } else {
                RecoverEffect(); // 回收特效
            }
        }
    }
    #endregion

    #region 回收
    protected virtual void RecoverEffect() {
        m_objCache.SetActive(false);
        m_em.PlayerBulletEffectEnqueue(m_objCache);
    }
    #endregion
}
