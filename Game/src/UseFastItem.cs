/*
 * Shows the button for m_fShowTime seconds, and showing it again restarts the timer. A click
 * within that time first calls OpenFastByServer through MainManage.GetGetdrop() with
 * GameSetting.g_fLowFastTime, then hides the button.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 开局的加速道具按钮：出现几秒，期间点击就进入加速
/// </summary>
public class UseFastItem : MonoBehaviour
{
	public float m_fShowTime = 3f;				// 按钮停留的秒数

	public void ShowFastItem()
	{
		gameObject.SetActive(true);
		StopCoroutine("HideFastItem");
		StartCoroutine("HideFastItem");
	}

	IEnumerator HideFastItem()
	{
		yield return new WaitForSeconds(m_fShowTime);
		gameObject.SetActive(false);
	}

	// NGUI 点击按钮时发来的消息
	void OnClick()
	{
		MainManage.GetGetdrop().OpenFastByServer(false, GameSetting.g_fLowFastTime);
		gameObject.SetActive(false);
	}
}
