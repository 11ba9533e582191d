/*
 * Base behaviour for bosses. MonsterAwake caches the bullet manager and the player and hooks a
 * sound event to animation state 3. ChildInit places the boss at a fixed local spot and derives
 * its horizontal bounds. Move starts BossMove, which lowers the boss to a target height, enables
 * damage, starts the subclass BossAttack and then patrols between the bounds with the Left and
 * Right coroutines. Skills coordinate through two flags: a skill clears m_bSkillIsEnd while it
 * runs, LoopAttack repeats attack clips until that flag is set again and then sets m_bAttackStop,
 * and AttackStop waits on m_bAttackStop.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 其余Boss 继承于该类
/// 主要负责从左到右 移动 攻击 跳跃
/// </summary>
public class BossAI : BaseMonsterAI
{
    public float m_speedVertical = 2;                                               //Y方向移动速度
    public float m_speedHorizontal = 2;                                             //X方向移动速度
    private float m_fMoveLeft;                                                      //X向左移动边界
    private float m_fMoveRight;                                                     //X向右移动边界
    protected BulletManage m_bm;                                                    //子弹控制器
    protected Transform m_traPlayer;                                                //target Trnasform
    /// <summary>
    /// Flipped every frame by Update to reverse the jitter direction.
    /// </summary>
    private bool bAdd;
    /// <summary>
    /// Multiplies both move speeds; SlowDown sets it to 0.5 for three seconds.
    /// </summary>
    private float m_slowDownMultiple = 1f;                                          //slowdown
    /// <summary>
    /// False while a skill coroutine is running; LoopAttack and WaitSkillEnd poll it.
    /// </summary>
    protected bool m_bSkillIsEnd = true;                                            //skill over flag
    /// <summary>
    /// False while LoopAttack is repeating attack clips; AttackStop waits for it to become true
    /// again.
    /// </summary>
    protected bool m_bAttackStop = true;                                            //attack animation is over flag

    private int nAdd = 1;

    protected override void MonsterAwake()
    {
        //init
        m_bm = MainManage.GetBulletManage();
        m_traPlayer = MainManage.GetPlayer();
        // Requires m_allState to be filled already. The event fires JumpSound half a second into
        // the index 3 clip.
        AddEvent(m_allState[3], 0.5f, "JumpSound");
        BossAwake();
    }

    /// <summary>
    /// 子类初始化
    /// </summary>
    protected virtual void BossAwake() { }	

    /// <summary>
    /// 配置一些数据
    /// </summary>
    protected override void ChildInit()
    {
        m_bd.Init(m_hashMonsterData, m_monsterSetting, this, false);
        m_mm.m_curMonsters.Add(m_traCache);
        //注册
        m_mm.BossAdd(m_objCache);
        //指定父级
        m_traCache.parent = m_mm.transform;
        // Starting height that BossMove lowers the boss from.
        m_traCache.localPosition = new Vector3(0, 9, 2);
        //init move boundary X
        Vector3 v3Left = MainManage.GetGamePlayUI().ComputePoint(0.2f, 0);
        Vector3 v3Right = MainManage.GetGamePlayUI().ComputePoint(0.8f, 0);
        // Only x is kept: the points computed at 0.2 and 0.8 bound the patrol.
        m_fMoveLeft = v3Left.x;
        m_fMoveRight = v3Right.x;
    }

    /// <summary>
    /// 动画事件添加
    /// </summary>
    private void AddEvent(AnimationState animationState, float fTime, string strMethodName)
    {
        AnimationEvent aniEvent = new AnimationEvent();
        aniEvent.time = fTime;
        aniEvent.functionName = strMethodName;
        // With RequireReceiver, Unity logs an error if nothing on the object handles JumpSound
        // when the event fires.
        aniEvent.messageOptions = SendMessageOptions.RequireReceiver;
        // The event is added to the clip itself, so it fires wherever that clip is played.
        animationState.clip.AddEvent(aniEvent);
    }

    /// <summary>
    /// 动画事件 播放跳跃音效
    /// </summary>
    private void JumpSound()
    {
        m_am.PlayBossJumpSound();
    }

    /// <summary>
    /// 虚函数 子类实现移动
    /// </summary>
    protected override void Move()
    {
        // Unity will not start coroutines on an inactive object, so the move is skipped instead.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(BossMove());
        }
    }

    /// <summary>
    /// 移动协程
    /// </summary>
    protected IEnumerator BossMove()
    {
        Vector3 v3Centre = MainManage.GetGamePlayUI().ComputePoint(0, 0.7f);
        PlayMoveAnimation();
        // Works on a copy and writes it back each frame, so only y changes during the descent.
        Vector3 v3Position = m_traCache.localPosition;
        //迈进 
        while (m_traCache.localPosition.y > v3Centre.y)
        {
            // For example, at speed 2 and 60 fps with no slowdown the boss drops about 0.033 units
            // per frame; while slowed it drops half that.
            v3Position.y -= m_speedVertical * Time.deltaTime * m_slowDownMultiple;
            m_traCache.localPosition = v3Position;
            yield return null;
        }

        //可以受到伤害
        m_bd.SetReceiveDamage(true);
        //攻击
        StartCoroutine(BossAttack());

        // Gives a roughly even chance; values of 0 and below pick Left.
        float nTemp = Random.Range(-0.9f, 0.9f);
        //左右移动
        if (nTemp <= 0)
        {
            // Started by name so that StopMove can stop it; Unity's StopCoroutine with a string
            // only stops coroutines started by that string.
            StartCoroutine("Left");
        }
        else
        {
            StartCoroutine("Right");
        }
    }

    /// <summary>
    /// 向左移动
    /// </summary>
    protected virtual IEnumerator Left()
    {
        // Translate works in the boss's own space, so the axis used depends on its rotation. The
        // loop ends once local x is no longer above m_fMoveLeft.
        while (m_traCache.localPosition.x > m_fMoveLeft)
        {
            m_traCache.Translate(Vector3.right * Time.deltaTime * m_speedHorizontal * m_slowDownMultiple);
            yield return null;
        }
        // Left and Right hand off to each other, so the patrol continues until StopMove or Stop.
        StartCoroutine("Right");
    }

    /// <summary>
    /// 向右移动
    /// </summary>
    protected virtual IEnumerator Right()
    {
        while (m_traCache.localPosition.x < m_fMoveRight)
        {
            m_traCache.Translate(Vector3.left * Time.deltaTime * m_speedHorizontal * m_slowDownMultiple);
            yield return null;
        }
        StartCoroutine("Left");
    }

    /// <summary>
    /// 停止移动
    /// </summary>
    protected void StopMove()
    {
        // Both names are stopped because nothing tracks which direction is active.
        StopCoroutine("Left");
        StopCoroutine("Right");
    }

    /// <summary>
    /// 攻击
    /// </summary>
    protected override IEnumerator Action()
    {
        yield return null;
    }

    /// <summary>
    /// 追踪子弹 子弹层实现
    /// </summary>
    /// <param name="fDelayTime">延时时间</param>
    /// <param name="nTimes">发射次数</param>
    /// <param name="fTimesCD">发射间隔</param>
    /// <param name="nCount">单次发射次数</param>
    /// <param name="fCountCD">单次发射间隔</param>
    /// <param name="bEffect">是否有枪口特效</param>
    protected IEnumerator FollowBullet(float fDelayTime, int nTimes, float fTimesCD, int nCount, float fCountCD, bool bEffect)
    {
        // Total shots are nTimes × nCount. For example, (1, 5, 1, 3, 0.3) waits 1 s, then fires
        // five bursts of three, 0.3 s apart within a burst and 1 s between bursts.
        yield return new WaitForSeconds(fDelayTime);
        GameObject bullet = null;
        BaseBullet bb = null;
        for (int i = 0; i < nTimes; i++)
        {
            //发射特效
            if (bEffect)
            {
                m_em.BossShootEffectDequeue(m_traFirePoint.position, Vector3.one, false);
            }

            for (int j = 0; j < nCount; j++)
            {
                //发射子弹
                bullet = m_bm.BossBulletDequeue(m_traFirePoint.position);
                // Aims each bullet at the player's position at the moment it fires, using the
                // player's forward as the up vector.
                bullet.transform.LookAt(m_traPlayer, m_traPlayer.forward);
                bb = bullet.GetComponent<BaseBullet>();
                bb.m_speed = m_fBulletSpeed;
                bb.Init();
                yield return new WaitForSeconds(fCountCD);
            }
            yield return new WaitForSeconds(fTimesCD);
        }
    }

    /// <summary>
    /// 虚函数
    /// </summary>
    protected virtual IEnumerator BossAttack()
    {
        yield return null;
    }

    /// <summary>
    /// 攻击动画
    /// </summary>
    /// <param name="fWaitTime">等待时间</param>
    protected IEnumerator AttackAnimation(float fWaitTime)
    {
        PlayAttackAnimation();
        yield return new WaitForSeconds(fWaitTime);
    }

    /// <summary>
    /// 虚函数
    /// </summary>
    protected virtual IEnumerator BigAttackAnimation(float fWaitTime)
    {
        PlayBigAttackAnimation();
        yield return new WaitForSeconds(fWaitTime);
    }

    /// <summary>
    /// 跳跃动画，音效
    /// </summary>
    protected IEnumerator JumpAnimation()
    {
        //如果不是移动动画 等待播放结束
        if (GetCurrentAnimation() != GetAnimation(0))
        {
            // Waits only when another clip is current, so the jump can cut into the move clip but
            // not into an attack.
            while (IsPlaying())
            {
                yield return null;
            }
        }

        PlayJumpAnimation();
        // The effect appears 0.7 s into the jump, one unit below the boss and three units further
        // along z.
        yield return new WaitForSeconds(0.7f);
        Vector3 v3Position = m_traCache.position;
        v3Position.y -= 1;
        v3Position.z += 3;

        //跳跃特效
        m_em.BossJumpEffectDequeue(v3Position, Vector3.one, false);

        //wait animation play over
        while (IsPlaying())
        {
            yield return null;
        }
    }

    /// <summary>
    /// 怪物攻击结束
    /// </summary>
    protected IEnumerator MonsterAttackEnd()
    {
        while (IsPlaying())
        {
            yield return null;
        }
        PlayMoveAnimation();
    }

    /// <summary>
    /// 等待技能结束
    /// </summary>
    protected IEnumerator WaitSkillEnd()
    {
        // Returns at once if no skill is running.
        while (!m_bSkillIsEnd)
        {
            yield return null;
        }
    }

    public override void MonsterOut()
    {
        // The subclass hook runs first. Stop() then ends every coroutine on this component,
        // including the attack cycle and the patrol, before the death sound plays and a fresh
        // coroutine starts.
        SpecialEvent();
        Stop();
        m_bd.MonstersRmove();
        m_am.BossDeadSound();
        StartCoroutine(PlayHurtAnimation());
    }

    protected virtual void SpecialEvent(){ }

    protected virtual void RetinueDamagePercent( float percent ){ }

    /// <summary>
    /// 死亡动画
    /// </summary>
    protected IEnumerator PlayHurtAnimation()
    {
        // Plays index 2 at a requested speed of 0.2, which the ×4 scaling makes 0.8.
        PlaytAnimationCrossFade(2, 0.2f);
        yield return new WaitForSeconds(0.5f);

        // Waits at most one frame here before hiding; it does not loop until the clip ends.
        if (IsPlaying())
        {
            yield return null;
        }
        // With RequireReceiver, Unity logs an error if nothing on the object handles HideBoss.
        m_objCache.SendMessage("HideBoss", SendMessageOptions.RequireReceiver);
        Vector3 v3Effect = m_traCache.position;
        Vector3 v3Random = Vector3.zero;
        v3Effect.y += 2;

        // Four effects, 0.25 s apart, around a spot 2 units above the boss. Each is offset by a
        // random point in the unit circle (x and y only), and subtracting the offset restores the
        // centre for the next one.
        for (int i = 0; i < 4; i++)
        {
            v3Random = Random.insideUnitCircle;
            v3Effect += v3Random;
            m_em.BossDeadEffectDequeue(v3Effect, Vector3.one * 3f, false);
            v3Effect -= v3Random;
            yield return new WaitForSeconds(0.25f);
        }
    }

    /// <summary>
    /// 移动动画
    /// </summary>
    public override void PlayMoveAnimation()
    {
        // Move clip at a requested speed of 0.5, which the ×4 scaling in BaseAI makes 2.
        PlaytAnimationCrossFade(0, 0.5f);
    }

    /// <summary>
    /// 攻击动画
    /// </summary>
    public override void PlayAttackAnimation()
    {
        PlaytAnimationCrossFade(1, 0.2f);
    }

    /// <summary>
    /// 跳跃动画
    /// </summary>
    protected void PlayJumpAnimation()
    {
        PlaytAnimation(3, 0.15f);
    }

    /// <summary>
    /// 大型攻击动画
    /// </summary>
    protected void PlayBigAttackAnimation()
    {
        PlaytAnimationCrossFade(4, 0.2f);
    }

    /// <summary>
    /// 等待攻击动画完成
    /// </summary>
    protected IEnumerator IsPlayAttackAnimation()
    {
        // Keeps waiting while the last clip played is index 1 or 2. It compares names rather than
        // checking whether anything is still playing.
        while (GetCurrentAnimation() == GetAnimation(1) || GetCurrentAnimation() == GetAnimation(2))
        {
            yield return null;
        }
    }

    /// <summary>
    /// 攻击动画不停的 播放循环
    /// </summary>
    /// <param name="bBig">是否为大型攻击动画</param>
    protected IEnumerator LoopAttack(bool bBig)
    {
        //wait animation is over
        while (IsPlaying())
        {
            // Lets the current clip finish before taking over.
            yield return null;
        }
        m_bAttackStop = false;
        // Replays the clip each time it ends until the skill flag becomes true, so the last clip
        // can run past the end of the skill.
        while (!m_bSkillIsEnd)
        {
            if (bBig)
            {
                PlayBigAttackAnimation();
            }
            else
            {
                PlayAttackAnimation();
            }
            while (IsPlaying())
            {
                yield return null;
            }
        }
        // Releases AttackStop waiters, then resumes the patrol in a random direction, as BossMove
        // does.
        m_bAttackStop = true;
        PlayMoveAnimation();
        //移动
        float nTemp = Random.Range(-0.9f, 0.9f);
        //左右移动
        if (nTemp <= 0)
        {
            StartCoroutine("Left");
        }
        else
        {
            StartCoroutine("Right");
        }
    }

    /// <summary>
    /// wait attack Animation Stop Play
    /// </summary>
    protected IEnumerator AttackStop()
    {
        while( !m_bAttackStop )
        {
            yield return null;
        }
    }

    private void SlowDown()
    {
        // Blocks repeat slowdowns until ResumeSpeed sets this flag again, so hits during the three
        // seconds do not extend it.
        if (m_bCanSlowDown)
        {
            m_bCanSlowDown = false;
            m_slowDownMultiple = 0.5f;
            Color color = new Color(0.3f, 0.6f, 0.6f, 1);
            m_bd.SetColor(color);
            StartCoroutine(ResumeSpeed(3));
        }
    }

    /// <summary>
    /// 恢复
    /// </summary>
    private IEnumerator ResumeSpeed(float fTime)
    {
        // After fTime seconds, restores the flag, the speed and the colour together.
        yield return new WaitForSeconds(fTime);
        m_bCanSlowDown = true;
        m_slowDownMultiple = 1;
        m_bd.SetColor(Color.white);
    }

    private void Update()
    {
        // Alternates +0.001 and −0.001 on all three axes each frame, so the net offset returns to
        // zero every two frames.
        nAdd = bAdd == true ? 1 : -1;
        m_traCache.localPosition += Vector3.one * 0.001f * nAdd;
        bAdd = !bAdd;
    }
}
