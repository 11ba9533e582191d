/*
 * Controls the event timer shown on the main UI. The root object is hidden in Start and shown by
 * Initliaze. Reset hides it again 2.5 s after a game ends, through a generic delayed-action
 * coroutine. OutInitializeEventTime formats a time in seconds as minutes and seconds for the
 * label.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// 玩法的数据信息
/// </summary>
public class UIEventManage : MonoBehaviour 
{
    #region 变量

    /// <summary>
    /// Half-period of the label blink in IEAcitiveAndHideEvent, giving one on-off cycle per second.
    /// </summary>
    private const float ACTIVE_EVENT_LABLE_DELAY = 0.5f;            // 闪烁时间间隔

	public GameObject mObjCache;
    public UILabel mLabEvnetTime;
    private float mLastActiveTime;
    #endregion

    #region MonoBehavior

    private void Start()
    {
        HideEventUI();
    }
    #endregion

    #region 公共方法

    /// <summary>
    /// 初始化mainUI界面上event信息
    /// </summary>
    public void Initliaze()
    {
        ActiveEventUI();
    }

    //游戏正常结束后复原
    public void Reset()
    {
        // The hide is deferred 2.5 s. The coroutine runs on this component, so the component must
        // stay active until then.
        StartCoroutine(IEWaitToDo(2.5f,()=>{
            HideEventUI();
        }));
        
    }
    #endregion

    #region MonoBehavior

    private void Update()
    {
    }

    #endregion

    #region 公共方法

    /// <summary>
    /// 获取到活动界面上的时间，更新event时间显示
    /// </summary>
    public void OutInitializeEventTime(float time)
    {
        // Truncates toward zero. For 125.7 s, the minutes are 2 and the seconds are int(125.7 -
        // 120) = 5, so the label shows "02:05".
        int floorMiute = (int)(time / 60);
        int seond = (int)(time - floorMiute * 60);

        string strMiute = string.Empty;
        string strSecond = string.Empty;
        // Only values below 10 get a leading zero. 6000 s therefore shows as "100:00", with three
        // minute digits.
        if (floorMiute < 10)
        {
            strMiute = "0" + floorMiute.ToString();
        }
        else
        {
            strMiute = floorMiute.ToString();
        }

        if (seond < 10)
        {
            strSecond = "0" + seond.ToString();
        }
        else
        {
            strSecond = seond.ToString();
        }

        string text = strMiute + ":" + strSecond;
        mLabEvnetTime.text = text;
    }
    #endregion

    #region 私有方法

    private void HideEventUI()
    {
        NGUITools.SetActive(mObjCache, false);
    }

    private void ActiveEventUI()
    {
        NGUITools.SetActive(mObjCache, true);
    }
    #endregion

    #region enumerator

    IEnumerator IEAcitiveAndHideEvent()
    {
        // The blink continues only while the root object is active. It stops at the next check
        // after the root is hidden.
        while (mObjCache.activeSelf)
        {
            yield return new WaitForSeconds(ACTIVE_EVENT_LABLE_DELAY);
            mLabEvnetTime.gameObject.SetActive(true);
            yield return new WaitForSeconds(ACTIVE_EVENT_LABLE_DELAY);
            mLabEvnetTime.gameObject.SetActive(false);
        }
    }

    IEnumerator IEWaitToDo(float time, Action toDo)
    {
        yield return new WaitForSeconds(time);

        // A null action just ends the wait without doing anything.
        if (toDo != null)
        {
            toDo();
        }
    }
    #endregion
}
