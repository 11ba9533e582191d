/*
 * Plays a timed sequence of child effect objects. StartEffect resets every entry and records a
 * start time. Update then moves each entry from None to Start once its delay has passed, which
 * activates its object, and from Start to Finish once its duration has passed, which deactivates
 * it. Entries with mAutoPlay off stay in None until SetStartEffect flags them. StopEffect and Stop
 * end entries early.
 */
using UnityEngine;

public class UIBaseEffect : MonoBehaviour {

	public enum EffectState
	{
		None,
		Start,
		Finish
	}

	[System.Serializable]
	public class EffectObject
	{
		public float startTime = 0;
		public float totalTime = 0;
		public GameObject effect;
		public EffectState effectState = EffectState.None;

		//是否要自動播放這個EFFECT
		public bool mAutoPlay = true;
		//目前是否開始這個EFFECT
		[HideInInspector]
		public bool mIsStartToPlay = true;
	}

	/// <summary>
	/// Every entry's effect object must be assigned, because the state machine activates and
	/// deactivates it without a null check.
	/// </summary>
	public EffectObject[] effects;

	private bool mIsStart = false;
	private float mStartTime = 0;
    public bool isStartWake = false;
	// Use this for initialization
	void Start () {
        if (isStartWake)
        {
            StartEffect(null);
        }
	}
	
	// Update is called once per frame
	void Update () {

		if (mIsStart)
		{
			float curTime = Time.time;
			for (int i=0; i< effects.Length; i++)
			{
				EffectObject obj = effects[i];
				switch(obj.effectState)
				{
				case EffectState.None:
					if(obj.mIsStartToPlay && (curTime - mStartTime) > obj.startTime)
					{
						// Overwrites startTime with the real elapsed time, so totalTime is counted
						// from when the object actually appeared; e.g. a delay of 1.0 noticed at
						// 1.02 s with totalTime 2 finishes after 3.02 s.
						obj.startTime = curTime - mStartTime;
						obj.effect.SetActive(true);
						obj.effectState = EffectState.Start;
					}
					break;
				case EffectState.Start:
					if((curTime - mStartTime) > (obj.startTime + obj.totalTime))
					{
						obj.effect.SetActive(false);
						obj.effectState = EffectState.Finish;
					}
					break;
				case EffectState.Finish:
					break;
				}
				
			}
		}
	}
	public void StartPlay()
	{
	}

	public void StartEffect(System.Action callback)
	{
		for (int i=0; i< effects.Length; i++)
		{
			EffectObject obj = effects[i];
			obj.effectState = EffectState.None;
			// Entries without mAutoPlay are held in None until SetStartEffect sets mIsStartToPlay.
			obj.mIsStartToPlay = obj.mAutoPlay;
		}
		mStartTime = Time.time;

		mIsStart = true;
	}

	public void StopEffect(int index)
	{
		EffectObject obj = effects[index];
		obj.effect.SetActive(false);
		obj.effectState = EffectState.Finish;
	}

	public void SetStartEffect(int index)
	{
		EffectObject obj = effects[index];		
        obj.effectState = EffectState.None;
        obj.mIsStartToPlay = true;   
	}

	/// <summary>
	/// 停止播放並且關掉所有的效果
	/// </summary>
	public void Stop()
	{
		mIsStart = false;

		for (int i=0; i< effects.Length; i++)
		{
			EffectObject obj = effects[i];
			obj.effectState = EffectState.None;
			obj.effect.SetActive(false);
		}
	}
}
