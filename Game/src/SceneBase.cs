using UnityEngine;
using System.Collections;

/// <summary>
/// 场景根物件：滚动背景，并把金币池从上往下移过屏幕
/// </summary>
public class SceneBase : MonoBehaviour
{
	public MeshRenderer m_mrBackground;			// 滚动的背景
	public float m_fRunSpeed = 0.1f;			// 背景每秒滚动的贴图比例
	public float m_fCoinPoolSpeed = 5f;			// 金币池每秒下移的距离

	private bool m_bRun = false;
	private Vector2 m_v2Offset = Vector2.zero;

	void Update()
	{
		if (m_bRun)
		{
			m_v2Offset.y += Time.deltaTime * m_fRunSpeed;
			m_mrBackground.material.SetTextureOffset("_MainTex", m_v2Offset);
		}
	}

	public void SceneRun()
	{
		m_bRun = true;
	}

	public void StopRun()
	{
		m_bRun = false;
	}

	// 过关金币池：走完后进入下一关
	public void CoinPool(Transform traCoinPool, int nLength)
	{
		StartCoroutine(MoveCoinPool(traCoinPool, nLength, true));
	}

	// 幸运金币池：走完后回到原场景继续出怪
	public void LuckyCoinPool(Transform traCoinPool, int nLength)
	{
		StartCoroutine(MoveCoinPool(traCoinPool, nLength, false));
	}

	/// <summary>
	/// The pool moves down nLength units; coins that leave the bottom border go back to their own
	/// pool, and the pool object is reset for the next use.
	/// </summary>
	IEnumerator MoveCoinPool(Transform traCoinPool, int nLength, bool bNextLevel)
	{
		Vector3 v3Start = traCoinPool.localPosition;
		traCoinPool.gameObject.SetActive(true);
		traCoinPool.GetComponent<CoinPoolInitialize>().StartInitialize();
		float fMoved = 0f;
		while (fMoved < nLength)
		{
			float fStep = Time.deltaTime * m_fCoinPoolSpeed;
			fMoved += fStep;
			traCoinPool.Translate(Vector3.down * fStep, Space.World);
			yield return null;
		}
		traCoinPool.gameObject.SetActive(false);
		traCoinPool.localPosition = v3Start;

		SceneManage sm = MainManage.GetGamePlayUI().m_sm;
		if (bNextLevel)
		{
			sm.CoinPoolEnd();
		}
		else
		{
			MainManage.GetGetdrop().FastWithoutTimeEnd();
			sm.EventEnd(0f);
		}
	}
}
