/*
 * Monster with an empty attack that records grabbed items and lucky numbers. On death it respawns
 * those items at its position, then plays the death effect and recovers. Both lists are cleared at
 * init and after dropping, so nothing carries over between lives.
 */
using UnityEngine;
using System.Collections.Generic;

public class MagnetFrogMonsterAI : BaseMonsterAI
{
	/// <summary>
	/// Kept in step with m_listGrabLucyNum: the nth Lucky item in this list takes the nth lucky
	/// number.
	/// </summary>
	private List<ItemType> m_listGrabItems = new List<ItemType>();
	private List<int> m_listGrabLucyNum = new List<int>();
	
	protected override void ChildInit ()
	{
		m_listGrabItems.Clear();
		m_listGrabLucyNum.Clear();
		GetMonsterSetting();
		m_bd.Init(m_hashMonsterData, m_monsterSetting, this);
	}
	private void GetMonsterSetting()
	{
		int nIndex = 1801;
		nIndex += GetCurLevel() * 10000;
		m_monsterSetting = ConstDataHelp.Get<MONSTER_SETTING>(24, nIndex);
	}
	protected override void Attack ()
	{
	}	
	
	public override void MonsterOut ()
	{
		DropOutGrabItem();
		Stop();
		StopAnimation();
		m_em.MonsterDeadEffectDequeue(m_traCache.position, Vector3.one, false);
		m_bd.CloseCollider();
		RecoverMonster();			
	} 	
	private void GrabItem(ItemType itemType)
	{
		m_listGrabItems.Add(itemType);
	}
	private void LuckyNum(int nNum)
	{
		m_listGrabLucyNum.Add(nNum);
	}
	private void DropOutGrabItem()
	{
		// nCountNum advances only on Lucky items; for items [other, Lucky, other, Lucky], lucky
		// numbers 0 and 1 are used.
		int nCountNum = 0;
		for(int i = 0;i < m_listGrabItems.Count;i++)
		{
			GameObject objNewItem = MainManage.GetItemManage().ItemDequeue(m_listGrabItems[i],m_traCache.position,false,0);
			if(m_listGrabItems[i] == ItemType.Lucky)
			{
				ItemLucky itemLucky = objNewItem.GetComponent<ItemLucky>();
				itemLucky.SetLucky(m_listGrabLucyNum[nCountNum]);
				nCountNum ++;
			}
		}
		m_listGrabItems.Clear();
		m_listGrabLucyNum.Clear();
	}
	public override void PlayMoveAnimation () 
	{
		PlaytAnimationCrossFade(0,0.3f);
	}
}
