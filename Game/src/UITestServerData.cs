/*
 * Holds labels for the coin and diamond amounts added, consumed and current; it contains no logic.
 */
using UnityEngine;


public class UITestServerData : UIBasic 
{

	public UILabel m_labaddCoinNum;
	public UILabel m_labconsumeCoinNum;
	public UILabel m_labaddDiammandNum;
	public UILabel m_labconsumeDiammandNum;
	public UILabel m_labCoinNum;
	public UILabel m_labDiammandNum;
	

}
