/*
 * Turns a press or drag on this item into a single left-or-right callback. In OnMouseUpUpdate
 * mode, the callback fires on the press event after a drag, comparing the pointer X at the start
 * of the drag with the X at release. In OnDragUpdate mode, it fires on the first drag after
 * ResetScrollView; this uses a static flag shared by every item.
 */
using UnityEngine;
using System.Collections;
using System;

public class ScorllViewItem : MonoBehaviour
{
	public ScorllViewState mScorllViewState = ScorllViewState.OnMouseUpUpdate;

	private static bool mFinishExcute = false;
	private bool mIsDrag = false;
	private bool mIsPress = false;

	public delegate void DelOnPress(bool leftDrag);
	public DelOnPress delOnPress;
	
	private float mBeginX;
	private float mEndX;

	#region Public Method
	public enum ScorllViewState
	{
		OnMouseUpUpdate,
		OnDragUpdate
	}
	#endregion

	private void OnPress()
	{

		if (mScorllViewState == ScorllViewState.OnMouseUpUpdate)
		{
			if (!mIsPress && mIsDrag)
			{
				mIsPress = true;
				mIsDrag = false;
				if (delOnPress != null)
				{
					mEndX = Input.mousePosition.x;
					// leftDrag is true when the pointer ended at or to the right of where it
					// started. Example: begin 300 and end 200 give 100 > 0, so leftDrag is false.
					bool leftDrag = (mBeginX - mEndX) > 0 ? false : true;
					delOnPress(leftDrag);
				}
			}
			else
			{
				mBeginX = Input.mousePosition.x;
			}
		}
		else
		{
			mBeginX = Input.mousePosition.x;
		}
	}

	private void OnDrag()
	{
		if (mScorllViewState == ScorllViewState.OnMouseUpUpdate)
		{
			if (!mIsDrag)
			{
				mIsPress = false;
				mIsDrag = true;
			}
		}
		else
		{
			// After one item fires, no item fires again until ResetScrollView clears the shared
			// flag.
			if (!mFinishExcute)
			{
				mEndX = Input.mousePosition.x;
				mFinishExcute = true;
				bool leftDrag = (mBeginX - mEndX) > 0 ? false : true;
				if (delOnPress != null)
				{
					delOnPress(leftDrag);
				}
			}
		}
	}

	private void OnDestroy()
	{
		delOnPress = null;
	}

	IEnumerator IEWaitForSencondToDo(float time, Action actToDo)
	{
		yield return new WaitForSeconds(time);

		if (actToDo != null)
		{
			actToDo();
		}
	}

	public static void ResetScrollView()
	{
		mFinishExcute = false;
	}
}
