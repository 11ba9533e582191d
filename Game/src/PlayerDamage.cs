/*
 * Handles hits on the player. OnTriggerEnter sorts colliders by tag and calls the inherited Damage
 * with a one-point DamageData. The HurtEvent override then ignores the hit in test mode or during
 * invincibility, spends an active protect shield instead of health, or lowers HP through the play
 * UI with sound, camera shake, vibration and a new invincibility window. On death, DeadEvent picks
 * a one-time revival when UseRoleID is 4, or else the death sequence, which freezes time and
 * reports the death to the play UI.
 */
using UnityEngine;
using System.Collections;

public class PlayerDamage : BaseDamage
{
    public SkinnedMeshRenderer m_mrMount;

    DamageData m_dd = new DamageData();
    bool bFirst = true;

    static private System.Collections.Generic.Dictionary<string, int> ach;
    private void Start()
    {
        m_dd.m_nDamage = 1;
        m_bIsReceiveDamage = true;
    }

    private void InitHp()
    {
      
    }

    private void OnTriggerEnter(Collider other)
    {
        switch (other.tag)
        {
            case "MonsterBullet":
                // Inactive colliders are ignored, so only live bullets and monsters deal damage.
                if (other.gameObject.activeSelf)
                {
                    other.SendMessage("DestroyBullet");

                    Damage(m_dd);
                }
                break;
            case "Monster":
            case "SkillMonster":
                if (other.gameObject.activeSelf)
                {
                    other.SendMessage("MonsterOut", m_traCache.position);

                    Damage(m_dd);
                }
                break;
            case "Boss":
                if (other.gameObject.activeSelf)
                {
                    Damage(m_dd);
                }
                break;
            case "MonsterSkill":
                break;
            case "Item":
                break;
        }
    }
        
    protected override void HurtEvent(int nDamage)
    {
        if (m_gd.m_bTestInvalid)
        { return; }
        if (m_gd.IsInvalidOpening())
        {
            return;
        }

        if (m_gd.IsProtectOpening())
        {
            m_gd.CloseProtect();
            return;
        }

        m_nCurHp = m_gpu.ReduceHp();

        if (m_nCurHp != 0)
            m_am.PlayPlayerHurtSound();

        if (m_gpu.m_objCamera != null)
        {
            iTween.ShakePosition(m_gpu.m_objCamera, new Vector3(0.1f, 0.1f, 0), 1);
        }

        Handheld.Vibrate();

        m_gd.OpenInvalid(3);
    }

    protected override void AddSkillPoint()
    {
        
    }

    protected override void DeadEvent()
    {
        // bFirst is cleared inside MagicRebirth, so this revival happens at most once per
        // PlayerDamage instance.
        if (bFirst && SingletonSystem<GameData>.Instance.ActorData.UseRoleID == 4)
        {
            StartCoroutine(MagicRebirth());
        }
        else
        {
            StartCoroutine(Dead());
        }       
    }

    IEnumerator MagicRebirth()
    {
        bFirst = false;
        m_gd.OpenInvalid(6);
        m_am.PlayPlayerDeadSound();

        // Touch input stays disabled through the two 1.5-second phases, three seconds in all, and
        // HP is set back to 1 at the end.
        MainManage.GetPlayerAI().TouchInvalid();

        m_gd.m_objMagicRebirthOne.SetActive(true);

        yield return new WaitForSeconds(1.5f);

        m_am.PlayMagicRebirth();
        m_gd.m_objMagicRebirthOne.SetActive(false);
        m_gd.m_objMagicRebirthTwo.SetActive(true);

        yield return new WaitForSeconds(1.5f);
        m_gd.m_objMagicRebirthTwo.SetActive(false);

        MainManage.GetPlayerAI().TouchValid();
        m_gpu.AddHpByMagic();
        m_nCurHp = 1;
    }

    IEnumerator Dead()
    {
        m_am.PlayPlayerDeadSound();

        MainManage.GetEffectManage().MonsterDeadEffectDequeue(m_traCache.position, Vector3.one * 2, false);

        // WaitForSeconds runs on scaled time, so this 0.7-second delay must finish before
        // timeScale is set to 0 below.
        yield return new WaitForSeconds(0.7f);

        m_am.StopBGMNow();

        iTween.Stop(m_gpu.m_objCamera);
        Time.timeScale = 0;
        m_gpu.PlayerDeath(false);
    }

    public void Rebirth(int nHp)
    {
        m_nCurHp = nHp;
    }

    private void Update()
    {
        // Sets the local position to a tiny per-frame offset, about 0.0017 on each axis at 60
        // frames per second, so the transform changes slightly every frame.
        m_traCache.localPosition = Vector3.one * Time.deltaTime * 0.1f;
    }
}
