/*
 * Shows a prompt box with text and button layouts. Each OpenPropBounce overload sets the text
 * through SetLabText, which redraws the label. It then chooses a layout: a single OK button via
 * ResetBtn, or a pair of confirm and cancel buttons via ChangeBtn that call a named method on a
 * target object or carry callbacks with an int parameter. After that it plays the open animation.
 * Buttons find their handlers by method-name strings, so renaming a handler breaks its button.
 */
using UnityEngine;

public class UIPromptBounced : UIBasic
{
    public Animation m_anipromptBounce;
    private string m_strtext;//要显示的内容

    /// <summary>
    /// 根据GameData数据库读取的内容
    /// </summary>
    public LanguageData m_landatainstance = new LanguageData();
    /// <summary>
    /// 另外触发的按钮
    /// </summary>
    public NguiButton m_btnotheruse;

    /// <summary>
    /// 另外触发的按钮反方法名
    /// </summary>
    public NguiButton m_btnotheruseopposite;

    /// <summary>
    /// 提示框
    /// </summary>
    public UILabel m_labtext;

    /// <summary>
    /// 设置文本内容
    /// </summary>
    private string SetLabText
    {
        set
        {
            // A null value keeps the previous text and only logs, but the label is still redrawn.
            if (value != null)
            {
                m_strtext = value;
            }
            else
            {
                Debug.Log("显示的内容是空的!");
            }
            UpdateUI();
        }
    }

    /// <summary>
    /// Overridden with no body and no base call, so buttons are wired on each open by ResetBtn or
    /// ChangeBtn instead.
    /// </summary>
    protected override void Start()
    {
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        
        InitLable(m_labtext, m_strtext);
    }

    /// <summary>
    /// 打开测试框 使用常量
    /// </summary>
    /// <param name="textIndex">提示内容数组的下标</param>
    /// <param name="type"></param>
    public void OpenPropBounce(int textIndex, int type = 0)
    {
        // Looks up the text by index in the language data and then uses the string overload.
        OpenPropBounce(m_landatainstance.GetCurTextData(textIndex), type);
    }

    public void OpenPropBounce(string text, int type = 0)
    {
        SetLabText = text;
        // Type 0 makes OK close the box. Any other type routes OK to ServerForceQuit, which also
        // just closes it.
        if (type == 0)
        {
            ResetBtn("ClosePropBounce");
        }
        else
        {
            ResetBtn("ServerForceQuit");
        }

        PlayOpenBounceAni(m_anipromptBounce, m_anipromptBounce.gameObject, m_backbtn, m_okbtn);
    }

    public void OpenPropBounce(int textindex, string methodName, GameObject obj)
    {
        SetLabText = m_landatainstance.GetCurTextData(textindex);
        ChangeBtn(methodName, obj);
        PlayOpenBounceAni(m_anipromptBounce, m_anipromptBounce.gameObject, m_backbtn, m_okbtn);
    }

    public void OpenPropBounce(string text, string methodName, GameObject obj)
    {
        SetLabText = text;
        ChangeBtn(methodName, obj);
        PlayOpenBounceAni(m_anipromptBounce, m_anipromptBounce.gameObject, m_backbtn, m_okbtn);
    }

    public void OpenPropBounce(string text, System.Action<int> callbackOK, System.Action<int> callbackCancel, int param)
    {
        SetLabText = text;
        // The target is null and the method name is empty, so the confirm button acts only through
        // callbackOK.
        ChangeBtn(string.Empty, null, callbackOK, callbackCancel, param);
        PlayOpenBounceAni(m_anipromptBounce, m_anipromptBounce.gameObject, m_backbtn, m_okbtn);
    }

    /// <summary>
    /// 关闭提示框
    /// </summary>
    public void ClosePropBounce()
    {
        PlayCloseBounceAni(m_anipromptBounce, m_anipromptBounce.gameObject, m_okbtn, m_backbtn);
    }

    private void ServerForceQuit()
    {
        // Called only through the method name that ResetBtn assigns to the OK button.
        ClosePropBounce();//强制性的关闭弹出框
    }

    private void EnterLoginUI()
    {
        // In level 0 it switches straight to the login view. Otherwise it reloads level 0 and sets
        // the force-quit flag on the server data.
        if (MainManage.g_nCurUnityLevel == 0)
        {
            UIManage.m_UIManageInstance.SelectUI(ViewState.UIUserLogin, false);
        }
        else
        {
            Application.LoadLevel(0);
            MainManage.GetServerData().m_bForceQuit = true;
        }
    }

    public void ChangeBtn(string methodName, GameObject obj)
    {
        // The OK button is hidden, and the confirm and cancel pair replaces it.
        m_okbtn.gameObject.SetActive(false);
        m_btnotheruse.m_objTarget = obj;
        m_btnotheruse.m_strOnClick = methodName;
        m_btnotheruse.gameObject.SetActive(true);
        // The cancel button always closes the box, whatever target the confirm button has.
        InitNguiBtn(m_btnotheruseopposite, "ClosePropBounce");
    }

    public void ChangeBtn(string methodName, GameObject obj, System.Action<int> callbackOK, System.Action<int> callbackCancel, int param)
    {
        m_okbtn.gameObject.SetActive(false);
        m_btnotheruse.m_objTarget = obj;
        m_btnotheruse.m_strOnClick = methodName;
        m_btnotheruse.gameObject.SetActive(true);
        // Both buttons receive the same param, so the caller can tell which prompt answered.
        m_btnotheruse.m_Callback = callbackOK;
        m_btnotheruse.m_Param = param;

        InitNguiBtn(m_btnotheruseopposite, "ClosePropBounce");
        m_btnotheruseopposite.m_Callback = callbackCancel;
        m_btnotheruseopposite.m_Param = param;
    }

    public void ResetBtn(string methodName)
    {
        InitNguiBtn(m_okbtn, methodName);
        // Hides the confirm and cancel pair that ChangeBtn may have shown, so only OK remains.
        m_btnotheruseopposite.gameObject.SetActive(false);
        m_btnotheruse.gameObject.SetActive(false);
    }
}
