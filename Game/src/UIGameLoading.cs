/*
 * Runs the loading screen. The progress slider starts at mStartProgress and is tweened as callers
 * report progress. A randomly chosen help entry supplies the title, text and picture shown during
 * the wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIGameLoading : MonoBehaviour
{	
	private const float DURING_SECONDS = 0.5f;	
	public UISlider progressBar;    
	public float mStartProgress = 0.1f;
	
	public UITexture texLoadingHelp;
	public UILabel labLoadingHelpTitel;
	public UILabel labLoadingHelpContent;

	public Camera currentCamera;

    private bool isFinishLoadHelp = false;

    void Awake()
	{	
		progressBar.sliderValue = mStartProgress;
        LoadHelpContent();
	}
	
	/// <summary>
	/// Waits one frame before enabling the camera, so it does not render during the first frame.
	/// </summary>
	IEnumerator Start()
	{
		yield return 0;
		currentCamera.enabled = true;
	}

	public void SetProgress(int current , int total)
	{
		// The fraction done is offset by mStartProgress; e.g. 3 of 10 with the default 0.1 gives
		// 0.4.
		float percent = ((float)current / (float)total + mStartProgress);
		if(percent == 0)
		{
			progressBar.sliderValue = 0;
		}else
		{
			TweenUISlider.Begin(progressBar.gameObject , DURING_SECONDS , percent);
		}
	}
	
    public void LoadHelpContent()
    {
		List<HELP_SETTING> helpSettings = ConstDataHelp.GetDatas<HELP_SETTING>(ConstDataHelp.DataEnum.HELP_SETTING);
		HELP_SETTING hs = new HELP_SETTING();
		int times = 0;
		// Draws random entries until GetCorrectHelpID accepts one. On the fourth draw it stops and
		// takes an unchecked entry from the first 16 indices.
		while(!GetCorrectHelpID(hs.n_ID))
		{
			hs = helpSettings[UnityEngine.Random.Range(0, helpSettings.Count)];
			times++;
			if(times > 3)
			{
				Debug.Log("随机次数太多!");
				hs = helpSettings[UnityEngine.Random.Range(0, 16)];
				break;
			}
		}
		
		labLoadingHelpTitel.text = ConstDataHelp.GetUIText(hs.n_NAME);
		labLoadingHelpContent.text = ConstDataHelp.GetUIText(hs.n_CONDITION);
		MainManage.GetAssetManager().LoadHelpTexture(hs.s_PHOTO, SetHelpPhoto);
    }

	private void SetHelpPhoto(Material texMaterial)
	{
		 texLoadingHelp.material = texMaterial;
	}

	private bool GetCorrectHelpID(int rndID)
	{
		if( rndID != 0)
		{
			// Accepts non-zero IDs outside 4000–4017 inclusive; e.g. 3999 passes, while 4005 and 0
			// fail.
			if(rndID < 4000 || rndID > 4017)
			{
				return true;
			}
		}
		
		return false;
	}
}
