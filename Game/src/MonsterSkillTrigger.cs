using UnityEngine;

/// <summary>
/// Forwards the "DestroyBullet" message it gets to m_objTarget, which is owned elsewhere.
/// </summary>
public class MonsterSkillTrigger : MonoBehaviour
{
	/// <summary>
	/// 目标
	/// </summary>
	public GameObject m_objTarget;
	/// <summary>
	/// 是否把自身作为参数发送
	/// </summary>
	private bool m_bSendData;
	/// <summary>
	/// The m_str method.
	/// </summary>
	public string m_strMethod = "DestroyBullet";
	
	/// <summary>
	/// Index of this child in its target; -1 until SetChildData sets it.
	/// </summary>
	public int m_nChildNum = -1;	//子对象的索引
	
	public void SetChildData(int nNum)
	{
		m_nChildNum = nNum;
		// After this the message carries this component, so the target can tell which child was
		// hit.
		m_bSendData = true;
	}
	
	/// <summary>
	/// Destroies the bullet.
	/// </summary>
	private void DestroyBullet()
	{		
		// Nothing is sent to a missing or inactive target.
		if(m_objTarget != null && m_objTarget.activeSelf)
		{
			if(!m_bSendData)
			{
				m_objTarget.SendMessage(m_strMethod,SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				m_objTarget.SendMessage(m_strMethod,this,SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
