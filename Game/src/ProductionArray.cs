/*
 * Reads the level's monster-spawn XML into entries sorted by time, and for endless levels shuffles
 * which entry comes at each time. Each GetProductionData call rebuilds the list from
 * m_strProduction. GetRandomProductionData calls it first when the list is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// 一关的出怪表，以 XML 写在预设上，例如
/// &lt;Production&gt;&lt;Monster Time="1.5" HeadType="3" LittleType="0" StartPoint="2" EndPoint="27" MoveSpeed="0.6"/&gt;&lt;/Production&gt;.
/// Time, HeadType and LittleType fill the entry; every other attribute goes into its data table
/// (the keys the monster AIs read), StartPoint also into m_nStartPoint.
/// </summary>
public class ProductionArray : MonoBehaviour
{
	public string m_strProduction = string.Empty;					// 出怪表 XML
	public List<ProductionMonsterData> m_listProductionDatas = new List<ProductionMonsterData>();

	// 数据里以小数读出的键，其余键都是整数
	private static readonly string[] FLOAT_KEYS = { "MoveSpeed", "BulletSpeed", "ActionCD", "AttackCD", "DelayTime", "Duration", "StopFireTime" };

	// 读出出怪表，按出现时间排好
	public void GetProductionData()
	{
		m_listProductionDatas.Clear();
		if (string.IsNullOrEmpty(m_strProduction))
		{
			return;
		}
		XmlDocument doc = new XmlDocument();
		// Malformed XML throws here and leaves the list empty, since it was cleared first.
		doc.LoadXml(m_strProduction);
		foreach (XmlNode node in doc.DocumentElement.ChildNodes)
		{
			if (node.NodeType != XmlNodeType.Element)
			{
				continue;
			}
			ProductionMonsterData data = new ProductionMonsterData();
			foreach (XmlAttribute attr in node.Attributes)
			{
				switch (attr.Name)
				{
				case "Time":
					data.m_fProductionTime = float.Parse(attr.Value);
					break;
				case "HeadType":
					data.m_nHeadType = int.Parse(attr.Value);
					break;
				case "LittleType":
					data.m_nLittleType = int.Parse(attr.Value);
					break;
				default:
					if (System.Array.IndexOf(FLOAT_KEYS, attr.Name) >= 0)
					{
						data.m_hashData[attr.Name] = float.Parse(attr.Value);
					}
					else
					{
						data.m_hashData[attr.Name] = int.Parse(attr.Value);
					}
					break;
				}
			}
			// A missing StartPoint gives 0. The int cast holds because StartPoint is not in
			// FLOAT_KEYS.
			data.m_nStartPoint = data.m_hashData.Contains("StartPoint") ? (int)data.m_hashData["StartPoint"] : 0;
			// 按时间插入；同一时间的怪保持表里的顺序
			int nIndex = m_listProductionDatas.FindLastIndex(d => d.m_fProductionTime <= data.m_fProductionTime) + 1;
			m_listProductionDatas.Insert(nIndex, data);
		}
	}

	/// <summary>
	/// 无限关：时间表不变，打乱每个时间出哪一笔怪
	/// </summary>
	public void GetRandomProductionData()
	{
		if (m_listProductionDatas.Count == 0)
		{
			GetProductionData();
		}
		int nCount = m_listProductionDatas.Count;
		// The sorted times are kept so the shuffled entries can take them back by position.
		float[] fTimes = new float[nCount];
		for (int i = 0; i < nCount; i++)
		{
			fTimes[i] = m_listProductionDatas[i].m_fProductionTime;
		}
		for (int i = nCount - 1; i > 0; i--)
		{
			// The int Range excludes its top, so j runs 0..i: a Fisher-Yates shuffle.
			int j = Random.Range(0, i + 1);
			ProductionMonsterData temp = m_listProductionDatas[i];
			m_listProductionDatas[i] = m_listProductionDatas[j];
			m_listProductionDatas[j] = temp;
		}
		for (int i = 0; i < nCount; i++)
		{
			// Spawn times stay the same and ascending while the monster at each time changes.
			m_listProductionDatas[i].m_fProductionTime = fTimes[i];
		}
	}
}
