using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the panels UIManage switches between: SelectUI calls UpdateUI when a panel opens and
/// ResetUI when it closes. Start points m_okbtn at ChangeUIInterfaceNext and m_backbtn at
/// ChangeUIInterfaceBack.
/// </summary>
public class UIBasic : MonoBehaviour
{
    public NguiButton m_okbtn;
    public NguiButton m_backbtn;

    protected virtual void Start()
    {
        InitNguiBtn(m_okbtn, "ChangeUIInterfaceNext");
        InitNguiBtn(m_backbtn, "ChangeUIInterfaceBack");
    }

    /// <summary>
    /// Fills the panel as it opens; subclasses add their own refresh.
    /// </summary>
    public virtual void UpdateUI()
    {
    }

    /// <summary>
    /// Clears the panel as it closes; subclasses add their own cleanup.
    /// </summary>
    public virtual void ResetUI()
    {
    }

    /// <summary>
    /// The OK button's step; each panel decides where it leads.
    /// </summary>
    protected virtual void ChangeUIInterfaceNext()
    {
    }

    /// <summary>
    /// Goes back to the panel that was open before this one.
    /// </summary>
    protected virtual void ChangeUIInterfaceBack()
    {
        if (UIManage.m_UIManageInstance.lastState != ViewState.Null)
        {
            UIManage.m_UIManageInstance.SelectUI(UIManage.m_UIManageInstance.lastState);
        }
    }

    /// <summary>
    /// Drops what the panel was waiting for; panels with pending input override it.
    /// </summary>
    protected virtual void CancleEvent()
    {
    }

    /// <summary>
    /// Points the button at this panel's method by name; a null button is skipped, and any old
    /// callback and parameter are cleared.
    /// </summary>
    protected void InitNguiBtn(NguiButton btn, string methodName)
    {
        if (btn != null)
        {
            btn.m_objTarget = gameObject;
            btn.m_strOnClick = methodName;
            btn.gameObject.SetActive(true);
            btn.m_Callback = null;
            btn.m_Param = 0;
        }
    }

    protected void InitLable(UILabel label, string text)
    {
        if (label != null)
        {
            label.text = text;
        }
    }

    /// <summary>
    /// Shows obj (and its parent) with the bounce animation; btn and nextBtn take no clicks while
    /// it plays.
    /// </summary>
    protected void PlayOpenBounceAni(Animation ani, GameObject obj, NguiButton btn = null, NguiButton nextBtn = null)
    {
        MainManage.GetServerData().OpenBounce(ani, obj, btn, nextBtn);
    }

    /// <summary>
    /// Plays the bounce animation closed, then hides obj and its parent.
    /// </summary>
    protected void PlayCloseBounceAni(Animation ani, GameObject obj, NguiButton btn = null, NguiButton nextBtn = null)
    {
        MainManage.GetServerData().CloseBounce(ani, obj, btn, nextBtn);
    }

    /// <summary>
    /// Opens the animation's object with the bounce and calls back once it has finished.
    /// </summary>
    protected void Open(Animation ani, Action callback)
    {
        PlayOpenBounceAni(ani, ani.gameObject);
        WaitForAnimation(ani, callback);
    }

    /// <summary>
    /// Closes the animation's object with the bounce and calls back once it is hidden.
    /// </summary>
    protected void Close(Animation ani, Action callback)
    {
        PlayCloseBounceAni(ani, ani.gameObject);
        WaitForAnimation(ani, callback);
    }

    // The wait runs on the bounce owner, which stays active while this panel may be hidden.
    private void WaitForAnimation(Animation ani, Action callback)
    {
        MainManage.GetServerData().StartCoroutine(AnimationFinished(ani, callback));
    }

    private IEnumerator AnimationFinished(Animation ani, Action callback)
    {
        while (ani != null && ani.isPlaying)
        {
            yield return null;
        }
        // One more frame, so the bounce owner has shown or hidden the object first.
        yield return null;
        if (callback != null)
        {
            callback();
        }
    }

    protected void StartWaitForCall(float seconds, Action callback)
    {
        StartCoroutine(WaitForCall(seconds, callback));
    }

    private IEnumerator WaitForCall(float seconds, Action callback)
    {
        yield return new WaitForSeconds(seconds);
        if (callback != null)
        {
            callback();
        }
    }
}
