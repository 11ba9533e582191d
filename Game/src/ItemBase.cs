/*
 * Controls a pooled pickup in play. Init (spawned out) or Move (dropped along a path) starts
 * motion coroutines that run while m_bNew is true. Trigger contacts decide the item's fate:
 * touching the player collects it, the player's magnet pulls it in, and a monster magnet either
 * pulls it or lets the monster grab it. Clearing m_bNew and m_bMagnet ends the running loops.
 * Whichever loop ends first starts Recover, which resets the item and returns it to ItemManage's
 * pool by type after one second.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Item的基础信息
/// </summary>
public class ItemBase : MonoBehaviour
{
    /// <summary>
    /// 卡片类型
    /// </summary>
    public ItemType m_itemType = ItemType.Coin;

    /// <summary>
    /// item南吸引的速度
    /// </summary>
    public float m_fSuckSpeed = 2f;

    /// <summary>
    /// item的rigbody缓存
    /// </summary>
    public Rigidbody m_rigCache;

    /// <summary>
    /// 拖尾特效
    /// </summary>
    public GameObject mSpecialEffectDrag;

    /// <summary>
    /// 掉落后吸引标认
    /// </summary>
    protected bool m_bNew = true;

    /// <summary>
    /// 打开吸引功能
    /// </summary>
    protected bool m_bCanSuck = true;

    /// <summary>
    /// 游戏角色自带的吸铁石效果
    /// </summary>
    protected bool m_bMagnet;

    /// <summary>
    /// 怪兽自带的吸铁石效果
    /// </summary>
    protected bool m_bMonsterMagnet;

    /// <summary>
    /// 可以通过吸铁石的怪物
    /// </summary>
    protected GameObject m_objMonster;

    /// <summary>
    /// 角色的transformong缓存
    /// </summary>
    protected Transform m_traPlayer;

    /// <summary>
    /// Item的transformong缓存
    /// </summary>
    protected Transform m_traCache;

    /// <summary>
    /// Item的gameobject缓存
    /// </summary>
    protected GameObject m_objCache;

    /// <summary>
    /// ItemManage缓存
    /// </summary>
    protected ItemManage m_im;

    /// <summary>
    /// MonsterManage缓存
    /// </summary>
    protected MonsterManage m_mm;

    /// <summary>
    /// GamePlayUI的缓存对象
    /// </summary>
    protected GamePlayUI m_gpu = null;

    /// <summary>
    /// Get drop.
    /// </summary>
    protected GetDrop m_gd;

    /// <summary>
    /// item 新生成的标记
    /// </summary>
    protected bool m_bDropOut = true;

    #region MonoBehavior

    protected virtual void Awake()
    {
        m_traCache = transform;
        m_objCache = gameObject;

        m_im = MainManage.GetItemManage();
        m_mm = MainManage.GetMonsterManage();
        m_gpu = MainManage.GetGamePlayUI();
        m_gd = MainManage.GetGetdrop();

        m_traPlayer = MainManage.GetPlayer();
        // The legacy rigidbody shortcut returns this object's Rigidbody component, which the
        // suction loops switch to kinematic.
        m_rigCache = rigidbody;
    }

    /// <summary>
    /// 碰撞检测器
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter(Collider other)
    {
        // 自己的吸铁石
        if (other.CompareTag("Character"))
        {
            // Clearing all three flags ends any suction loop and the confine or path loop, and
            // that loop's end starts Recover.
            m_gd.GetDropEffect(m_itemType,m_objCache);

            m_bMagnet = false;
            m_bMonsterMagnet = false;
            m_bNew = false;
        }

        // 角色的磁铁
        else if (other.CompareTag("MagnetEffect"))
        {
            MagnetEffect();
        }
        // 怪物的吸铁石特效
        else if (other.CompareTag("MonsterMagnetEffect"))
        {
            if (m_bDropOut == false)
            {
                return;
            }

            m_bMagnet = false;
            // The player's pull is dropped so that only the monster's pull moves the item.
            StartCoroutine(MonsterSuck(other.gameObject));
        }
        // 可以吸掉怪物
        else if (other.CompareTag("MonsterMagnet"))
        {
            m_objMonster = other.gameObject;

            // m_objMonster is stored before this check, so it is updated even when the grab is
            // refused.
            if (m_bDropOut == false || m_objMonster.activeSelf == false)
            {
                return;
            }

            // SendMessageUpwards lets a handler on the monster or any of its parents receive the
            // item type. DontRequireReceiver avoids an error when none exists.
            m_objMonster.SendMessageUpwards("GrabItem", 
                m_itemType, SendMessageOptions.DontRequireReceiver);

            // 传递幸运数值
            if(m_itemType == ItemType.Lucky)
            {
                ItemLucky ill = GetComponent<ItemLucky>();
                // Lucky items also carry their number, read from the ItemLucky component on the
                // same object.
                m_objMonster.SendMessageUpwards("LuckyNum", ill.m_nLuckyNum, SendMessageOptions.DontRequireReceiver);
            }

            m_bMagnet = false;
            m_bMonsterMagnet = false;
            m_bNew = false;
        }
    }
    #endregion

    #region public method

    /// <summary>
    /// 初始化进场动画信息（扎出来时调用）
    /// </summary>
    public void Init()
    {
        m_bDropOut = true;
        m_bNew = true;

        StartCoroutine(OpenSuck());
        // Started by method name, unlike the other coroutines, which are started from an
        // IEnumerator.
        StartCoroutine("ConfinePosition");
    }

    /// <summary>
    /// 掉落动画
    /// </summary>
    /// <param name="nInitPointNum">道具生成点</param>
    public virtual void Move(int nInitPointNum)
    {
        m_bDropOut = false;
        m_bNew = true;

        // The path spans points nInitPointNum to nInitPointNum + 25. MovePath uses only the first
        // two returned positions.
        Vector3[] v3Path = m_mm.GetPath(nInitPointNum, nInitPointNum + 25);

        StartCoroutine(MovePath(v3Path));
    }
    #endregion

    #region enumerator

    /// <summary>
    /// Confines the position.
    /// 限制卡片坐标
    /// </summary>
    protected virtual IEnumerator ConfinePosition()
    {
        Vector3 _tempVec3 = Vector3.zero;

        // Runs while the item is above the item border and still new. It only clamps x, so the
        // item slides down inside the border until it falls below the bottom.
        while (m_traCache.position.y > m_gpu.m_v3ItemBorderMin.y && m_bNew)
        {
            _tempVec3 = m_traCache.position;

            if (m_traCache.position.x < m_gpu.m_v3ItemBorderMin.x)
            {
                _tempVec3.x = m_gpu.m_v3ItemBorderMin.x;
            }

            else if (m_traCache.position.x > m_gpu.m_v3ItemBorderMax.x)
            {
                _tempVec3.x = m_gpu.m_v3ItemBorderMax.x;
            }

            m_traCache.position = _tempVec3;

            yield return null;
        }

        m_bMagnet = false;
        m_bNew = false;

        StartCoroutine(Recover());
    }

    /// <summary>
    /// Path动画
    /// </summary>
    /// <returns>The path.</returns>
    /// <param name="v3Path">移动路径</param>
    protected IEnumerator MovePath(Vector3[] v3Path)
    {
        m_traCache.position = v3Path[0];

        float fPercent = 0f;
        // fPercent grows by deltaTime times this speed, so the trip takes about 10 s normally or
        // about 3.3 s when GetDrop reports fast mode.
        float fSpeed = MainManage.GetGetdrop().IsFast() ? 0.3f : 0.1f;

        while (fPercent < 1f && m_bNew)
        {
            fPercent += Time.deltaTime * fSpeed;
            m_traCache.position = Vector3.Lerp(v3Path[0], v3Path[1], fPercent);

            yield return null;
        }

        m_bMagnet = false;
        m_bNew = false;
        // Reaching the end of the path recycles an item that was never collected.
        StartCoroutine(Recover());
    }

    /// <summary>
    /// 触发器
    /// </summary>
    protected virtual void TriggerEvent()
    {
    }
    #endregion

    #region IEnumerator

    /// <summary>
    /// 回收至对象池.
    /// </summary>
    protected virtual IEnumerator Recover()
    {
        if(mSpecialEffectDrag != null)
        {
            NGUITools.SetActive(mSpecialEffectDrag, false);
        }

        m_fSuckSpeed = 2f;
        m_rigCache.drag = 0f;
        // The item is reset at its parent's origin before the one-second wait, and is handed to
        // the pool only after the wait.
        m_traCache.localPosition = Vector3.zero;

        yield return new WaitForSeconds(1f);

        m_im.ItemEnqueue(m_itemType,  m_objCache);
    }

    /// <summary>
    /// 自己的磁铁
    /// </summary>
    protected virtual void MagnetEffect()
    {
        if (m_bNew)
        {
            StartCoroutine(Suck());
        }
    }

    /// <summary>
    /// 吸取
    /// </summary>
    /// <returns>The suck.</returns>
    protected virtual IEnumerator Suck()
    {
        m_bMagnet = true;

        while (m_bCanSuck == false)
        {
            yield return null;
        }

        m_rigCache.isKinematic = true;

        float fTime = 0f;

        // fTime keeps growing, so the Lerp factor reaches 1 after 1 / m_fSuckSpeed seconds (0.5 s
        // at the default 2). From then on the item sits on the player until a trigger or loop end
        // clears m_bMagnet.
        while (m_bMagnet)
        {
            fTime += Time.deltaTime * m_fSuckSpeed;
            m_traCache.position = Vector3.Lerp(
                m_traCache.position, m_traPlayer.position, fTime);

            yield return null;
        }

        // Physics is restored only after the loop exits.
        m_rigCache.isKinematic = false;
    }

    /// <summary>
    /// 怪兽的磁石
    /// </summary>
    /// <returns>The suck.</returns>
    protected virtual IEnumerator MonsterSuck(GameObject objTarget)
    {
        m_bMonsterMagnet = true;

        while (m_bCanSuck == false)
        {
            yield return null;
        }

        Transform traTarget = objTarget.transform;

        m_rigCache.isKinematic = true;

        float fTime = 0f;

        // The pull also ends once the target monster is deactivated.
        while (objTarget.activeInHierarchy && m_bMonsterMagnet)
        {
            fTime += Time.deltaTime * m_fSuckSpeed;
            m_traCache.position = Vector3.Lerp(m_traCache.position, traTarget.position, fTime);

            yield return null;
        }

        m_rigCache.isKinematic = false;
    }

    /// <summary>
    /// 打开吸取功能
    /// </summary>
    /// <returns>The suck.</returns>
    private IEnumerator OpenSuck()
    {
        m_bCanSuck = false;

        yield return new WaitForSeconds(1f);

        m_bCanSuck = true;
    }

    /// <summary>
    /// 打开拖尾特效
    /// </summary>
    public void OpenDragEffect()
    {
        if(mSpecialEffectDrag != null)
        {
            NGUITools.SetActive(mSpecialEffectDrag, true);
        }
    }
    #endregion

    /// <summary>
    /// 加血Effect.
    /// </summary>
    public void AddHpEffect()
    {
        // Stopping every coroutine first stops any running suction or confinement before they are
        // restarted below with the new speed.
        StopAllCoroutines();

        // At 0.02 the Lerp factor reaches only about 0.05 in the first 2.5 s. AddSpeed then raises
        // the speed to 1.02, so the item closes in within about a second.
        m_fSuckSpeed = 0.02f;
        m_bCanSuck = true;

        StartCoroutine("ConfinePosition");
        StartCoroutine(Suck());
        StartCoroutine(AddSpeed());
    }

    IEnumerator AddSpeed()
    {
        yield return new WaitForSeconds(2.5f);
        m_fSuckSpeed += 1f;
    }
}
