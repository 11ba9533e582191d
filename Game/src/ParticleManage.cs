/*
 * Pools fusion particles: Awake builds one recycle pool from the prefab. Dequeue takes an object
 * from it, passing this transform to Get, then places and scales it. Enqueue hands the object back
 * to the same pool.
 */
using UnityEngine;

/// <summary>
/// 粒子对象池（合体粒子）
/// </summary>
public class ParticleManage : MonoBehaviour
{
	public GameObject m_preFusionParticle;				// 合体粒子的预设

	private Transform m_traCache;
	private GameObjectRecyclePool m_poolFusionParticle;

	void Awake()
	{
		m_traCache = transform;
		// Calling dequeue or enqueue before Awake runs hits a null pool.
		m_poolFusionParticle = new GameObjectRecyclePool(m_preFusionParticle);
	}

	public GameObject FusionParticleDequeue(Vector3 position, Vector3 size)
	{
		GameObject objParticle = m_poolFusionParticle.Get(m_traCache);
		objParticle.transform.position = position;
		objParticle.transform.localScale = size;
		return objParticle;
	}

	public void FusionParticleEnqueue(GameObject objParticle)
	{
		m_poolFusionParticle.Recycle(objParticle);
	}
}
