/*
 * A test panel that draws a frame-rate readout in green at the top left from OnGUI. The readout is
 * kept current by a DisplayFrame updated each frame. The panel can also play open and close bounce
 * animations for a gambling popup, or shake itself. DisplayFrame adds up a per-frame rate sample
 * and, once a second of frame time has passed, publishes the average and resets.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;



public class Test : UIBasic
{	
	public NguiButton m_btnOpenGamblingBounce;
	public Animation m_aniGamblingBounce;
	public NguiButton m_btnCloseGamblingBounce;
	
	private DisplayFrame m_DisplayFrame;
	
	private void Shake()
	{
		iTween.ShakePosition(gameObject, new Vector3(0.05f, 0.05f, 0), 1);
	}
	
	private void Awake()
	{
		m_DisplayFrame = new DisplayFrame();
	}
	
	private void Update () {
		m_DisplayFrame.UpdateFrame();
	}
	
	private void OnGUI()
	{
		GUI.color = Color.green;
		GUI.Label(new Rect(50, 20, 100, 100), m_DisplayFrame.GetCurrentFrame);
	}
	
	private void EventTest()
	{
		
	}
	
	private void PrintName()
	{
	}
	
	private void OpenGamblingBounce()
	{
		PlayOpenBounceAni(m_aniGamblingBounce,m_aniGamblingBounce.gameObject,m_btnOpenGamblingBounce,null);
	}
	
	private void CloseGamblingBounce()
	{
		PlayCloseBounceAni(m_aniGamblingBounce,m_aniGamblingBounce.gameObject, m_btnCloseGamblingBounce, null);
	}

}


public class DisplayFrame
{
	private float m_accum;
	private short m_frame;
	private float m_timeLeft;
	private string m_currentDisplay;
	
	public DisplayFrame()
	{
		m_timeLeft = 1;
	}
	
	public string GetCurrentFrame
	{
		get { return m_currentDisplay; }
	}
	
	public void UpdateFrame()
	{
		m_timeLeft -= Time.deltaTime;

		// At a steady 0.02 seconds per frame and a time scale of 1, each sample is 50, so the
		// published average is 50.00.
		m_accum += Time.timeScale/ Time.deltaTime;
		++ m_frame;
		
		// Interval ended - update GUI text and start new interval
		if (m_timeLeft <= 0)
		{
			// display two fractional digits (f2 format)
			m_currentDisplay = "frame : " + (m_accum/m_frame).ToString("f2");
			m_timeLeft = 1;
			m_accum = 0;
			m_frame = 0;
		}
	}
}
