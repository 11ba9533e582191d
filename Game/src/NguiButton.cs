using System;
using UnityEngine;

/// <summary>
/// A click (the OnClick message) calls m_strOnClick on m_objTarget, with m_strMessage as its
/// argument when one is set, and then m_Callback with m_Param. A drag calls m_strOnDrag likewise.
/// </summary>
public class NguiButton : MonoBehaviour
{
    public GameObject m_objTarget;
    public string m_strOnClick;
    public string m_strOnDrag;
    public string m_strMessage;
    public int m_Param;
    public Action<int> m_Callback;

    void OnClick()
    {
        Send(m_strOnClick);
        if (m_Callback != null)
        {
            m_Callback(m_Param);
        }
    }

    void OnDrag(Vector2 delta)
    {
        Send(m_strOnDrag);
    }

    private void Send(string methodName)
    {
        if (m_objTarget == null || string.IsNullOrEmpty(methodName))
        {
            return;
        }
        if (string.IsNullOrEmpty(m_strMessage))
        {
            m_objTarget.SendMessage(methodName);
        }
        else
        {
            m_objTarget.SendMessage(methodName, m_strMessage);
        }
    }
}
