/*
 * Counts loading steps for the loading screen. Init resets the lists and sets both counters to the
 * given start value. AddProgress adds one to the total for each routine, and StartProgress runs
 * every routine at once. Each routine that finishes raises the current count and runs its
 * callback. Init(2) followed by three AddProgress calls shows 2/5 at start and finishes at 5/5.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 进度条计算队列
/// </summary>
public class ProgressQueue : Singleton<ProgressQueue>
{
	List<System.Collections.IEnumerator> routines = new List<System.Collections.IEnumerator> ();
	List<System.Action> callbacks = new List<System.Action> ();
	public void Init(int startProgress)
	{
		routines.Clear ();
		callbacks.Clear ();
		
		mTotalProgress = startProgress;
		mCurrentProgress = startProgress;
		// The first bar shows 0 against the total, even when startProgress is not zero.
		MainManage.GetLoading().SetProgress (0, mTotalProgress);
	}
	public void AddProgress(System.Collections.IEnumerator routine, System.Action callback = null)
	{
		++mTotalProgress;
		routines.Add(routine);
		callbacks.Add (callback);
	}
	public void StartProgress()
	{
		MainManage.GetLoading().SetProgress (mCurrentProgress, mTotalProgress);
		for (int i = 0; i < routines.Count; i++) {
			// All routines start in the same frame; their order of completion depends only on the
			// routines themselves.
			StartCoroutine(StartProgress(i));
		}
	}
	IEnumerator StartProgress(int index)
	{
		yield return StartCoroutine (routines[index]);
		
		mCurrentProgress++;
		MainManage.GetLoading().SetProgress (mCurrentProgress, mTotalProgress);
		// Callbacks are stored in the same position as their routine, so a null entry just skips
		// the call.
		if(callbacks[index] != null)
			callbacks[index]();

	}
	int mCurrentProgress = 0;
	int mTotalProgress = 5;

	public bool isFinished
	{
		// Also true when nothing was added after Init, because both counters start equal.
		get{return mTotalProgress == mCurrentProgress;}
	}

}
