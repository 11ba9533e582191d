using System.Collections;

/// <summary>
/// 一笔出怪资料：出现时间、怪物大类与小类、起点，以及交给怪物 Init 的数据
/// </summary>
public class ProductionMonsterData
{
	public float m_fProductionTime;				// 出现时间(秒)
	public int m_nHeadType;						// 怪物大类
	public int m_nLittleType;					// 怪物小类
	public int m_nStartPoint;					// 起点
	public Hashtable m_hashData = new Hashtable();	// 怪物数据

	private Hashtable[] m_hashExpCubes = new Hashtable[2];

	/// <summary>
	/// An exp-cube entry spawns a pair: cube 0 can be shot for rewards, cube 1 cannot. Each gets
	/// this entry's data with its own MonsterType.
	/// </summary>
	public Hashtable GetExpCube(int nWhichOne)
	{
		if (m_hashExpCubes[nWhichOne] == null)
		{
			m_hashExpCubes[nWhichOne] = (Hashtable)m_hashData.Clone();
			m_hashExpCubes[nWhichOne]["MonsterType"] = nWhichOne;
		}
		return m_hashExpCubes[nWhichOne];
	}
}
