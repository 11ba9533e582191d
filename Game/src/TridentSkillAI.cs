/*
 * Plays a trident skill. On start, each fork's resting local position is saved and the fork is
 * pushed ten units along its up direction. Show then tweens the forks back over half a second,
 * turns on the lights, plays the skill sound and enables the effects. It also starts Move, which
 * drives the forks down and spins their textures every frame until Show ends the skill and
 * destroys the object two seconds later.
 */
using UnityEngine;
using System.Collections;

public class TridentSkillAI : BaseSkill
{
	public Transform[] m_traForks;
	public Transform[] m_traTextures;
	public GameObject[] m_objLights;
	public GameObject[] m_objEffect;
	
	/// <summary>
	/// Holds one saved local position per fork, so at most three forks fit.
	/// </summary>
	private Vector3[] m_v3Points = new Vector3[3];
	
	#region 基础方法
	void Start()
	{
		for(int i = 0;i < m_traForks.Length;i++)
		{
			m_v3Points[i] = m_traForks[i].localPosition;
			m_traForks[i].Translate(m_traForks[i].up*10);
		}
		
		StartCoroutine(Show());
	}
	#endregion
	
	IEnumerator Show()
	{
		for(int i = 0;i < m_traForks.Length;i++)
		{
			TweenPosition.Begin(
				m_traForks[i].gameObject,
				0.5f,
				m_v3Points[i]);
		}
		yield return new WaitForSeconds(0.5f);		
		for(int i = 0;i < m_objLights.Length;i++)
			m_objLights[i].SetActive(true);
		
		yield return new WaitForSeconds(0.3f);
		
		m_am.PlayCharacterSkillSound(m_nSkillID - 1);
		
		for(int i = 0;i < m_objLights.Length;i++)
			m_objEffect[i].SetActive(true);
		
		StartCoroutine(Move());
		
		yield return new WaitForSeconds(2.0f);
		SkillEnd();
		Destroy(gameObject);
	}
	
	IEnumerator Move()
	{
		while(true)
		{
			for(int i = 0;i < m_traForks.Length;i++)
			{
				m_traForks[i].Translate(-m_traForks[i].up*15*Time.deltaTime);
				m_traTextures[i].Rotate(Vector3.up,Time.deltaTime*5000);
			}
			yield return null;
		}
	}
}
