/*
 * Wraps four recycle pools, one per UI prefab, all created in Awake and each passed this object's
 * transform on Get. NumDequeue places each object at a world position with a local scale.
 * InitializeNums prewarms three of the pools before play, and callers return objects through the
 * matching Enqueue method.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 数字与CD显示的对象池：技能CD、道具CD、双倍数字、炸弹倒数
/// </summary>
public class NumDisplayManage : MonoBehaviour
{
	public CD m_preCD;							// 技能能量条的预设
	public CD m_preItemCD;						// 道具CD的预设
	public DoubleNum m_preDoubleNum;			// 双倍数字的预设
	public UILabel m_preNum3D;					// 3D数字的预设

	private Transform m_traCache;
	private GameObjectRecyclePool m_poolCD;
	private GameObjectRecyclePool m_poolItemCD;
	private GameObjectRecyclePool m_poolDoubleNum;
	private GameObjectRecyclePool m_poolNum3D;

	void Awake()
	{
		m_traCache = transform;
		// Every prefab field must be assigned before Awake, since each pool is built from its
		// gameObject.
		m_poolCD = new GameObjectRecyclePool(m_preCD.gameObject);
		m_poolItemCD = new GameObjectRecyclePool(m_preItemCD.gameObject);
		m_poolDoubleNum = new GameObjectRecyclePool(m_preDoubleNum.gameObject);
		m_poolNum3D = new GameObjectRecyclePool(m_preNum3D.gameObject);
	}

	/// <summary>
	/// Fills the number pools before play, one pool per frame.
	/// </summary>
	public IEnumerator InitializeNums()
	{
		yield return StartCoroutine(InitializeNum(m_poolDoubleNum, GameDefine.InitializeObjNum));
		// Integer division applies here: with an InitializeObjNum of 50, this prewarms 50 double
		// numbers, 10 3D numbers and 25 item CDs. The skill CD pool is not prewarmed.
		yield return StartCoroutine(InitializeNum(m_poolNum3D, GameDefine.InitializeObjNum / 5));
		yield return StartCoroutine(InitializeNum(m_poolItemCD, GameDefine.InitializeObjNum / 2));
	}

	IEnumerator InitializeNum(GameObjectRecyclePool pool, int nCount)
	{
		// All objects are taken before any is recycled, so the pool ends up holding nCount
		// separate instances.
		GameObject[] objNums = new GameObject[nCount];
		for (int i = 0; i < nCount; i++)
		{
			objNums[i] = pool.Get(m_traCache);
		}
		for (int i = 0; i < nCount; i++)
		{
			pool.Recycle(objNums[i]);
		}
		yield return null;
	}

	// 取出后放到世界坐标 position，缩放为 size
	GameObject NumDequeue(GameObjectRecyclePool pool, Vector3 position, Vector3 size)
	{
		GameObject objNum = pool.Get(m_traCache);
		Transform traNum = objNum.transform;
		traNum.position = position;
		// size sets localScale, so the final scale is relative to the parent's transform.
		traNum.localScale = size;
		return objNum;
	}

	public GameObject CDDequeue(Vector3 position, Vector3 size)
	{
		return NumDequeue(m_poolCD, position, size);
	}

	public GameObject ItemCDDequeue(Vector3 position, Vector3 size)
	{
		return NumDequeue(m_poolItemCD, position, size);
	}

	public void ItemCDEnqueue(GameObject objItemCD)
	{
		m_poolItemCD.Recycle(objItemCD);
	}

	// 显示一个双倍数字，它淡出后自己回收
	public GameObject DoubleNumDenqueue(Vector3 position, Vector3 size)
	{
		GameObject objNum = NumDequeue(m_poolDoubleNum, position, size);
		// Init runs after the position and scale are set.
		objNum.GetComponent<DoubleNum>().Init();
		return objNum;
	}

	public void DoubleNumEnqueue(GameObject objNum)
	{
		m_poolDoubleNum.Recycle(objNum);
	}

	public GameObject Num3DDequeue(Vector3 position, Vector3 size)
	{
		return NumDequeue(m_poolNum3D, position, size);
	}

	public void Num3DEnqueue(GameObject objNum)
	{
		m_poolNum3D.Recycle(objNum);
	}
}
