/*
 * Damage handler for a monster with its own health bar object and AI. ChildInitData creates the
 * bar under the play UI plane and fixes health at 10000. Each hit lowers health and the bar and
 * notifies the AI. DeadEvent zeroes the bar, swaps the meat renderers for skull renderers,
 * disables the collider and effect, and tells the AI the monster is out. SetAI must be called
 * before the first hit, because HurtEvent and DeadEvent call the AI without a null check.
 */
using UnityEngine;

public class SheepFishDamage : BaseDamage {
    #region 資料變數
    public GameObject m_preSheepFishHp; // 羊頭魚血預設物件
    public GameObject m_objSheepFishHp; // 羊頭魚血物件
    public GameObject m_objEffect; // 羊頭魚特效

    public MeshRenderer[] m_mrMeatTextures; // 正常時的羊肉
    public MeshRenderer[] m_mrSkullTextures; // 死亡時的頭骨
    public bool m_bHead = true; // 判斷是頭還是身體(因為非同步，所以有時候會判斷出錯)

    // 內部變數
    private SheepFishHp m_sfh; // 羊頭魚血
    private SheepFishMonsterAI m_sfm; // 羊頭魚怪物的AI
    #endregion

    #region 基礎
    protected override void ChildInitData() {
        // 創建血量物件
        m_objSheepFishHp = (GameObject)Instantiate(m_preSheepFishHp);
        m_objSheepFishHp.transform.parent = MainManage.GetGamePlayUI().m_objPlane.transform;
        m_objSheepFishHp.transform.localScale = Vector3.one;
        m_sfh = m_objSheepFishHp.GetComponentInChildren<SheepFishHp>();

        // 羊頭魚-怪物
        m_bIsReceiveDamage = true;
        m_nTotalHp = 10000;
        m_nCurHp = m_nTotalHp;

        // 羊頭魚血量
        m_sfh.Init(m_nTotalHp);
    }
    public void SetAI(SheepFishMonsterAI sfm) {
        m_sfm = sfm;
    }
    #endregion

    #region 受傷
    protected override void HurtEvent(int nDamage) {
        m_nCurHp -= nDamage;
        m_sfh.HpReduce(nDamage);
        m_sfm.Hit();
    }

    protected override void DeadEvent() {
        if (m_bIsReceiveDamage) {
            m_sfh.Zero(); // 將羊頭魚血歸零
            foreach (var item in m_mrMeatTextures) item.enabled = false;
            foreach (var item in m_mrSkullTextures) item.enabled = true;
            collider.enabled = false;
            m_objEffect.SetActive(false);
            m_sfm.MonsterOut(); // 通知死亡
        }
    }

    #region 回收
    private void MonsterOut() {

    }
    #endregion
    #endregion
}
