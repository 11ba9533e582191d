/*
 * Shared behaviour for pooled monsters. Init resets per-spawn state from a Hashtable and hooks the
 * drop manager's fast and normal events. It then calls ChildInit, where subclasses load
 * MONSTER_SETTING and initialise BaseDamage, before it reads speeds and path ends, calls Move and
 * starts the Action coroutine. The default Move parks the monster until the production manager
 * raises monstersGo; SetPath then picks one of four movement coroutines by MoveType. Action waits
 * until the monster is inside the border, enables damage and attacks. RecoverMonster undoes the
 * hooks and returns pooled parts; paths that end call it, and so does MonsterOut on death.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BaseMonsterAI : BaseAI , TextureAnimationCallBack
{
    //出口
    public Transform m_traFirePoint;

    //技能
    public MonsterSkill m_monsterSkill;

    //怪物编号
    private GameObject m_objMonsterNum;

    //GamePlayUI
    protected GamePlayUI m_gpu;

    //EffectManage
    protected EffectManage m_em;

    //MonsterManage
    protected MonsterManage m_mm;

    //BaseDamage
    protected BaseDamage m_bd;

    //移动速度
    protected float m_fMoveSpeed = 0.5f;

    //子弹速度
    protected float m_fBulletSpeed = 5f;

    //改变速度
    protected float m_fChangeSpeed = 1f;

    //移动类型
    protected int m_nMoveType;

    //起点
    protected int m_nStartPoint;

    //终点
    protected int m_nEndPoint;

    /// <summary>
    /// True while the triple speed multiplier is applied to m_fChangeSpeed, so repeated fast or
    /// normal events never stack or over-divide.
    /// </summary>
    protected bool m_bIsFast;

    //怪物数据
    protected Hashtable m_hashMonsterData = new Hashtable();

    //怪物数据
    protected MONSTER_SETTING m_monsterSetting = new MONSTER_SETTING();

    //辅助攻击路径
    private List<int> m_listNextPoints = new List<int>();

    /// <summary>
    /// MovePath(Vector3[]) holds the monster at its end point until this is true, and only then
    /// recycles it.
    /// </summary>
    protected bool m_bAttackEnd = true;

    //能否接受减速效果
    protected bool m_bCanSlowDown = true;

    //是否停止攻击
    protected bool m_bStopAttack = false;

    //物件
    protected GameObject m_objCache;
    /// <summary>
    /// Captured once in ChildAwake and restored on every Init, so a reused object starts with its
    /// original rotation.
    /// </summary>
    protected Quaternion m_rotationCache;

    //下一个点
    private int m_nNextPoint = 0;

    /// <summary>
    /// Upper bound for GetCurLevel; level-based setting ids never go past this level.
    /// </summary>
    private int m_nMaxLevel = 12;

    /// <summary>
    /// Runs once per object and caches the managers; Init then runs on every spawn and relies on
    /// these references.
    /// </summary>
    protected override void ChildAwake()
    {
        this.GetAnimationState();
        m_objCache = base.gameObject;
        m_rotationCache = m_traCache.localRotation;

        m_gpu = MainManage.GetGamePlayUI();
        m_em = MainManage.GetEffectManage();
        m_mm = MainManage.GetMonsterManage();
        m_bd = m_objCache.GetComponent<BaseDamage>();
        MonsterAwake();
    }

    //自行初始化
    protected virtual void MonsterAwake() { }

    //物件初始化（单一入口）
    public void Init(Hashtable hashData)
    {
        // Reset to 1 before Fast may apply, so the multiplier always starts from 1 rather than
        // from the previous spawn's value.
        m_fChangeSpeed = 1f;
        m_bIsFast = false;
        // Both handlers are removed in RecoverMonster, so each Init must be matched by one
        // recovery or the handlers are added twice.
        MainManage.GetGetdrop().fast += Fast;
        MainManage.GetGetdrop().normal += Normal;
        // If fast mode is already on, the event has already fired, so it is applied here directly.
        if (MainManage.GetGetdrop().IsFast())
        {
            Fast();
        }
     
        m_traCache.localRotation = m_rotationCache;
        m_bStopAttack = false;
        m_bCanSlowDown = true;
        m_hashMonsterData = hashData;
        m_bd.SetColor(Color.white);
        m_objMonsterNum = m_mm.MonsterNumDequeue(m_hashMonsterData, m_traCache);
        // Must run before the speed lines below, because subclasses replace m_monsterSetting here
        // and f_MOVE_SPEED is read from it.
        ChildInit();
        
        m_fMoveSpeed = m_monsterSetting.f_MOVE_SPEED;
        // The Hashtable values must be boxed as exactly float or int; a boxed int under MoveSpeed
        // would throw InvalidCastException on the unbox.
        m_fMoveSpeed = m_hashMonsterData.Contains("MoveSpeed") ? (float)m_hashMonsterData["MoveSpeed"] : m_fMoveSpeed;
        m_fBulletSpeed = m_hashMonsterData.Contains("BulletSpeed") ? (float)m_hashMonsterData["BulletSpeed"] : 5f;
        m_nMoveType = m_hashMonsterData.Contains("MoveType") ? (int)m_hashMonsterData["MoveType"] : 0;
        m_nStartPoint = m_hashMonsterData.Contains("StartPoint") ? (int)m_hashMonsterData["StartPoint"] : 0;
        m_nEndPoint = m_hashMonsterData.Contains("EndPoint") ? (int)m_hashMonsterData["EndPoint"] : 25;
        Move();
        // A coroutine cannot be started on an inactive object, so Action is started only when the
        // monster is active in the hierarchy.
        if (m_objCache.activeInHierarchy)
        {
            StartCoroutine(Action());
        }
    }

    //子控制器初始化
    protected virtual void ChildInit() { }

    //移动
    protected virtual void Move()
    {
        // Holds the monster at (0, 20, 0) until the production manager raises monstersGo.
        m_traCache.position = new Vector3(0f, 20f, 0f);
        MainManage.GetProductionManage().monstersGo += Go;
    }

    private void Go()
    {
        // Unsubscribes first, so the path is set only once for each spawn even if monstersGo fires
        // again.
        MainManage.GetProductionManage().monstersGo -= Go;
        SetPath();
    }
    
    protected void SetPath()
    {
        // Index 1 is used below, so the path must have at least two points.
        Vector3[] v3Paths = m_mm.GetPath(m_nStartPoint, m_nEndPoint);

		int nOffsetX = m_hashMonsterData.Contains("OffsetX") ? (int)m_hashMonsterData["OffsetX"] : 0;
		int nOffsetY = m_hashMonsterData.Contains("OffsetY") ? (int)m_hashMonsterData["OffsetY"] : 0;

        // Worked example: OffsetX 10 gives 10 × 0.02 + 0.5 = 0.7, and OffsetY 0 gives 0.5. With no
        // offsets both arguments to ComputePoint are 0.5.
        Vector3 v3Offset = m_gpu.ComputePoint(nOffsetX * 0.02f + 0.5f, nOffsetY * 0.011f + 0.5f);
        v3Paths[0] += v3Offset;
        // The start point gets the full offset, but the end point gets only one axis: y for the
        // zigzag type 2 and x for all the others.
        if (m_nMoveType == 2)
        {
            v3Paths[1].y += v3Offset.y;
        }
        else
        {
            v3Paths[1].x += v3Offset.x;
        }

        switch (m_nMoveType)
        {
            //CD方式
            case 0:
                StartCoroutine(MovePath(v3Paths));
                break;
            //点火星人
            case 1:
                // Both ends take the transform's current x, so the path is vertical. They also
                // share one random z in [-0.1, 0.1), which keeps the depth constant along the
                // path.
                v3Paths[0].x = m_traCache.position.x;
                v3Paths[1].x = m_traCache.position.x;

                float fRandom = UnityEngine.Random.Range(-0.1f, 0.1f);
                v3Paths[0][2] = fRandom;
                v3Paths[1][2] = fRandom;

                StartCoroutine(MovePath(v3Paths));
                break;
            //折线方式
            case 2:
                StartCoroutine(MovePath(v3Paths));
                break;
            //左右移动
            case 3:
                // The x of this waypoint (index 0 by default) is the far turning edge of the
                // zigzag in MovePath(Vector3[], Vector3).
                int nWayPoint = m_hashMonsterData.Contains("HorizontalPoint") ? (int)m_hashMonsterData["HorizontalPoint"] : 0;
                Vector3 v3WayPoint = m_mm.GetWayPoint(nWayPoint);
                StartCoroutine(MovePath(v3Paths, v3WayPoint));
                break;
            //变速方式
            case 4:
                // ActionCD is the pause in seconds after each hop; it defaults to 0, which gives
                // no pause.
                float fActionCD = m_hashMonsterData.Contains("ActionCD") ? (float)m_hashMonsterData["ActionCD"] : 0f;
                StartCoroutine(MovePath(v3Paths, fActionCD));
                break;
            // An unknown MoveType starts no movement coroutine, so the monster stays where it is
            // and only the animation plays.
            default:
                break;
        }

        PlayMoveAnimation();
    }

    //基本路径
    protected IEnumerator MovePath(Vector3[] v3Path)
    {
        // Progress rate is speed divided by distance. For example, speed 0.5 over 10 units gives
        // 0.05, times 1.5 is 0.075 per second, about 13.3 s at normal speed and about 4.4 s in
        // fast mode.
        m_traCache.position = v3Path[0];
        float fPercent = 0;
        float fPercentSpeed = m_fMoveSpeed / Mathf.Abs(Vector3.Distance(v3Path[0], v3Path[1]));

        while (fPercent < 1)
        {
            // m_fChangeSpeed is read every frame, so a Fast or Normal event during the path takes
            // effect at once.
            fPercent += fPercentSpeed * Time.deltaTime * 1.5f * m_fChangeSpeed;
            m_traCache.position = Vector3.Lerp(v3Path[0], v3Path[1], fPercent);
            yield return null;
        }

        while (!m_bAttackEnd)
        {
            yield return null;
        }
        RecoverMonster();
    }

    //折线
    protected IEnumerator MovePath(Vector3[] v3Path, Vector3 v3HorizontalPoint)
    {
        // X ping-pongs between the start x and the waypoint x while y moves linearly; the path
        // ends when y reaches the end point.
        m_traCache.position = v3Path[0];

        Vector3 position = m_traCache.position;

        //横向移动
        float fMaxDistance = v3HorizontalPoint.x - v3Path[0].x;
        // The zigzag goes right when the waypoint lies to the right of the start and left
        // otherwise.
        int nDirection = fMaxDistance > 0 ? 1 : -1;
        fMaxDistance = Mathf.Abs(fMaxDistance);
        float fCurDistance = 0f;
        float fPercentX = 0f;
        float fPercentY = 0f;
        float fPercentXSpeed = m_fMoveSpeed / fMaxDistance;
        float fPercentYSpeed = m_fMoveSpeed / Mathf.Abs(Vector3.Distance(v3Path[0], v3Path[1]));

        while (fPercentY < 1)
        {
            fPercentX += fPercentXSpeed * Time.deltaTime * 6 * m_fChangeSpeed;
            fPercentY += fPercentYSpeed * Time.deltaTime * 1.5f * m_fChangeSpeed;
            // PingPong returns values between 0 and fMaxDistance. For example, with distance 2 and
            // speed 0.5, fPercentX grows by 0.25 × 6 = 1.5 per second, so the monster reaches the
            // far edge after about 1.33 s and returns after about 2.67 s.
            fCurDistance = Mathf.PingPong(fPercentX, fMaxDistance);
            position.x = v3Path[0].x + fCurDistance * nDirection;
            position.y = Mathf.Lerp(v3Path[0].y, v3Path[1].y, fPercentY);

            m_traCache.position = position;
            yield return null;
        }
        // Unlike the basic path, this path recycles at once without waiting for m_bAttackEnd.
        RecoverMonster();
    }

    //变速
    protected IEnumerator MovePath(Vector3[] v3Path, float fActionCD)
    {
        // Loops forever: hop to a random waypoint, attack, then drift for ActionCD seconds. This
        // coroutine never recycles the monster itself.
        m_traCache.position = v3Path[0];
        float fTime = 0f;
        while (true)
        {
            fTime = 0f;
            v3Path[1] = GetNextPoint();
            float fPercent = 0;
            float fPercentSpeed = m_fMoveSpeed / Mathf.Abs(Vector3.Distance(v3Path[0], v3Path[1]));

            while (fPercent < 1)
            {
                fPercent += fPercentSpeed * Time.deltaTime * 1.5f * m_fChangeSpeed;
                m_traCache.position = Vector3.Lerp(v3Path[0], v3Path[1], fPercent);
                yield return null;
            }
            // The next hop starts from the point this hop reached.
            v3Path[0] = m_traCache.position;
            Attack();
            while (fTime < fActionCD)
            {
                fTime += Time.deltaTime;
                // During the pause the monster drifts by 0.1 units per second on each axis.
                m_traCache.position = m_traCache.position + Vector3.one * 0.1f * Time.deltaTime;
                yield return null;
            }
        } 
    }

    //取得下一个点
    private Vector3 GetNextPoint()
    {
        // The first hop goes to 50 + StartPoint + 0..4 × 5; for example, StartPoint 2 with a roll
        // of 3 gives 67.
        if (m_nNextPoint == 0)
        {
            m_nNextPoint = 50 + m_nStartPoint + UnityEngine.Random.Range(0, 5) * 5;
        }else{
            m_listNextPoints.Clear();
            // Because 50 is a multiple of 5, index % 5 equals j. Candidates are the 25 indices
            // 50..74 minus the five that share the last column. For example, after 67 the indices
            // 52, 57, 62, 67 and 72 are excluded, which leaves 20.
            int nLastX = m_nNextPoint % 5;
            for (int i = 0; i < 5; i ++)
            {
                for (int j = 0; j < 5; j++)
                {
                    if(j != nLastX)
                    {
                        m_listNextPoints.Add(50 + i * 5 + j);
                    }
                }
            }
            // Integer Random.Range excludes its maximum, so this picks a list position from 0 to
            // 19.
            m_nNextPoint = UnityEngine.Random.Range(0, m_listNextPoints.Count);
            m_nNextPoint = m_listNextPoints [m_nNextPoint];
        }
        return m_mm.GetWayPoint(m_nNextPoint);
    }

    protected virtual IEnumerator Action()
    {
        // Waits while the monster is above the top border or beyond the left or right border; the
        // bottom is not checked.
        while (m_traCache.position.y > m_gpu.m_v3MonsterBorderMax.y ||
            m_traCache.position.x < m_gpu.m_v3MonsterBorderMin.x ||
            m_traCache.position.x > m_gpu.m_v3MonsterBorderMax.x)
        {
            yield return null;
        }
        // The monster can take damage only after it has entered the play area.
        m_bd.SetReceiveDamage(true);

        // MoveType 4 attacks after every hop inside its own MovePath, so it skips the single
        // attack here.
        if (m_nMoveType != 4)
        {
            Attack();
        }
    }

    //基础攻击
    protected virtual void Attack()
    {
        // Data values override the loaded setting, keys spelled as they stand; n_ATK_TIME 0 means
        // no skill attack is readied.
        m_monsterSetting.n_ATK_TIME = m_hashMonsterData.Contains("AttakTime") ? (int)m_hashMonsterData["AttakTime"] : m_monsterSetting.n_ATK_TIME;
        m_monsterSetting.n_ATK1 = m_hashMonsterData.Contains("ATK1") ? (int)m_hashMonsterData["ATK1"] : m_monsterSetting.n_ATK1;
        m_monsterSetting.n_ATK2 = m_hashMonsterData.Contains("ATK2") ? (int)m_hashMonsterData["ATK2"] : m_monsterSetting.n_ATK2;
        if (m_monsterSetting.n_ATK_TIME != 0)
        {
            m_monsterSkill.ReadyAttack(m_traFirePoint, m_monsterSetting);
        }
    }

    public virtual void PlayMoveAnimation() { }
    public virtual void PlayAttackAnimation() { }

    protected void PlayAssignAnimation(int nMin, int nMax, float playSpeed)
    {
        // Integer Random.Range excludes nMax, so the index runs from nMin to nMax - 1.
        int nIndex = UnityEngine.Random.Range(nMin, nMax);
        PlaytAnimationCrossFade(nIndex, playSpeed);
    }

    //减速
    private void SlowDown()
    {
    }

    //加速
    public virtual void Fast()
    {
        if (!m_bIsFast)
        {
            m_bIsFast = true;
            // Triples the rate, and Normal divides it by 3. For example, 1 becomes 3 and then
            // returns to 1.
            m_fChangeSpeed *= 3f;
        }
    }

    public virtual void Normal()
    {
        if (m_bIsFast)
        {
            m_bIsFast = false;
            m_fChangeSpeed = m_fChangeSpeed / 3f;
        }
    }

    public void StopAttack()
    {
        m_bStopAttack = true;
    }

    public virtual void RestoreAttack()
    {
        m_bStopAttack = false;
    }

    //怪物被消灭
    public virtual void MonsterOut()
    {
        // Death path: stop, spawn the dead effect, close the collider, then recycle.
        Stop();
        m_em.MonsterDeadEffectDequeue(m_traCache.position, Vector3.one);
        m_bd.CloseCollider();
        RecoverMonster();
    }

    //女神大招
    public virtual void GoddessBomb()
    {
        m_bd.GoddessBombDamage();
    }

    //当前怪血量触发事件
    public virtual void HpPercentEvent()
    {
    }

    //回收怪物
    protected void RecoverMonster()
    {
        // Removes the handlers added in Init, releases followers, returns the number label, resets
        // BaseDamage state, and removes the monster from the scene list.
        MainManage.GetGetdrop().fast -= Fast;
        MainManage.GetGetdrop().normal -= Normal;
        RecoverRetinue();
        m_mm.MonsterNumEnqueue(m_objMonsterNum);
        m_bd.RecoverHP();
        m_bd.MonstersRmove();
        m_bd.RecoverMonsterBD();
        m_mm.AllMonsterInSceneRemove(this);
    }

    protected virtual void RecoverRetinue()
    {
    }

    protected int GetCurLevel()
    {
        int nLevel = MainManage.GetProductionManage().GetCurLevel();
        // Clamps the level so that ids built as level × 10000 stay in range; for example, level 15
        // becomes 12.
        nLevel = nLevel > m_nMaxLevel ? m_nMaxLevel : nLevel;
        return nLevel;
    }

    /// <summary>
    /// Callback from TextureAnimationCallBack; the base version does nothing.
    /// </summary>
    public virtual void OnPlayEnd(int nWhichOne)
    {
    }
}
