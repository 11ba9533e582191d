/*
 * Drives the allied ship in battle mode. It fires pooled bullets from its fire points on a timed
 * loop, eases toward positions it is sent, and shows HP, chat bubbles and head-icon states. Each
 * timed power-up sets a flag and starts a countdown coroutine only when the flag was off, so
 * collecting it again just resets the remaining time. The countdown ticks the matching item slot
 * (6, 7, 8, 9 or 11) in the UI. Fire reads the flags on every shot. Start subscribes OpenFast and
 * CloseFast to the drop manager's fast and normal events, and KillBattleFriend unsubscribes them
 * and clears MainManage.battleFriendAI before the object is deactivated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleFriendAI : BaseAI, TextureAnimationCallBack
{
    public UITexture m_txFriendHead;
    public UITexture m_txFriendHeadBG;
    public Transform m_traFriendMessage;
    public Transform m_traMeMessage;
    public UILabel m_labMessage;
    public UILabel m_labMeMessage;
    public UISprite m_spriteGiveHpMessage;

    public GameObject m_objGiveHpMessage;
    public GameObject m_objHpComponent;
    public GameObject m_objBattleButton;
    public UILabel m_labHp;

    public Transform m_traFirePoint;
    public Transform m_traFirePointA;
    public Transform m_traFirePointB;
    public Transform[] m_traPetPonit;

    public GameObject m_objMagnet;
    public GameObject m_objProtect;
    public GameObject m_objFast;

    /// <summary>
    /// Speed handed to the bullet manager for each shot; m_fShootCD is the minimum wait between
    /// shots, which is 20 per second per fire point at most.
    /// </summary>
    private float m_fShootSpeed = 30f;
    private float m_fShootCD = 0.05f;
    private bool m_bDoubleBullet = false;
    private bool m_bDoubleBonus = false;
    private bool m_bMagnet = false;
    private bool m_bMaxBullet = false; 
    private bool m_bFast = false;
	private bool m_bAutomaticOn = false;
    /// <summary>
    /// Set by Dead and cleared by Revive; CloseFast checks it so the end of a fast phase does not
    /// resume firing for a dead friend.
    /// </summary>
    private bool m_bDead = false;
    private GameObject m_objFriendMessage;
    private GameObject m_objMeMessage;

    private BulletManage m_bm;
    private GamePlayUI m_gpu;
    private float m_fDoubleFireTime;
    private float m_fDoubleBonusTime;
    private float m_fMagnetTime;
    private float m_fMaxLvTime;
    private float m_fFastTime;

    /// <summary>
    /// Scale for normal battle bullets and for the double-score numbers.
    /// </summary>
    private Vector3 m_v3BulletSize = new Vector3(0.6f, 0.6f, 0.6f);
    private Vector3 v3To = Vector3.zero;
    private Vector3 v3From = Vector3.zero;

    /// <summary>
    /// Waypoints for LerpMoveByList; Move replaces it with the caller's list rather than copying
    /// it.
    /// </summary>
    private List<Postion> posList = new List<Postion>();
    protected override void ChildAwake()
    {
        m_bm = MainManage.GetBulletManage();
    }

    void Start()
    {
        m_gpu = MainManage.GetGamePlayUI();
        GetAnimationState();
        m_objProtect.SetActive(false);
        m_objFast.SetActive(false);
        m_objHpComponent.SetActive(true);
        m_objBattleButton.SetActive(true);
        m_txFriendHead.material = MainManage.GetAssetManager().GetRoleIconMaterial(GameData.Instance.BattleFriend.RoleID);
        m_txFriendHead.transform.parent.gameObject.SetActive(true);
        m_objFriendMessage = m_traFriendMessage.gameObject;
        m_objMeMessage = m_traMeMessage.gameObject;
        MainManage.GetGetdrop().fast += OpenFast;
        MainManage.GetGetdrop().normal += CloseFast;
        // Score comparison runs as a coroutine owned by this object, so it stops when this object
        // is deactivated.
        StartCoroutine(m_gpu.CompareScore());
		if(m_bAutomaticOn)
		{
			AutomaticAI aai = GetComponent<AutomaticAI>();
			aai.enabled = true;
		}
    }

    #region Hp
    public void UpdateHp(int nHp)
    {
        // Zero or a negative value hides the HP display instead of showing the number.
        if (nHp > 0)
        {
            m_objHpComponent.SetActive(true);
            m_labHp.text = nHp.ToString();
        }
        else
        {
            m_objHpComponent.SetActive(false);
        }
    }
    #endregion

    #region Fire
    public void ToFire()
    {
        PetBattleManage.Instance.SetPetBattle(true, PetBattleManage.SetWhosePet.SetFriendPet);
        // Started by name so that StopFire can stop it, including the copy that Fire restarts by
        // name at its end.
        StartCoroutine("Fire");
    }

    public void StopFire()
    {
        PetBattleManage.Instance.SetPetBattle(false, PetBattleManage.SetWhosePet.SetFriendPet);
        StopCoroutine("Fire");
    }

    IEnumerator Fire()
    {
        // Each loop handles one combination of max-level and double flags and runs until the flags
        // change. Control then falls through the later loops, so the matching one takes over. For
        // example, if double fire expires during max level, the first loop exits and the second
        // one continues with the single max bullet. The restart at the end covers changes that a
        // later loop has already passed.
        while (m_bMaxBullet && m_bDoubleBullet)
        {
            yield return new WaitForSeconds(m_fShootCD);
            m_bm.BattleMaxBulletDequeue(m_traFirePointA, m_fShootSpeed);
            m_bm.BattleMaxBulletDequeue(m_traFirePointB, m_fShootSpeed);
        }

        while (m_bMaxBullet && !m_bDoubleBullet)
        {
            yield return new WaitForSeconds(m_fShootCD);
            m_bm.BattleMaxBulletDequeue(m_traFirePoint, m_fShootSpeed);
        }

        while(m_bDoubleBullet && !m_bMaxBullet)
        {
            yield return new WaitForSeconds(m_fShootCD);
            m_bm.BattleBulletDequeue(m_traFirePointA.position, m_fShootSpeed, m_v3BulletSize);
            m_bm.BattleBulletDequeue(m_traFirePointB.position, m_fShootSpeed, m_v3BulletSize);
        }

        while (!m_bMaxBullet && !m_bDoubleBullet)
        {
            yield return new WaitForSeconds(m_fShootCD);
            m_bm.BattleBulletDequeue(m_traFirePoint.position, m_fShootSpeed, m_v3BulletSize);
        }

        // Restarted by name rather than looped, so StopCoroutine("Fire") still finds it.
        StartCoroutine("Fire");
    }
    #endregion

    #region 双倍数字
    public void ShowDoubleNum(Vector3 position)
    {
        // Only shows the doubled number while the double-bonus power-up is active.
        if(m_bDoubleBonus)
        {
            MainManage.GetGamePlayUI().m_ndm.DoubleNumDenqueue(position, m_v3BulletSize);
        }
    }
    #endregion

    #region 移动 lerp
    public void Move(float nPosX, float nPosY, float nPosZ)
    {
        v3To = new Vector3(nPosX, nPosY, nPosZ);
        // The start point is captured at call time; stopping the running LerpMove first means a
        // new target replaces the old path instead of fighting it.
        v3From = m_traCache.position;
        
        StopCoroutine("LerpMove");
        StartCoroutine("LerpMove");
    }

    IEnumerator LerpMove()
    {
        float fTime = 0f;
        float fPrecent = 0f;
        while (fTime < 1f)
        {
            fTime += Time.deltaTime;
            // fPrecent advances exactly like fTime, so the move takes about one second; SmoothStep
            // clamps its input, so the last frame lands exactly on v3To even if fPrecent passes 1.
            fPrecent += Time.deltaTime * 1f;
            m_traCache.position = Vector3.Lerp(v3From, v3To, Mathf.SmoothStep(0f, 1f, fPrecent));
            yield return null;
        }
    }
    #endregion
    #region 移动 list
    public void Move(List<Postion> list)
    {
        this.posList = list;
        v3From = m_traCache.position;

        StopCoroutine("LerpMoveByList");
        StartCoroutine("LerpMoveByList");
    }

    IEnumerator LerpMoveByList()
    {
        // Each waypoint gets about 0.1 s, because fPrecent grows ten times faster than fTime; for
        // example, five points take about 0.5 s. An empty list does nothing.
        for (int i = 0; i < posList.Count; i++)
        {
            // Each leg starts from the current position, so a leg cut short by frame timing does
            // not jump.
            v3From = m_traCache.position;
            v3To = new Vector3(posList[i].X, posList[i].Y, posList[i].Z);
            float fTime = 0f;
            float fPrecent = 0f;

            while (fTime < 1f * 0.1f)
            {
                fTime += Time.deltaTime;
                fPrecent += Time.deltaTime * 1f * 10;
                m_traCache.position = Vector3.Lerp(v3From, v3To, Mathf.SmoothStep(0f, 1f, fPrecent));
                yield return null;
            }

        }
    }
    #endregion

    #region Dead
    public void Dead()
    {
        m_bDead = true;
        StopFire();
        // Pet bullets are returned to the pool immediately, while the pets themselves stay until
        // KillBattleFriend.
        PetBattleManage.Instance.RecycleAllPetBullet(PetBattleManage.SetWhosePet.SetFriendPet);
        m_txFriendHead.material = MainManage.GetAssetManager().GetRoleDieIcon(GameData.Instance.BattleFriend.RoleID);
    }
    #endregion
    #region 复活
    public void Revive()
    {
        m_bDead = false;
        PetBattleManage.Instance.RecycleAllPetBullet(PetBattleManage.SetWhosePet.SetFriendPet);
        ToFire();

        m_txFriendHead.material = MainManage.GetAssetManager().GetRoleReviveIcon(GameData.Instance.BattleFriend.RoleID);
        m_txFriendHeadBG.gameObject.SetActive(true);
        // Flashes the background for 3 s and then restores the normal head icon.
        StartCoroutine(HeadEffect());
    }

    IEnumerator HeadEffect()
    {
        Color color = Color.white;

        for (int i = 0; i < 6; i++)
        {
            // The colour starts white with alpha 1, so the six steps tween alpha to 0,1,0,1,0,1,
            // each lasting 0.5 s.
            color.a = (color.a == 0) ? 1 : 0 ;
            TweenColor.Begin(m_txFriendHeadBG.gameObject, 0.5f, color);
            yield return new WaitForSeconds(0.5f);
        }

        m_txFriendHeadBG.gameObject.SetActive(false);
        m_txFriendHead.material = MainManage.GetAssetManager().GetRoleIconMaterial(GameData.Instance.BattleFriend.RoleID);
    }
    #endregion
    #region KillBattleFriend
    public void KillBattleFriend()
    {
        PetBattleManage.Instance.RecycleAllPetBullet(PetBattleManage.SetWhosePet.SetFriendPet);
        PetBattleManage.Instance.RecycleFriendPets();
        m_objMeMessage.SetActive(false);
        MainManage.GetPlayerAI().UpdatePositionOff();
        m_txFriendHead.material = MainManage.GetAssetManager().GetRoleDieIcon(GameData.Instance.BattleFriend.RoleID);
        // Zeroes the UI countdown of each power-up still active, using the same slot numbers as
        // the Open methods, so the item icons do not keep ticking after the friend is gone.
        if(m_bDoubleBullet)
            m_gpu.m_iu.ItemUICDReduce(6, 0);
        if(m_bDoubleBonus)
            m_gpu.m_iu.ItemUICDReduce(7, 0);
        if(m_bMagnet)
            m_gpu.m_iu.ItemUICDReduce(8, 0);
        if(m_bMaxBullet)
            m_gpu.m_iu.ItemUICDReduce(9, 0);
        if(m_bFast)
            m_gpu.m_iu.ItemUICDReduce(11, 0);
        // Cleared here because BattleProtectTrigger and BattleSpark test MainManage.battleFriendAI
        // for null to know whether a friend still exists.
        MainManage.battleFriendAI = null;
        MainManage.GetGetdrop().fast -= OpenFast;
        MainManage.GetGetdrop().normal -= CloseFast;
        m_objHpComponent.SetActive(false);
        m_objBattleButton.SetActive(false);
        StartCoroutine(UnActive());
    }

    IEnumerator UnActive()
    {
        yield return new WaitForSeconds(.1f);
        // Deactivating the GameObject also stops every coroutine this component is still running,
        // including the power-up countdowns.
        gameObject.SetActive(false);
    }
    #endregion

    #region 双子弹效果
    public void OpenDoubleFire()
    {
        // The timer is reset on every pickup, but the countdown coroutine starts only if the
        // effect was off, so one coroutine ever runs per effect.
        m_fDoubleFireTime = GameSetting.g_fDoubleFireTime;
        m_gpu.m_iu.GetItemUI(6, GameSetting.g_fDoubleFireTime);
        if(!m_bDoubleBullet)
        {
            m_bDoubleBullet = true;
            StartCoroutine(CloseDoubleFire());
        }
    }

    private IEnumerator CloseDoubleFire()
    {
        while (m_fDoubleFireTime > 0)
        {
            // Ticks of 0.1 s; for example, a 5 s duration takes about 50 ticks. The loop ends once
            // the float reaches zero or below.
            m_fDoubleFireTime -= 0.1f;
            m_gpu.m_iu.ItemUICDReduce(6, m_fDoubleFireTime);
            yield return new WaitForSeconds(0.1f);
        }
        
        m_bDoubleBullet = false;
    }
    #endregion
    #region 双倍奖励
    public void OpenDoubleBonus()
    {
        m_fDoubleBonusTime = GameSetting.g_fDoubleBonusTime;
        m_gpu.m_iu.GetItemUI(7, GameSetting.g_fDoubleBonusTime);
        if (!m_bDoubleBonus)
        {
            m_bDoubleBonus = true;
            StartCoroutine(CloseDoubleBonus());
        }
    }

    private IEnumerator CloseDoubleBonus()
    {
        while (m_fDoubleBonusTime > 0)
        {
            m_fDoubleBonusTime -= 0.1f;
            m_gpu.m_iu.ItemUICDReduce(7, m_fDoubleBonusTime);
            yield return new WaitForSeconds(0.1f);
        }

        m_bDoubleBonus = false;
    }
    #endregion

    #region 磁铁
    public void OpenMagnet()
    {
        m_fMagnetTime = GameSetting.g_fMagnetTime;
        m_gpu.m_iu.GetItemUI(8, GameSetting.g_fMagnetTime);
        if (!m_bMagnet)
        {
            m_bMagnet = true;
            // The magnet object's visibility follows the flag; CloseMagnet hides it again when the
            // time runs out.
            m_objMagnet.SetActive(true);
            StartCoroutine(CloseMagnet());
        }
    }

    private IEnumerator CloseMagnet()
    {
        while (m_fMagnetTime > 0)
        {
            m_fMagnetTime -= 0.1f;
            m_gpu.m_iu.ItemUICDReduce(8, m_fMagnetTime);
            yield return new WaitForSeconds(0.1f);
        }

        m_bMagnet = false;
        m_objMagnet.SetActive(false);
    }
    #endregion

    #region 子弹升级
    public bool IsMaxLV()
    {
        return m_bMaxBullet;
    }
    public void OpenMaxBullet()
    {
        m_fMaxLvTime = GameSetting.g_fMaxLvTime;
        m_gpu.m_iu.GetItemUI(9, GameSetting.g_fMaxLvTime);
        if (!m_bMaxBullet)
        {
            m_bMaxBullet = true;
            StartCoroutine(CloseMaxBullet());
        }
    }

    private IEnumerator CloseMaxBullet()
    {
        while (m_fMaxLvTime > 0)
        {
            m_fMaxLvTime -= 0.1f;
            m_gpu.m_iu.ItemUICDReduce(9, m_fMaxLvTime);
            yield return new WaitForSeconds(0.1f);
        }

        m_bMaxBullet = false;
    }
    #endregion

    #region 保护罩
    public void OpenProtect()
    {
        m_objProtect.SetActive(true);
    }

    public void CloseProtect()
    {
        m_objProtect.SetActive(false);
    }
    #endregion
    #region 急速外星人
    public void OpenFast()
    {
        // While the fast state lasts, the friend neither shoots nor animates.
        StopFire();
        StopAnimation();
        m_objFast.SetActive(true);
    }

    public void CloseFast()
    {
        if (!m_bDead)
            ToFire();
        // Animation resumes from frame 0 at the stored animation speed after a 0.1 s delay.
        StartCoroutine(ContinueAnimationDelay(0, m_fAnimationSpeed));
        m_objFast.SetActive(false);
    }

    IEnumerator ContinueAnimationDelay(int nNum, float speed)
    {
        yield return new WaitForSeconds(0.1f);
        PlaytAnimation(nNum, speed);
    }
    #endregion
    #region 急速机甲
    public void ShowFastUIEffect(float fDuration)
    {
        // Uses the caller's duration rather than a GameSetting value and counts down in 0.05 s
        // steps.
        m_fFastTime = fDuration;
        m_gpu.m_iu.GetItemUI(11, m_fFastTime);
        if (!m_bFast)
        {
            m_bFast = true;
            StartCoroutine(HideFastUIEffect());
        }
    }

    IEnumerator HideFastUIEffect()
    {
        while (m_fFastTime > 0)
        {
            m_fFastTime -= 0.05f;
            // When the scene manager reports the fast effect stopped, the timer is forced to zero
            // and the slot is closed, so this is the last tick.
            if (m_gpu.m_sm.IsStopFast())
            {
                m_fFastTime = 0;
                m_gpu.m_iu.ItemUIClose(11);
            }
            m_gpu.m_iu.ItemUICDReduce(11, m_fFastTime);
            yield return new WaitForSeconds(0.05f);
        }

        m_bFast = false;
    }
    #endregion

    #region Friend - Message/CheerUp
    /// <summary>
    /// Guard that allows only one cheer bubble at a time; it is set back to true only at the end of
    /// MessageEffect, which FriendMessage bubbles also reach.
    /// </summary>
    bool bCheerUpEnd = true;
    void CheerUp()
    {
        if (!bCheerUpEnd)
        {
            return;
        }

        bCheerUpEnd = false;

        int txtID = 80101;
        // The int overload of Random.Range excludes its maximum, so txtID is 80101, 80102 or
        // 80103.
        txtID += UnityEngine.Random.Range(0, 3);

        // The server result is ignored; the bubble is shown straight away whatever the reply.
        BaseServerWork<BattleServerWork>.Instance.CheerUp(txtID, delegate(ServerResultData result)
        {
            return;
        });

        m_objMeMessage.SetActive(true);
        m_labMeMessage.text = ConstDataHelp.Get101UIText(txtID);

        StartCoroutine(MessageEffect(m_objMeMessage, m_traMeMessage, MainManage.GetPlayer(), m_labMeMessage));
    }

    public void FriendMessage(int nID)
    {
        m_objFriendMessage.SetActive(true);
        m_labMessage.text = ConstDataHelp.Get101UIText(nID);
        StartCoroutine(MessageEffect(m_objFriendMessage, m_traFriendMessage, m_traCache, m_labMessage));
    }

    IEnumerator MessageEffect(GameObject objMessage, Transform traMessage, Transform traFollowTarget, UILabel label)
    {
        StartCoroutine(FollowFriend(objMessage, traFollowTarget));
        Vector3 v3Form = traMessage.localScale;
        Vector3 v3To = traMessage.localScale * 1.5f;
        // Three pulses to 1.5 times the scale and back, 0.5 s each way, about 3 s in total; then
        // the bubble is hidden and its scale restored.
        for (int i = 0; i < 3; i++)
        {
            TweenScale.Begin(objMessage, 0.5f, v3To);
            yield return new WaitForSeconds(0.5f);
            TweenScale.Begin(objMessage, 0.5f, v3Form);
            yield return new WaitForSeconds(0.5f);
        }

        objMessage.SetActive(false);
        traMessage.localScale = v3Form;
        // An extra one-second cooldown before another cheer is allowed.
        yield return new WaitForSeconds(1f);
        bCheerUpEnd = true;
    }

    IEnumerator FollowFriend(GameObject objMessage, Transform traTarget)
    {
        Transform traMessage = objMessage.transform;
        Vector3 position = Vector3.zero;
        // Tracks the target each frame until the bubble is deactivated, which ends this coroutine;
        // z is fixed at -2.
        while (objMessage.activeSelf)
        {
            position = traTarget.position;
            position.z = -2f;
            traMessage.position = position;
            yield return null;
        }
    }
    public void GiveHpMessage(GameObject objHp)
    {
        m_objGiveHpMessage.SetActive(true);

        StartCoroutine(ShowGiveHpMessage());
        StartCoroutine(FollowFriend(m_objGiveHpMessage, objHp.transform));
    }

    IEnumerator ShowGiveHpMessage()
    {
        float fTime = 0f;

        // Each pass covers 0.4 s and adds 0.4 to fTime, so it runs 8 times, from 0 to 3.2, and
        // blinks red and blue for about 3.2 s.
        while (fTime < 3f)
        {
            fTime += 0.2f * 2f;
            m_spriteGiveHpMessage.spriteName = "GiveHp_Red";
            yield return new WaitForSeconds(0.2f);
            m_spriteGiveHpMessage.spriteName = "GiveHp_Blue";
            yield return new WaitForSeconds(0.2f);
        }

        m_objGiveHpMessage.SetActive(false);
    }
    #endregion

    /// <summary>
    /// Empty implementation of the texture-animation callback; the end of an animation triggers
    /// nothing here.
    /// </summary>
    public void OnPlayEnd(int nWhichOne)
    {
    }

}
