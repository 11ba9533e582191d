/*
 * Turns its own object slowly about the local y axis every frame and destroys any object whose
 * collider enters its trigger.
 */
using UnityEngine;

public class DestroyPlayerBullet : MonoBehaviour
{

    private Transform m_traCache;
    private Vector3 m_v3EulerAngles = Vector3.zero;

    private void Start()
    {
        m_traCache = transform;
        m_v3EulerAngles = m_traCache.localEulerAngles;
    }

    private void OnTriggerEnter(Collider other)
    {
        Destroy(other.gameObject);
    }

    private void Update()
    {
        m_v3EulerAngles.y += 0.1f;
        m_traCache.localEulerAngles = m_v3EulerAngles;
    }
}
