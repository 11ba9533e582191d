/*
 * Sways a tornado left and right while its parent rises, then ends the skill. Start sets two
 * iTween moves going. One is a one-second side-to-side chain whose completion callbacks, MoveLeft
 * and MoveRight, hand off to each other; the other is a four-second rise whose completion calls
 * DestroySkill. m_v3Tornado carries the sway target between callbacks.
 */
using UnityEngine;
using System.Collections;

public class TornadoSkillAI : BaseSkill
{
    public Transform m_traTornado;
    public GameObject m_objTornadoParent;
    private GameObject m_objCache;

    private Vector3 m_v3Tornado = Vector3.zero;
    private Vector3 m_v3Parent = Vector3.zero;

    void Start()
    {
        m_objCache = gameObject;
        RandomMove();

        StartCoroutine(TornadoRotate());
    }
    private void RandomMove()
    {
        m_v3Tornado = m_traTornado.localPosition;
        int nIndex = Random.Range(0, 2);
        // The first step is 20 units to a random side, and each later step is 40, so from a local
        // x of 0 the tornado swings to -20, +20, -20 and so on.
        m_v3Tornado.x = nIndex == 0 ? m_v3Tornado.x - 20 : m_v3Tornado.x + 20;
        string method = nIndex == 0 ? "MoveRight" : "MoveLeft";
        // oncompletetarget makes the callback reach this component rather than the tornado object
        // being tweened.
        iTween.MoveTo(m_traTornado.gameObject, iTween.Hash("position", m_v3Tornado, "time", 1, "islocal", true,
                                                           "easetype", iTween.EaseType.easeInOutSine, "oncomplete", method,
                                                           "oncompletetarget", m_objCache));

        m_v3Parent = m_objTornadoParent.transform.position;
        // The parent rises 20 units in 4 seconds at constant speed, which sets the skill's
        // lifetime.
        m_v3Parent.y += 20;
        iTween.MoveTo(m_objTornadoParent, iTween.Hash("position", m_v3Parent, "time", 4, "easetype", iTween.EaseType.linear,
                                                        "oncomplete", "DestroySkill", "oncompletetarget", m_objCache));
        m_am.PlayCharacterSkillSound(m_nSkillID - 1);
    }
    private IEnumerator TornadoRotate()
    {
        while (true)
        {
            // Turns at 500 degrees per second about y until the object is destroyed.
            m_traTornado.Rotate(Vector3.up * Time.deltaTime * 500);
            yield return null;
        }
    }
    private void MoveLeft()
    {
        m_v3Tornado.x -= 40;
        iTween.MoveTo(m_traTornado.gameObject, iTween.Hash("position", m_v3Tornado, "time", 1, "islocal", true,
                                                            "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "MoveRight",
                                                            "oncompletetarget", m_objCache));
    }
    private void MoveRight()
    {
        m_v3Tornado.x += 40;
        iTween.MoveTo(m_traTornado.gameObject, iTween.Hash("position", m_v3Tornado, "time", 1, "islocal", true,
                                                           "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "MoveLeft",
                                                           "oncompletetarget", m_objCache));
    }
    private void DestroySkill()
    {
        SkillEnd();
        Destroy(m_objCache);
    }
}
