/*
 * Animates a cooldown fill on a material. SetCD stores the total time, starting fill, direction
 * and callback, then restarts Run, which each frame steps the displayed fill toward a target fill
 * and writes it to the top renderer's "_Float" property. CDReduce, CDAdd and CloseRightNow only
 * change the target. Once the fill leaves the 0 to 1 range, Run marks the cooldown stopped and
 * passes the stored index to the callback.
 */
using UnityEngine;
using System.Collections;

public class CD : MonoBehaviour {
    //显示CD的贴图
    public MeshRenderer m_mrTexture;
    //自身贴图
    public MeshRenderer m_mrCache;

    //回调用
    private int m_nWhichOne;
    private bool m_bIsStop;
    private CDFinishCallBack m_callBack;

    //CD的填充速度
    private float m_fCDSpeed = 0.2f;

    //当前CD剩余时间
    private float m_fCurValue = 10;
    //当前CD设置总时间
    private float m_fTotalValue = 10;
    //填充比例(目标)
    private float m_fTargetPercent = 1;
    //实时的填充比例
    private float m_fCurPercent = 1;

    private bool m_bDown = true;

    public void SetCD(CDFinishCallBack callBack, int nWhichOne, float fTotalValue, 
        float fPercent = 1, bool bDown = false)
    {
        m_fCDSpeed = 0.2f;

        m_callBack = callBack;

        m_nWhichOne = nWhichOne;
        
        m_fTotalValue = fTotalValue;
        m_fCurValue = fTotalValue;
        m_fTargetPercent = fPercent;
        m_fCurPercent = fPercent;

        m_bDown = bDown;

        // Run is started by name, so stopping it by name keeps a repeated SetCD from running two
        // sweeps at once.
        StopCoroutine("Run");

        m_mrCache.material.SetFloat("_Float", m_fCurPercent);
        StartCoroutine("Run");

        m_bIsStop = false; 
    }

    public bool IsStop()
    {
        return m_bIsStop;
    }

    public void SetCDSpeed(float fSpeed)
    {
        m_fCDSpeed = fSpeed;
    }

    public void SetBottomTexture(Material matTexture)
    {
        m_mrTexture.material = matTexture;
    }

    public void SetTopTexture(Material matTexture)
    {
        m_mrCache.material = matTexture;
    }

    public void CDReduce(float fValue)
    {
        m_fCurValue = m_fTotalValue - fValue;
        // The target works out to fValue / total: with total 10, CDReduce(4) gives 0.4.
        m_fTargetPercent = 1 - m_fCurValue / m_fTotalValue;
    }

    public void CDAdd(float fValue)
    {
        m_fCurValue = fValue;
        // Here fValue counts remaining time: with total 10, CDAdd(4) gives a target of 1 - 0.4 =
        // 0.6.
        m_fTargetPercent = 1 - m_fCurValue / m_fTotalValue;
    }

    public void CloseRightNow()
    {
        // Puts the fill just inside the end it moves toward and the target on that end, so Run's
        // next step crosses the boundary and finishes.
        if (m_bDown)
        {
            m_fCurPercent = 0.999f;
            m_fTargetPercent = 1;
        }
        else
        {
            m_fCurPercent = 0.001f;
            m_fTargetPercent = 0;
        }
    }

	IEnumerator Run()
    {
        if (!m_bDown)
        {
            while (m_fCurPercent >= 0)
            {
                if (m_fCurPercent > m_fTargetPercent)
                {
                    m_fCurPercent -= Time.deltaTime * m_fCDSpeed;
                    m_mrCache.material.SetFloat("_Float", m_fCurPercent);
                }

                yield return null;
            }
        }
        else
        {
            while (m_fCurPercent <= 1)
            {
                if (m_fCurPercent < m_fTargetPercent)
                {
                    m_fCurPercent += Time.deltaTime * m_fCDSpeed;
                    m_mrCache.material.SetFloat("_Float", m_fCurPercent);
                }

                yield return null;
            }
        }

        m_bIsStop = true;
        if (m_callBack != null)
        {
            m_callBack.OnCDFinish(m_nWhichOne);
        }

    }
}
