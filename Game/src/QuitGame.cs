/*
 * Handles the Escape key, which is the Android back button. Each press calls the billing helper's
 * exit dialog; in Unity level 1 it also pauses play when the pause UI is hidden. The fade methods
 * swap in a fresh TweenAlpha each time, and the fade-out hides the quit UI when it finishes.
 */
using UnityEngine;
//退出游戏
public class QuitGame : IgnoreTimeScale
{
	//双击退出时间
	const float DOUBLE_CLICKQUITGAME_DELAY = 1.0f;
	//上次点击退出的时间
	private float mLastClickQuitGameTime = 0;

	//退出UI
	public GameObject m_objUIQuitGame;

	void Update () 
	{
		//模拟器安卓退出 back = escape
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			CmBillingAndroid.Instance.ExitWithUI();
			if(MainManage.g_nCurUnityLevel == 1)
			{
				if(!MainManage.GetGamePlayUI().m_gpu.m_objGamePauseUI.activeSelf)
				{
					MainManage.GetGamePlayUI().m_gpu.GamePause("true");
				}
			}
		}
	}

	void Reset()
	{
		FadeOutQuitGame();
	}

	void FadeInQuitGame()
	{
		m_objUIQuitGame.SetActive(true);
		// Any existing tween is destroyed before a new one is added, so an earlier fade's settings
		// cannot carry over.
		TweenAlpha ta = m_objUIQuitGame.GetComponent<TweenAlpha>();
		Destroy(ta);
		ta = m_objUIQuitGame.AddComponent<TweenAlpha>();
		ta.from  = 0f;
		ta.to = 1f;
		ta.duration = 0.5f;
	}

	void FadeOutQuitGame()
	{
		TweenAlpha ta = m_objUIQuitGame.GetComponent<TweenAlpha>();
		Destroy(ta);
		ta = m_objUIQuitGame.AddComponent<TweenAlpha>();
		ta.from  = 1f;
		ta.to = 0f;
		ta.duration = 0.5f;
		//淡出后隐藏UI
		ta.callWhenFinished = "HideQuitGame";
	}

	void HideQuitGame()
	{
		m_objUIQuitGame.SetActive(false);
	}
}
