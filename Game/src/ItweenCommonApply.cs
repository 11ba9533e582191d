/*
 * Makes a UI object shake in position or scale again and again with iTween. Every Update,
 * ExecuteCommandManage switches between two phases. When more than m_OnceDelayCommand seconds have
 * passed since the last start, it launches a random shake and sets m_sucExecutedCommand. When more
 * than m_OncePersistentTimeCommand seconds have passed since that start, it restores the value
 * saved in Awake and clears the flag. One cycle therefore lasts roughly the delay plus the
 * duration.
 */
using UnityEngine;

/// <summary>
/// UI物体加载该脚本执行具体的震动和缩放动作
/// </summary>
public class ItweenCommonApply : MonoBehaviour
{
    /// <summary>
    /// 展示风格
    /// Shake为震动风格
    /// Scale为缩放大小风格
    /// </summary>
    private enum EDisStyle
    {
        Shake,
        Scale,
    }

    /// <summary>
    /// Picks the property that is shaken and saved: Scale uses localScale, any other value uses
    /// localPosition.
    /// </summary>
    [SerializeField]
    private EDisStyle m_DisStyleCommand;                    //设置展示风格

    //震动风格数据配置
    [SerializeField]
    private float m_OnceDelayCommand;                       //每次执行间隔时间
    [SerializeField]
    private float m_OncePersistentTimeCommand;              //每次执行次动作持续时间
    [SerializeField]
    private bool m_FirstExecutedImmediately;                //是否第一次直接执行
    /// <summary>
    /// The two scope values bound UnityEngine.Random.Range for each shake's strength.
    /// </summary>
    [SerializeField]
    private float m_MinScopeDisCommand;                     //最小执行范围
    [SerializeField]
    private float m_MaxScopeDisCommand;                     //最大执行范围

    //风格控制
    private float m_LastExecuteCommandTime;                 //上一次执行命令的时间跨度
    /// <summary>
    /// Holds the resting value that ResetCommand restores after every shake.
    /// </summary>
    private Vector3 m_InitialVector;                        //存储初始向量（针对不同展示风格调用不同向量）
    private bool m_sucExecutedCommand = false;              //是否已经成功执行相应动作

    void Awake()
    {
        //首先初始化上一次执行命令的时间跨度（由于其值的变化在时间轴后面，所有间隔时间减少设置一次间隔时间）
        if (m_FirstExecutedImmediately)
        {
            // The first check passes when Time.time − (−delay + 0.5) > delay, that is once game
            // time exceeds 0.5 s; with delay 3 the stored time is −2.5.
            m_LastExecuteCommandTime = -m_OnceDelayCommand + 0.5f;
        }
        else
        {
            // Without the immediate option, the first shake waits a full delay counted from Awake.
            m_LastExecuteCommandTime = Time.time;
        }

        //初始化向量                
        if (m_DisStyleCommand == EDisStyle.Scale)
        {
            // Captured before any shake so later resets return to the untouched value.
            m_InitialVector = transform.localScale;
        }
        else
        {
            m_InitialVector = transform.localPosition;
        }
    }

    void Update()
    {
        ExecuteCommandManage();
    }

    //执行震动动作
    private void ExecuteShakeCommand()
    {
        //产生随机震动范围一个Vector类型变量
        Vector3 RandomVector = new Vector3(UnityEngine.Random.Range(m_MinScopeDisCommand, m_MaxScopeDisCommand),
                                           UnityEngine.Random.Range(m_MinScopeDisCommand, m_MaxScopeDisCommand), 0);

        //执行震动动作
        iTween.ShakePosition(gameObject, RandomVector, m_OncePersistentTimeCommand);
    }

    //执行缩放动作
    private void ExecuteScaleCommand()
    {
        //产生随机缩放范围一个Vector类型变量
        float randomScale = UnityEngine.Random.Range(m_MinScopeDisCommand, m_MaxScopeDisCommand);
        // One random number is used for x and y so the scale shake stays uniform in the plane; z
        // gets 0.
        Vector3 RandomVector = new Vector3(randomScale, randomScale, 0);

        //执行缩放动作
        iTween.ShakeScale(gameObject, RandomVector, m_OncePersistentTimeCommand);
    }

    //重置初始化
    private void ResetCommand()
    {
        if (m_DisStyleCommand == EDisStyle.Scale)
        {
            // Snapping back clears any offset the iTween shake leaves behind.
            transform.localScale = m_InitialVector;
        }
        else
        {
            transform.localPosition = m_InitialVector;
        }
    }

    //执行命令管理器
    private void ExecuteCommandManage()
    {
        if (!m_sucExecutedCommand)
        {
            // The delay is measured from the previous shake's start, not from its reset.
            if (Time.time - m_LastExecuteCommandTime > m_OnceDelayCommand)
            {
                // The timer restarts at launch, so the duration check below counts from this
                // moment.
                m_LastExecuteCommandTime = Time.time;
                if (m_DisStyleCommand == EDisStyle.Scale)
                {
                    ExecuteScaleCommand();
                }
                else
                {
                    ExecuteShakeCommand();
                }
                m_sucExecutedCommand = true;
            }
        }
        else if (Time.time - m_LastExecuteCommandTime > m_OncePersistentTimeCommand)
        {
            // Runs once the duration has passed since launch, then re-arms the delay phase.
            ResetCommand();
            m_sucExecutedCommand = false;
        }
    }
}
