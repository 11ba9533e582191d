/*
 * Runs blocking server calls on thread-pool threads and delivers their results back on Unity's
 * main thread, with a connecting indicator shown while calls are pending. AddAction queues a
 * handler and callback. Update, throttled by CHECK_INTERVAL on unscaled time, starts queued work,
 * times out calls that run too long, and invokes callbacks for finished ones. The worker and
 * Update share each ActionData and hand it over under a lock on that object. Once nothing is
 * pending, the indicator is hidden and EndCircleRotateEvent fires.
 */
using UnityEngine;
using System.Threading;
using System.Net.Sockets;
using System.Collections.Generic;
using DuckSimulate;

public class AsynServerUtil : IgnoreTimeScale
{
    /// <summary>
    /// Each action only moves forward, Start to Connecting to Finished, whether the worker thread
    /// or the timeout check finishes it.
    /// </summary>
    enum ActionState
    {
        Start,
        Connecting,
        Finished
    }

    /// <summary>
    /// Shared between the main thread and one pool thread; rs and state are only changed while
    /// holding a lock on the instance.
    /// </summary>
    class ActionData
    {
        public AsynServerUtil.ConnectingHandler HandleAction;
        public AsynServerUtil.FinishedCallback FinishAction;
        public ResponseState rs;
        public ActionState state;
        public float startTime;
    }
    private const float  CHECK_INTERVAL = 0.5f;
    private const float TIME_OUT_SECONDS = 10f;
    List<ActionData> list = new List<ActionData>();
    private float fTime;
    /// <summary>
    /// Filled lazily by Instanece from any scene object, or from a new GameObject built for it.
    /// </summary>
    private static AsynServerUtil instanece;
    public GameObject uiConnecting = null;
    public bool m_bdisplayCircle = true;
    private float fTimeDelta;
    private float lastCheckTime;
     public bool  m_bHidCircle =false;
    public delegate ResponseState ConnectingHandler();
    public delegate void FinishedCallback(ResponseState state);
    public event EndCircleRotate EndCircleRotateEvent; //旋转结束事件
    public bool m_bresponseTimeOut = false;//回包超时

    public delegate void EndCircleRotate();

    public static AsynServerUtil Instanece
    {
        get
        {
            if (instanece == null)
            {
                instanece = (AsynServerUtil)FindObjectOfType(typeof(AsynServerUtil));
                if (instanece == null)
                {
                    GameObject obj = new GameObject();
                    instanece = obj.AddComponent<AsynServerUtil>();
                    obj.name = "DuckClientServer_Singleton";
                }
            }
            return instanece;
        }
    }

    public bool GetResponseTimeOut
    {
        get 
        {
            return m_bresponseTimeOut; 
        }
    }

    void Awake()
    {   //防止场景切换导致clear 
        list.Clear();
        m_bdisplayCircle = true;
        m_bHidCircle = true;
        // Keeps the pending list and indicator alive across scene loads.
        DontDestroyOnLoad(gameObject);
        lastCheckTime = Time.time;
        fTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        fTimeDelta = UpdateRealTimeDelta();
        // A long frame advances fTime by at most 0.1, so the timeout counts frames rather than
        // wall time. With 0.3 s frames the 10-second limit takes 100 frames, about 30 real
        // seconds.
        fTimeDelta = fTimeDelta > 0.1f ? 0.1f : fTimeDelta;
        fTime += fTimeDelta;
        if (fTime - lastCheckTime < CHECK_INTERVAL)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            ActionData state = list[i];
            if (state.state == ActionState.Start)
            {
                if ( m_bdisplayCircle )
                {
                    NGUITools.SetActive(uiConnecting, true);
                }
                lock (state)
                {
                    // Marked Connecting before queuing, so the next pass neither starts the same
                    // action again nor misses its timeout.
                    state.state = ActionState.Connecting;
                    state.startTime = fTime;
                    ThreadPool.QueueUserWorkItem(new WaitCallback(ThreadProc), state);
                }
            }
            else if (state.state == ActionState.Connecting)
            {
                if (fTime - state.startTime > TIME_OUT_SECONDS)
                {
                    Debug.Log("TIMEOUT");
                    //连线超时
                    m_bresponseTimeOut = true;
                    lock (state)
                    {
                        // If the worker already stored a reply, the timeout leaves that reply and
                        // its Finished state untouched.
                        if (state.rs == null)
                        {
                            if (state.FinishAction != null)
                            {
                                // The 501 reply is only built when a callback exists to receive
                                // it; without one, rs stays null.
                                state.rs = new ResponseState() { ResponseCode = 501, Message = "Server回传逾时！" };
                            }
                            state.state = ActionState.Finished;
                        }
                    }
                }
            }
            if (state.state == ActionState.Finished)
            {
                // FinishAction is invoked here on the main thread, never on the worker thread.
                list.RemoveAt(i);
                if (state.FinishAction != null)
                {
                    state.FinishAction.Invoke(state.rs);
                }
            }
        }

        //没有等待回传的action
        if (list.Count == 0 && uiConnecting != null && uiConnecting.activeSelf)
        {

            TriggerMyEvent();
        }

    }
    public bool GetEventRigster()
    {
        // Reads the event into a local so the null test and the result use the same value.
        EndCircleRotate eventEndCircleRotateEvent = EndCircleRotateEvent;
        if (eventEndCircleRotateEvent != null)
        {
            return true;    
        }
        return false;
    }

    //触发旋转结束事件
    public void TriggerMyEvent() 
    {
        if ( m_bHidCircle )
        {
            NGUITools.SetActive(uiConnecting, false);
        }
        if (GetEventRigster())
        {
            EndCircleRotateEvent.Invoke();
        }
        // The timeout flag stays set until the indicator cycle ends, so callers can read it
        // through GetResponseTimeOut.
        m_bresponseTimeOut = false;//置回
    }
    
    public void AddAction(ConnectingHandler connectingHandler, FinishedCallback finishedCallback)
    {
        AddAction(new ActionData { HandleAction = connectingHandler, FinishAction = finishedCallback });
    }

    private void AddAction(ActionData state)
    {
        lock (state)
        {
            list.Add(state);
        }
    }

    void ThreadProc(System.Object stateInfo)
    {
        ActionData ActionData = (ActionData)stateInfo;
        // The handler runs outside the lock, so a slow server call never blocks the main thread's
        // lock on the same action.
        ResponseState rs = ActionData.HandleAction();
        lock (stateInfo)
        {
            // A reply that arrives after the timeout is dropped, so the 501 result is what the
            // callback gets.
            if (ActionData.state != ActionState.Finished)
            {
                ActionData.rs = rs;
                ActionData.state = ActionState.Finished;
            }
        }


    }

}
