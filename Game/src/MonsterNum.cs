/*
 * Shows a number of up to three digits by giving each renderer the "Num" material for one digit.
 * For example, 347 sets Num7, Num4 and Num3 on renderers 0, 1 and 2.
 */
using UnityEngine;

public class MonsterNum : MonoBehaviour
{
	public MeshRenderer[] m_mrNum;
	
	private int m_nOne;
	private int m_nTen;
	private int m_nHundred;
	
	public void Init(int nNum)
	{
		m_nOne = nNum%10;
		m_nTen = (nNum%100-m_nOne)/10;
		m_nHundred = nNum/100;
		
		m_mrNum[0].material = MainManage.GetMonsterManage().GetMonsterMaterial("Num"+m_nOne);
		m_mrNum[1].material = MainManage.GetMonsterManage().GetMonsterMaterial("Num"+m_nTen);
		m_mrNum[2].material = MainManage.GetMonsterManage().GetMonsterMaterial("Num"+m_nHundred);
		
		
	}
}
