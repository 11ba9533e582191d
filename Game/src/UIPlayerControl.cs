/*
 * Drives one player figure on a UI screen: it plays the move animation and, while firing, spawns a
 * bullet at the fire point through the bullet manager every 0.3 seconds. InitData has to come
 * first, because it sets the manager and role data that Start uses to upgrade the bullets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPlayerControl : MonoBehaviour 
{
    public Animation m_aniPlayerMove;
    BulletManage m_bm = null;
    public Transform m_traFirePoint;
    private ROLE_SETTING mRoleSetting;
    private int mLevel;
    void Start()
    {
        InitBulletLv();
    }

    void Move()
    {
        if (!m_aniPlayerMove.isPlaying)
            m_aniPlayerMove.Play();
    }

    /// <summary>
    /// 开始发射，按发射频率发射
    /// </summary>
    /// <param name="bStop">物体是否继承stop状态 true 继承  false不继承</param>
    void FireControl(bool bStop)
    {
        if (!bStop)
        {
            StartCoroutine("Fire");
        }
        else
        {
            // Stopping by name ends the Fire loop that was started by name above.
            StopCoroutine("Fire");
        }
    }
    //发射
    IEnumerator Fire()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.3f);
            m_bm.PlayerBulletDequeue(m_traFirePoint.position, 1.5f,Vector3.one * 0.12f);
        }
    }

    public void StopFire(bool bStop)
    {
        FireControl(bStop);
    }

    void InitBulletLv()
    {
        // This is skipped when InitData never supplied a role setting.
        if (null != mRoleSetting)
        {
            m_bm.UpPlayerBullet(mRoleSetting, mLevel);
        }
    }

    public void InitData(BulletManage mg, ROLE_SETTING roleSetting, int level, bool bStop)
    {
        m_bm = mg;
        mRoleSetting = roleSetting;
        mLevel = level;
        FireControl(bStop);
    }



}
