/*
 * Keeps weights and data in two parallel lists plus their sum. A draw takes an integer below the
 * sum and walks the weights, subtracting each one in turn.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 概率工具：按权重抽出一个数据；权重不大于 0 的数据不会被抽中
/// </summary>
public class ProbabilityUtil
{
	private List<int> m_listPercents = new List<int>();
	private List<object> m_listDatas = new List<object>();
	private int m_nTotal = 0;

	public void AddDataPercent(int nPercent, object data)
	{
		if (nPercent <= 0)
		{
			return;
		}
		m_listPercents.Add(nPercent);
		m_listDatas.Add(data);
		m_nTotal += nPercent;
	}

	// 没有可抽的数据
	public bool IsNull()
	{
		return m_nTotal <= 0;
	}

	// 空的时候返回 default(T)
	public T GetRandomData<T>()
	{
		// The int Range excludes its top, so weights 3 and 1 give the first entry for 0 to 2 and
		// the second for 3.
		int nRandom = Random.Range(0, m_nTotal);
		for (int i = 0; i < m_listPercents.Count; i++)
		{
			if (nRandom < m_listPercents[i])
			{
				return (T)m_listDatas[i];
			}
			nRandom -= m_listPercents[i];
		}
		return default(T);
	}
}
