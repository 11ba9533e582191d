/*
 * Scrolls a label that is taller than its view by drag, and keeps a drag panel within the same
 * range. Start records the label and panel start positions and the panel's clip y, and fixes
 * m_nPalneHight at a third of the label's scaled height. GetCanMoveDis returns the scaled height
 * minus that, and caches it in m_fCanMoveMaxDis, which IESliderMove reads. OnDragSlider takes a
 * begin position and, on a later call, an end position, then moves the label by four times their
 * vertical difference. The move is clamped between the start position and m_fCanMoveMaxDis above
 * it. Update pulls the panel back within the range every frame.
 */
using UnityEngine;
using System.Collections;

public class TextSliderDrag : MonoBehaviour
{
    public UILabel m_labSliderText;
    Vector2 m_v2TouchPosBegin = Vector2.zero;
    Vector2 m_v2TouchPosEnd = Vector2.zero;
    Vector3 m_v3LabInitPos = Vector3.zero;
    int m_nPalneHight;
    float m_fCanMoveMaxDis;
    public UIPanel m_dragPanel;
    Vector3 m_v3PanelBeginPos = Vector3.zero;
    float m_fPanelClipY;
    void Start()
    {
        m_v3LabInitPos = m_labSliderText.transform.localPosition;
        m_v3PanelBeginPos = m_dragPanel.transform.localPosition;
        m_fPanelClipY = m_dragPanel.clipRange.y;
        // Example: a scaled label height of 300 gives m_nPalneHight 100, so GetCanMoveDis is 200.
        m_nPalneHight = (int)(m_labSliderText.relativeSize.y * m_labSliderText.transform.localScale.y / 3);
    }
    void Update()
    {
        // If the panel drifts more than the range above its start, it is snapped to start plus
        // range, and its clip centre moves the opposite way by the same amount. The next branch
        // mirrors this for downward drift.
        if (m_dragPanel.transform.localPosition.y - m_v3PanelBeginPos.y > GetCanMoveDis())
        {
            m_dragPanel.transform.localPosition = new Vector3(m_v3PanelBeginPos.x, m_v3PanelBeginPos.y + GetCanMoveDis(), m_v3PanelBeginPos.z);
            m_dragPanel.clipRange = new Vector4(m_dragPanel.clipRange.x, m_fPanelClipY - GetCanMoveDis(), m_dragPanel.clipRange.z, m_dragPanel.clipRange.w);
        }
        else if (m_v3PanelBeginPos.y - m_dragPanel.transform.localPosition.y > GetCanMoveDis())
        {
            m_dragPanel.transform.localPosition = new Vector3(m_v3PanelBeginPos.x, m_v3PanelBeginPos.y - GetCanMoveDis(), m_v3PanelBeginPos.z);
            m_dragPanel.clipRange = new Vector4(m_dragPanel.clipRange.x, m_fPanelClipY + GetCanMoveDis(), m_dragPanel.clipRange.z, m_dragPanel.clipRange.w);
        }
    }

    float GetCanMoveDis()
    {
        // Recomputed from the label's current size on every call, which also refreshes the cached
        // field IESliderMove clamps against.
        m_fCanMoveMaxDis = m_labSliderText.relativeSize.y * m_labSliderText.transform.localScale.y - m_nPalneHight;
        return m_fCanMoveMaxDis;
    }

    void OnDragSlider()
    {
        // A label no taller than m_nPalneHight has nothing to scroll.
        if (GetCanMoveDis() <= 0)
        {
            return;
        }
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (Input.touchCount > 0)
            {
                // Vector2.zero marks an unset position. On touch devices the end is taken at the
                // Ended phase, so the begin and end are usually recorded in separate calls.
                if (m_v2TouchPosBegin != Vector2.zero && m_v2TouchPosEnd == Vector2.zero)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Ended)
                    {
                        // On touch devices the touch position is stored.
                        m_v2TouchPosEnd = Input.GetTouch(0).position;
                    }
                }
                if (m_v2TouchPosBegin == Vector2.zero)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        m_v2TouchPosBegin = Input.GetTouch(0).position;
                    }
                }
            }
        }
        else
        {
            // The end check runs before the begin is set, so one mouse call never records both.
            // The first call stores the begin, the next stores the end.
            if (m_v2TouchPosBegin != Vector2.zero && m_v2TouchPosEnd == Vector2.zero)
            {
                m_v2TouchPosEnd = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            }
            if (m_v2TouchPosBegin == Vector2.zero)
            {
                m_v2TouchPosBegin = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            }
        }

        if (m_v2TouchPosBegin != Vector2.zero && m_v2TouchPosEnd != Vector2.zero)
        {
            // Example: a drag 30 pixels upward moves the label by 120 units.
            SliderMove((m_v2TouchPosEnd.y - m_v2TouchPosBegin.y) * 4);
        }
    }

    void SliderMove(float distance)
    {
        StartCoroutine(IESliderMove(distance));
    }
    IEnumerator IESliderMove(float distance)
    {
        float duration = 0.2f;
        Vector3 v3CurrentPos = m_labSliderText.transform.localPosition;
        if (distance > 0)
        {
            // Example: with a range of 200 and the label 150 above its start, a distance of 120
            // would reach 270, so the label tweens to exactly start plus 200.
            if (v3CurrentPos.y - m_v3LabInitPos.y + distance <= m_fCanMoveMaxDis)
            {
                TweenPosition.Begin(m_labSliderText.gameObject, duration, new Vector3(v3CurrentPos.x, v3CurrentPos.y + distance, v3CurrentPos.z));
            }
            else
            {
                TweenPosition.Begin(m_labSliderText.gameObject, duration, new Vector3(m_v3LabInitPos.x, m_v3LabInitPos.y + m_fCanMoveMaxDis, m_v3LabInitPos.z));
            }
        }
        else
        {
            // Downward moves never go below the label's initial position.
            if (v3CurrentPos.y - m_v3LabInitPos.y + distance >= 0)
            {
                TweenPosition.Begin(m_labSliderText.gameObject, duration, new Vector3(v3CurrentPos.x, v3CurrentPos.y + distance, v3CurrentPos.z));
            }
            else
            {
                TweenPosition.Begin(m_labSliderText.gameObject, duration, m_v3LabInitPos);
            }
        }
        // The positions are cleared right away, so the next drag starts fresh. The wait only
        // delays the end of this coroutine.
        m_v2TouchPosBegin = Vector2.zero;
        m_v2TouchPosEnd = Vector2.zero;
        yield return new WaitForSeconds(duration);
    }
}
