/*
 * Drives a monster's legacy Animation component for subclasses. Awake caches the Transform and the
 * audio manager, then hands off to ChildAwake. A subclass must call GetAnimationState before any
 * play call. That call fills m_allState in the order the Animation component enumerates its
 * states, and every PlaytAnimation index and GetAnimation lookup refers to that order.
 * m_strCurName records the last clip name played, so callers can compare it with GetAnimation
 * results.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// AI基类, 负责处理怪物动画的相关行为
/// </summary>
public class BaseAI : MonoBehaviour 
{
    public float m_fAnimationSpeed = 1;                                            //动画播放速度

    public bool m_bNoAnimation;                                                    //是否没有动画

    /// <summary>
    /// Filled only by GetAnimationState; stays null when m_bNoAnimation is set.
    /// </summary>
    private Animation m_animaCache;                                                //本地缓存 怪物动画组件
    /// <summary>
    /// Set by both play methods and never cleared, so after StopAnimation it still holds the last
    /// clip's name.
    /// </summary>
    private string m_strCurName = string.Empty;                                    //本地缓存 当前动画名称

    /// <summary>
    /// Stays null if no enabled Animation with states is found; every play call then logs "Out
    /// Range" and returns.
    /// </summary>
    protected AnimationState[] m_allState;                                         //动画组
    protected AudioManage m_am;                                                    //音效控制器
    protected Transform m_traCache;                                                //本地缓存 怪物Transform

    /// <summary>
    /// 初始化
    /// </summary>
    private void Awake()
    {
        m_traCache = transform;
        m_am = MainManage.GetAudioManage();
        // Runs after the caches above are set, so subclass setup can already use m_traCache and
        // m_am.
        ChildAwake();
    }

    /// <summary>
    /// 虚函数 子类初始化
    /// </summary>
    protected virtual void ChildAwake() { }

    /// <summary>
    /// 获取怪物动画组
    /// </summary>
    protected void GetAnimationState()
    {
        //有动画
        if (!m_bNoAnimation)
        {
            // Searches this object and its children, so the clips may sit on a child model.
            m_animaCache = GetComponentInChildren<Animation>();
            // The Animation component can be enumerated but has no count, so states are gathered
            // first to size the array.
            Queue<AnimationState> aniState = new Queue<AnimationState>();
            if (m_animaCache != null)
            {
                foreach (AnimationState item in m_animaCache)
                {
                    aniState.Enqueue(item);                                     //入队
                }
            }

            // A disabled component, or one without clips, is treated the same as no component at
            // all.
            if (m_animaCache != null && aniState.Count != 0 && m_animaCache.enabled)
            {
                int nLength = aniState.Count;
                m_allState = new AnimationState[nLength];                       //储存用数组
                for (int i = 0; i < nLength; i++)
                {
                    m_allState[i] = aniState.Dequeue();                         //出队
                }
                // Starts the first state at once; with the default m_fAnimationSpeed of 1 it plays
                // at speed 4.
                PlaytAnimationCrossFade(0, m_fAnimationSpeed);
            }
            else
            {
                Debug.LogError("No Animation In It");
            }
        }
    }

    /// <summary>
    /// 播放怪物 过渡动画
    /// </summary>
    /// <param name="stateNum">动画序号</param>
    /// <param name="speed">动画播放速度</param>
    public void PlaytAnimationCrossFade(int stateNum, float speed)
    {
        // Only the upper bound is checked; with 5 states, for example, index 5 logs and returns.
        if (m_allState == null || stateNum > m_allState.Length - 1)
        {
            Debug.Log("Out Range");
            return;
        }
        // Every requested speed is scaled by 4, so a request of 0.5 plays at 2.
        m_allState[stateNum].speed = speed * 4f;
        m_strCurName = m_allState[stateNum].name;
        // CrossFade blends from the current clip, whereas PlaytAnimation below switches with Play.
        m_animaCache.CrossFade(m_strCurName);
    }

    /// <summary>
    /// 播放怪物 动画
    /// </summary>
    /// <param name="stateNum">动画序号</param>
    /// <param name="speed">动画播放速度</param>
    public void PlaytAnimation(int stateNum, float speed)
    {
        if (m_allState == null || stateNum > m_allState.Length - 1)
        {
            Debug.Log("Out Range");
            return;
        }
        m_allState[stateNum].speed = speed * 4f;
        m_strCurName = m_allState[stateNum].name;
        m_animaCache.Play(m_strCurName);
    }

    /// <summary>
    /// 关闭协程
    /// </summary>
    public void Stop()
    {
        // Stops every coroutine on this component, including those started by subclasses.
        StopAllCoroutines();
    }

    /// <summary>
    /// 停止动画
    /// </summary>
    public void StopAnimation()
    {
        //有动画
        if (!m_bNoAnimation && m_allState != null)
        {
            foreach (AnimationState animationState in m_allState)
            {
                // Rewinding each state and zeroing its speed freezes it on its first frame until
                // the delayed Stop.
                animationState.time = 0;
                animationState.speed = 0;
            }
            StartCoroutine(AnimationStop());
        }
    }

    /// <summary>
    /// 动画停止协程
    /// </summary>
    private IEnumerator AnimationStop()
    {
        // Stop runs 0.1 s later; calling Stop() on this component within that gap cancels it, and
        // the states stay frozen but not stopped.
        yield return new WaitForSeconds(0.1f);
        m_animaCache.Stop();
    }

    /// <summary>
    /// 是否正在播放动画
    /// </summary>
    /// <returns>bool</returns>
    public bool IsPlaying()
    {
        // Reports on the whole Animation component, not on one particular state.
        return m_animaCache.isPlaying;
    }

    /// <summary>
    /// 获取当前动画名称
    /// </summary>
    /// <returns>当前动画名称</returns>
    public string GetCurrentAnimation()
    {
        return m_strCurName;
    }

    /// <summary>
    /// 获取指定动画名称
    /// </summary>
    /// <param name="nNum">动画序号</param>
    /// <returns>指定动画名称</returns>
    public string GetAnimation(int nNum)
    {
        // An out-of-range index returns an empty string, which callers compare against
        // m_strCurName.
        if (m_allState == null || nNum > m_allState.Length - 1)
        {
            Debug.Log("Out Range");
            return string.Empty;
        }
        return m_allState[nNum].name;
    }

}
