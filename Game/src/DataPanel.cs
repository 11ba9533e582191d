/*
 * On start, points the target list at the monster manager's current monster list, replacing the
 * initial empty list.
 */
using UnityEngine;
using System.Collections.Generic;

public class DataPanel : MonoBehaviour {
	
	public List<Transform> m_listTarget = new List<Transform>();
	
	#region 基础方法
	// Use this for initialization
	void Start () {
		m_listTarget = MainManage.GetMonsterManage().m_curMonsters;
	}
	
	#endregion
}
