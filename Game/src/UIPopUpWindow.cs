/*
 * Base popup window. Open activates the object, adds a dark mask panel under it once, and scales
 * the window up from almost zero. Close scales it back down, and after the same 0.2 seconds
 * deactivates it and calls FinishClose, which subclasses can override. Subclasses can also
 * schedule delayed actions with StartWaitForCallback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UIPopUpWindow : MonoBehaviour
{
	private Transform mCacheTransform;
	protected UIPanel darkBackgroundPanel;
	private GameObject darkBackground;

	//用缓存而不是每次调用的方式可以提升微小的性能
	public Transform cacheTransform {
		get {
			if (mCacheTransform == null) {
				mCacheTransform = transform;
			}
			return mCacheTransform;
		}
	}

	public const float OPEN_ANIMATE_TIME = 0.2f;

	public virtual void Open ()
	{
		gameObject.SetActive (true);

		//添加遮罩，隔绝下层操作
		if (darkBackground == null) {
			GameObject panelObj = new GameObject ();
			darkBackgroundPanel = panelObj.AddComponent<UIPanel> ();
			panelObj.layer = gameObject.layer;
			Transform panelTransform = panelObj.transform;
			panelTransform.parent = cacheTransform;
			panelTransform.localScale = Vector3.one;
			// The local z of 1 places the mask panel behind the window's own widgets.
			panelTransform.localPosition = new Vector3 (0, 0, 1.0f);
					
			darkBackground = Instantiate (UIManage.m_UIManageInstance.darkBackgroundPrefab) as GameObject;
			Transform tempTransform = UIManage.m_UIManageInstance.darkBackgroundPrefab.transform;
			Transform darkTransform = darkBackground.transform;
			darkTransform.parent = panelTransform;
			darkTransform.localPosition = Vector3.zero;
			// Copies the prefab's scale, because reparenting would otherwise leave the instance at
			// a different size.
			darkTransform.localScale = tempTransform.localScale;
		}
		
		TweenScale tweenScale = TweenScale.Begin (gameObject, OPEN_ANIMATE_TIME, Vector3.one);
		// From is set after Begin so the tween always starts from nearly zero, whatever the
		// current scale is.
		tweenScale.from = Vector3.one * 0.001f;
	}

	public virtual void Close ()
	{
		// An inactive window cannot run the coroutine below, so Close does nothing in that case.
		if (!gameObject.activeInHierarchy) {
			return;
		}
		
		TweenScale tweenScale = TweenScale.Begin (gameObject, OPEN_ANIMATE_TIME, Vector3.one * 0.001f);
		tweenScale.from = Vector3.one;
		// Deactivation waits for the shrink tween to finish, and FinishClose runs only after the
		// object is hidden.
		StartCoroutine (WaitForCallback (OPEN_ANIMATE_TIME, () => {
			gameObject.SetActive (false);
			FinishClose ();
		}));
	}

	protected virtual void FinishClose ()
	{
			
	}

	protected void StartWaitForCallback (float seconds, Action callback)
	{
			StartCoroutine (WaitForCallback (seconds, callback));
	}

	private IEnumerator WaitForCallback (float seconds, Action callback)
	{
			yield return new WaitForSeconds (seconds);
			if (callback != null) {
					callback ();
			}
	}
}
