/*
 * Creates and manages player figures on a UI screen from the m_preRole prefabs, indexed by role ID
 * minus one, so ID 1 uses m_preRole[0]. InitDataRole builds one figure per given point; the first
 * figure is bound to the main bullet manager and the rest to the second manager one level higher.
 * UpdataPlayer2 builds a single figure. Fire starts every current figure shooting, and ResetPlayer
 * destroys the figures and re-levels the second manager's bullets.
 */
using UnityEngine;

public class UIPlayerManage : MonoBehaviour
{
    public GameObject[] m_preRole;
    private GameObject[] m_objcurPlayer;//存放当前英雄
    public Transform m_traInitPlayerPoint;
    void Start()
    {

    }

    void Update()
    {

    }

    public void Fire()
    {
        // This needs a figure array from InitDataRole or UpdataPlayer2. Figures without a
        // UIPlayerControl are skipped.
        for (int i = 0; i < m_objcurPlayer.Length; i++)
        {
            UIPlayerControl ctr = m_objcurPlayer[i].GetComponent<UIPlayerControl>();
            if (null != ctr)
            {
                ctr.StopFire(false);
            }
        }
    }


    public void ResetPlayer()
    {
        if (null != m_objcurPlayer)
        {
            foreach (GameObject obj in m_objcurPlayer)
            {
                Destroy(obj);
            }
        }

        var role = ConstDataHelp.Get<ROLE_SETTING>((int)ConstTableID.ROLE_SETTING, GameData.Instance.ActorData.UseRoleID);
        // Re-levels the second manager's bullets to the chosen role and the current role's level.
        MainManage.GetBulletManagenext().UpPlayerBullet(role, GameData.Instance.CurrentRole.Level);
    }
    //初始化角色
    public void InitDataRole(Transform[] trainitpos, ROLE_SETTING roleSetting, int currentLevel, bool bStop)
    {
        int id = roleSetting.n_ID - 1;
        m_objcurPlayer = new GameObject[trainitpos.Length];
        for (int i = 0; i < m_objcurPlayer.Length; i++)
        {
            m_objcurPlayer[i] = Instantiate(m_preRole[id]) as GameObject;
            UIPlayerControl ctr = m_objcurPlayer[i].GetComponent<UIPlayerControl>();
            if (null != ctr)
            {

                // E.g. with currentLevel 3, figure 0 fires level 3 bullets from the main manager
                // and every other figure fires level 4 bullets from the second manager.
                if (i == 0)
                {
                    ctr.InitData(MainManage.GetBulletManage(), roleSetting, currentLevel, bStop);
                }
                else
                {
                    ctr.InitData(MainManage.GetBulletManagenext(), roleSetting, currentLevel + 1, bStop);
                }
               
            }
            m_objcurPlayer[i].transform.parent = this.transform;
            m_objcurPlayer[i].transform.localScale *= 0.1f;
            Vector3 ppos = trainitpos[i].position;
            m_objcurPlayer[i].transform.position = ppos;
            // The world position is copied first and then only the local z is set to -1. This
            // keeps x and y on the point while setting the depth under this transform.
            Vector3 posz = m_objcurPlayer[i].transform.localPosition;
            posz.z = -1;
            m_objcurPlayer[i].transform.localPosition = posz;
        }
    }

    /// <summary>
    /// 当单人的时候用的方法
    /// </summary>
    /// <param name="bStop"></param>
    public void UpdataPlayer2(bool bStop)
    {
        int id = GameData.Instance.ActorData.UseRoleID- 1;
        m_objcurPlayer = new GameObject[1];
        Object prefab = m_preRole[id];
        m_objcurPlayer[0] = Instantiate(prefab) as GameObject;
        UIPlayerControl ctr = m_objcurPlayer[0].GetComponent<UIPlayerControl>();
        ROLE_SETTING roleSetting = ConstDataHelp.Get<ROLE_SETTING>((int)ConstTableID.ROLE_SETTING, GameData.Instance.CurrentRole.ConstDataID);
        ctr.InitData(MainManage.GetBulletManage(), roleSetting, GameData.Instance.CurrentRole.Level, bStop);
        m_objcurPlayer[0].transform.parent = this.transform;
        m_objcurPlayer[0].transform.localScale *= 0.12f;
        Vector3 ppos = m_traInitPlayerPoint.position;
        m_objcurPlayer[0].transform.position = new Vector3(ppos.x, ppos.y, 0);
        Vector3 posz = m_objcurPlayer[0].transform.localPosition;
        posz.z = -1;
        // As in InitDataRole, x and y follow the start point and only the local depth is fixed at
        // -1.
        m_objcurPlayer[0].transform.localPosition = posz;

    }
}
