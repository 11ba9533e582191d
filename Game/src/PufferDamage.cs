/*
 * Damage handler for a puffer monster that grows and rises as it loses health. The first hit at
 * full health shows the health bar and swaps the small model for the big one. Every hit then plays
 * a one-second hit particle, lowers health, and sets a new target size and height in proportion to
 * the health lost. A coroutine eases the model toward the latest target. ChildInitData restores
 * the starting model, and RecoverMonsterBD returns the object to the puffer pool.
 */
using UnityEngine;
using System.Collections;

public class PufferDamage : BaseDamage {
    #region 資料變數
    public GameObject m_objSamll; // 吹氣魚(小)
    public GameObject m_objBig; // 吹氣魚(大)
    public Transform m_traPuffer; // 吹氣魚物件
    public GameObject m_objChangParticle; // 變大特效
    public GameObject m_objHitParticle; // 打中特效

    // 內部變數
    private bool m_bChanging = false; // 是否變大中
    private bool m_bIsplaying = false; // 是否正在播特效
    
    // 最大尺寸
    private int m_nMaxSize = 4;
    // 高度變化最大值
    private float m_fMaxY = 1.9f;

    // 目標位置
    private Vector3 m_v3TargetPosition = Vector3.zero;
    // 目標大小
    private Vector3 m_v3TargetSize = Vector3.one;
    #endregion


    #region 基礎
    protected override void ChildInitData() {
        m_bChanging = false;
        m_bIsplaying = false;
        m_traPuffer.localScale = Vector3.one;
        m_traPuffer.localPosition = new Vector3(0, 0.3f, 0);

        m_objSamll.SetActive(true);
        m_objBig.SetActive(false);
        m_objChangParticle.SetActive(false);
        m_objHitParticle.SetActive(false);
    }

    protected override void FirstBlood() {
        // 怪物初始化
        if (m_nCurHp == m_nTotalHp) {
            m_mh.Show();
            // 改變怪物形態
            m_objSamll.SetActive(false);
            m_objBig.SetActive(true);
            m_objChangParticle.SetActive(true);
        }
    }
    #endregion

    #region 受傷
    protected override void HurtEvent(int nDamage) {
        // 打中特效
        if (!m_bIsplaying) StartCoroutine(OpenHitParticle());

        m_nCurHp -= nDamage;
        m_mh.HpReduce(nDamage);
        
        // 計算怪物改變量
        float fChangeValue = (float)(m_nTotalHp - m_nCurHp) / m_nTotalHp;
        m_v3TargetPosition.y = fChangeValue * m_fMaxY + 0.3f;
        m_v3TargetSize = fChangeValue * m_nMaxSize * Vector3.one + Vector3.one;

        // 改變怪物該變量
        if (!m_bChanging) StartCoroutine(ChangBig());
    }

    // 改變變形大小 
    private IEnumerator ChangBig() {
        m_bChanging = true;

        float fTime = 0;
        Vector3 v3SizeFrom = m_traPuffer.localScale;
        Vector3 v3PointFrom = m_traPuffer.localPosition;

        // Only one easing runs at a time. Hits during it update the target fields, which Lerp
        // reads every frame, so the model re-aims at the newest target. Lerp clamps fTime, so the
        // last step lands exactly on the target.
        while (fTime < 1) {
            fTime += Time.deltaTime;
            m_traPuffer.localScale = Vector3.Lerp(v3SizeFrom, m_v3TargetSize, fTime);
            m_traPuffer.localPosition = Vector3.Lerp(v3PointFrom, m_v3TargetPosition, fTime);
            yield return null;
        }

        m_bChanging = false;
    }

    // 開關打擊特效
    private IEnumerator OpenHitParticle() {
        m_bIsplaying = true;
        m_objHitParticle.SetActive(true);
        yield return new WaitForSeconds(1f);
        m_objHitParticle.SetActive(false);
        m_bIsplaying = false;
    }
    #endregion

    #region 回收
    public override void RecoverMonsterBD() {
        m_traCache.localPosition = Vector3.zero;
        m_traCache.parent = m_mm.GetParent();
        m_collider.enabled = true;
        m_mm.PufferMonsterEnqueue(m_objCache);
    }
    #endregion
}
