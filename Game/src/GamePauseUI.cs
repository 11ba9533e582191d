/*
 * Runs the in-battle pause menu and its settings panel. GamePause("true") silences music, stops
 * the camera tween, freezes time and shows the menu. GamePause("false") hides the menu and starts
 * a three-second countdown timed in real time, since timeScale is 0, before restoring the play
 * UI's time scale and music. The settings panel loads slider values from the audio manager and
 * PlayerPrefs, and SaveAndBack writes them back. Pausing on app focus changes works only after
 * ShowGamePauseButton has enabled it.
 */
using UnityEngine;
using System.Collections;

public class GamePauseUI : IgnoreTimeScale
{
    public GameObject m_objGamePauseButton;
    public GameObject m_objGamePauseUI;
    public GameObject m_objGameSetting;
    public GameObject m_objCoutDown;
    public UILabel m_labCountDown;

    public UISlider m_UISliderBGM;
    public UISlider m_UISliderSound;
    public UISlider m_UISliderSensitivity;
    private bool m_bCanPause = false;

    private void Start()
    {
        m_objGamePauseButton.SetActive(false);

        m_UISliderBGM.onValueChange = OnBGMChanged;
        m_UISliderSound.onValueChange = OnSoundChanged;
        m_UISliderSound.onSliderClick = ShowSoundValue;
        m_UISliderSensitivity.onValueChange = OnDragSpeedChanged;
    }

    private void OnBGMChanged(float fValue)
    {
        MainManage.GetAudioManage().SetBGMVolume(fValue);
    }

    private void OnSoundChanged(float fValue)
    {
        MainManage.GetAudioManage().SetSoundVolume(fValue);
    }

    private void ShowSoundValue()
    {
        MainManage.GetAudioManage().PlayButtonClick();

    }

    private void OnDragSpeedChanged(float fValue)
    {
        // Drag speed is the slider value plus one, so a slider at 0.5 gives 1.5; SaveAndBack
        // applies the same rule.
        PlayerData.g_dragSpeed = fValue + 1;
    }

    public void ShowGamePauseButton()
    {
        // The pause button and automatic pausing are enabled only when there is no battle friend.
        if (SingletonSystem<GameData>.Instance.BattleFriend == null)
        {
            m_objGamePauseButton.SetActive(true);
            m_bCanPause = true;
        }
    }

    public void ShowGamePauseUI(bool bShow)
    {
        m_objGamePauseUI.SetActive(bShow);
    }

    private void ShowGameSetting()
    {
        MainManage.GetAudioManage().ContinuePlayBGM();

        m_objGameSetting.SetActive(true);

        m_UISliderBGM.sliderValue = MainManage.GetAudioManage().GetBGMVolume();
        m_UISliderSound.sliderValue = MainManage.GetAudioManage().GetSoundVolume();

        m_UISliderSensitivity.sliderValue = PlayerPrefs.GetFloat("Sensitivity");
    }


    private void SaveAndBack()
    {
        MainManage.GetAudioManage().StopBGMNow();

        PlayerPrefs.SetFloat("MusicVolume", m_UISliderBGM.sliderValue);
        PlayerPrefs.SetFloat("SoundVolume", m_UISliderSound.sliderValue);
        PlayerPrefs.SetFloat("Sensitivity", m_UISliderSensitivity.sliderValue);

        PlayerData.g_dragSpeed = m_UISliderSensitivity.sliderValue + 1;

        m_objGameSetting.SetActive(false);
    }

    public void GamePause(string pause)
    {
        // Any string other than "true" or "false" does nothing.
        if (pause == "true")
        {
            MainManage.GetAudioManage().StopBGMNow();

            iTween.Stop(MainManage.GetGamePlayUI().m_objCamera);

            Time.timeScale = 0;
            ShowGamePauseUI(true);
        }
        else if (pause == "false")
        {
            ShowGamePauseUI(false);
            StartCoroutine("ShowCountDown");
        }
    }

    IEnumerator ShowCountDown()
    {
        this.OnEnable();

        float fTime = 1;
        m_objCoutDown.SetActive(true);

        for (int i = 3; i > 0; i--)
        {
            fTime = 1;
            m_labCountDown.text = i.ToString();

            MainManage.GetAudioManage().PlayWaterSound();

            while (fTime > 0)
            {
                // Real-time delta is needed because Time.timeScale is still 0 here, so a scaled
                // delta would stay at zero and the countdown would never end.
                fTime -= UpdateRealTimeDelta();
                yield return null;
            }
        }

        m_objCoutDown.SetActive(false);
        MainManage.GetAudioManage().PlayWaterSound();
        MainManage.GetAudioManage().ContinuePlayBGM();

        // Restores the play UI's time scale rather than 1, so whatever game speed was in effect
        // before the pause returns.
        Time.timeScale = MainManage.GetGamePlayUI().GetTimeScale();
    }

    private void OnApplicationPause(bool pause)
    {
        if (m_bCanPause)
        {
            // Unity passes false when the app returns to the foreground, so the game comes back
            // paused. Going to the background cancels a running countdown and closes the settings
            // panel.
            if (!pause)
            {
                GamePause("true");
            }
            else
            {
                StopCoroutine("ShowCountDown");
                m_objGameSetting.SetActive(false);
            }
        }
    }
}
