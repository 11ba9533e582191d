/*
 * After half a second of scene music, plays the story backdrop animation with a skip button shown,
 * then stops it, switches to the start music and opens the main game.
 */
using UnityEngine;
using System.Collections;

// 动画背景效果
public class UIStoryBackdrop : UIBasic 
{
    public Animation m_animaStoryBackdrop;
    public GameObject m_objSkip;

    private void StopStoryBackdrop()
    {
        m_objSkip.SetActive(false);
        // The coroutine is started by name, so it can be stopped here by the same string.
        StopCoroutine("PlayStoryBackdrop");
        AnimationEnd();
    }

    public override void UpdateUI()
    {
        gameObject.SetActive(true);
        StartCoroutine("PlayStoryBackdrop");
    }

    IEnumerator PlayStoryBackdrop()
    {
        MainManage.GetAudioManage().PlaySceneBGM(1);
        yield return new WaitForSeconds(0.5f);
        m_animaStoryBackdrop.gameObject.SetActive(true);
        m_objSkip.SetActive(true);
        float length = 0;
        // The wait uses the length of the last animation state enumerated.
        foreach (AnimationState state in m_animaStoryBackdrop)
            length = state.length;
        m_animaStoryBackdrop.Play();
        yield return new WaitForSeconds(length);
        AnimationEnd();
    }

    private void AnimationEnd()
    {
        m_animaStoryBackdrop.Stop();
        m_animaStoryBackdrop.gameObject.SetActive(false);
        MainManage.GetAudioManage().PlayStartBGM();
        UIManage.m_UIManageInstance.SelectUI(ViewState.UIMainGame);
    }
}
