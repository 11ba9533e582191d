/*
 * A card-shooting cap placed by a boss. SetPosition stores its anchor, its owner and a wave
 * number, and its stats come from BOSS_SETTING 1100101 with no level offset. Move is replaced by
 * three endless coroutines: pin to the anchor, turn toward the player, and fire bursts of cards.
 * Death reports to the boss through SendMessage CapDead, so SetPosition must have supplied the
 * boss first. The goddess bomb removes half its health instead of dealing the base damage.
 */
using UnityEngine;
using System.Collections;

public class CapMonsterAI : BaseMonsterAI
{

    //旋转位置
    public Transform m_traCap;
    private GameObject m_objBoss;

    //出波数
    public int m_nPointNum;

    //粒子特效
    public ParticleSystem m_psEffect;

    private Color m_colorCard = new Color(1, 0.6f, 0, 1);

    private Vector3 m_v3InitPoint = Vector3.zero;

    protected override void ChildInit()
    {
        GetMonsterSetting();
        m_bd.Init(m_hashMonsterData, m_monsterSetting, this, true);
    }

    private void GetMonsterSetting()
    {
        //实例化怪物数值
        int nType = 1100101;
        // Copies only HP, score, experience and move speed; the other fields keep their previous
        // values.
        BOSS_SETTING bossSetting = ConstDataHelp.Get<BOSS_SETTING>(ConstDataHelp.BOSS_SETTING, nType);
        m_monsterSetting.n_HP = bossSetting.n_HP;
        m_monsterSetting.n_GET_SCORE = bossSetting.n_GET_SCORE;
        m_monsterSetting.n_GET_EXP = bossSetting.n_GET_EXP;
        m_monsterSetting.f_MOVE_SPEED = bossSetting.n_MOVE_SPEED;
    }

    public override void MonsterOut()
    {
        m_objBoss.SendMessage("CapDead", this);
        Stop();
        m_em.MonsterDeadEffectDequeue(m_traCache.position, Vector3.one);
        m_traCap.localEulerAngles = Vector3.zero;
        m_bd.CloseCollider();
        RecoverMonster();
    }

    public override void GoddessBomb()
    {
        DamageData dd = new DamageData();
        dd.m_strType = "GoddessBomb";
        dd.m_fPercentDamage = 0.5f;
        // Percent damage of 0.5, tagged GoddessBomb, replaces the base GoddessBombDamage call.
        m_bd.DamagePercent(dd);
    }

    public void SetPosition(Vector3 position, GameObject boss, int nNum)
    {

        m_v3InitPoint = position;
        m_traCache.position = m_v3InitPoint;

        m_objBoss = boss;
        m_nPointNum = nNum;
    }

    protected override void Move()
    {
        // The coroutines are started by name, so they can also be stopped by name.
        StartCoroutine("KeepMove");
        StartCoroutine("LookAtPlayer");
        StartCoroutine("ShootCard");
    }

    IEnumerator LookAtPlayer()
    {
        Vector3 v3Target = m_traCap.localEulerAngles;
        float fFrom = 0f;
        while (true)
        {
            Vector3 v3Player = MainManage.GetPlayer().position;
            // Heading toward the player. With the player straight below, atan2(positive, 0) is
            // 90°, so the heading is 0°; with the player level and to the right, atan2(0,
            // positive) is 0°, so the heading is 90°.
            float fTo = 90f - Mathf.Atan2(m_traCap.position.y - v3Player.y, v3Player.x - m_traCap.position.x) * Mathf.Rad2Deg;

            //旋转朝向玩家
            float fTime = 1f;
            float percent = 0;
            // The 1-second loop turns at most 10° per cycle. For example, a 30° gap reaches only
            // percent 1/3, which is 10°. Gaps under 10° clamp at the target early.
            float speed = 10f / Mathf.Abs(fTo - fFrom);
            while (fTime > 0)
            {
                fTime -= Time.deltaTime;
                percent += speed * Time.deltaTime;
                v3Target.y = Mathf.Lerp(fFrom, fTo, percent);
                m_traCap.localEulerAngles = v3Target;
                yield return null;
            }
            // The next cycle starts from the angle actually reached, not from the target.
            fFrom = v3Target.y;
        }
    }

    //发射牌
    IEnumerator ShootCard()
    {
        while (true)
        {
            // Waits 5 s, then fires five cards 0.5 s apart, for a 7.5 s cycle; each card copies
            // the cap's current rotation.
            yield return new WaitForSeconds(5);
            for (int i = 0; i < 5; i++)
            {
                m_psEffect.Play();
                GameObject objCard = MainManage.GetBulletManage().CardBulletDequeue(m_traFirePoint.position);
                objCard.transform.eulerAngles = m_traCap.eulerAngles;
                CardBullet card = objCard.GetComponent<CardBullet>();
                card.SetBulletColor(m_colorCard);
                card.m_speed = 6f;
                card.Init();
                yield return new WaitForSeconds(0.5f);
            }
        }
    }

    IEnumerator KeepMove()
    {
        while (true)
        {
            // Re-pins the cap to its anchor every frame with only a tiny offset of 0.01 ×
            // deltaTime on each axis.
            m_traCache.localPosition = Vector3.one * 0.01f * Time.deltaTime + m_v3InitPoint;
            yield return null;
        }
    }

}
