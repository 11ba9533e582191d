/*
 * Plays a short floating-number effect. Awake caches the sprite's starting colour, and Init
 * restores it and starts Effect. After half a second, Effect drifts the object right and fades it,
 * both at one unit per second, then hands the object back to the number display manager's pool.
 */
using UnityEngine;
using System.Collections;

public class DoubleNum : MonoBehaviour {

    private Transform m_traCache;
    private GameObject m_objCache;

    public UISprite m_spriteNum;
    Color m_colorCache = Color.yellow;
	private NumDisplayManage m_ndm;
    private void Awake()
    {
        m_colorCache = m_spriteNum.color;

        m_traCache = transform;
        m_objCache = gameObject;

        m_ndm = MainManage.GetNumDisplayManage();
    }

    public void Init()
    {
        m_spriteNum.color = m_colorCache;
        StartCoroutine(Effect());
    }

    IEnumerator Effect()
    {
        yield return new WaitForSeconds(0.5f);

        Vector3 pos = m_traCache.position;

        Color color = m_spriteNum.color;

        while (color.a > 0)
        {
            pos.x += Time.deltaTime;
            color.a -= Time.deltaTime;
            m_spriteNum.color = color;
            m_traCache.position = pos;
            yield return null;
        }

        Recover();
    }

    void Recover()
    {
        m_ndm.DoubleNumEnqueue(m_objCache);
    }
}
