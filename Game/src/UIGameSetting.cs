/*
 * Drives the settings screen: three sliders for music volume, sound volume and drag sensitivity, a
 * pair of checkboxes that switch the new-player guide on or off, and buttons for logout, account
 * binding and an app-switch panel. Start wires every control to its handler, Init copies the
 * stored values into the controls whenever UpdateUI shows the screen, and ResetUI writes the
 * controls back to PlayerPrefs through SaveSettingData. Volume and drag speed change live while a
 * slider moves, but PlayerPrefs are written only on reset.
 */
using UnityEngine;
using System;
using Dravalix.MWKShareLib;

public class UIGameSetting : UIBasic
{
    public UISlider m_UISliderMusic;
    public UISlider m_UISliderSound;
    public UISlider m_UISliderSensitivity;
    //退出按钮
    public UIButton m_btnLogout;
    //绑定按钮
    public UIButton m_btnRegister;
    //切换应用按钮
    public UIButton m_btnEnterCompany;
    /// <summary>
    /// 新手引导开按钮
    /// </summary>
    public UICheckbox m_checkOpen;
    /// <summary>
    /// 新手引导关按钮
    /// </summary>
    public UICheckbox m_checkClose;

    public UILabel m_versionNumber;

    public UIPanel companyPanel;
    public UIButton companyPanelBackButton;

    protected override void Start()
    {
        base.Start();

        m_UISliderMusic.onValueChange = OnBGMChanged;
        m_UISliderSound.onValueChange = OnSoundChanged;
        m_UISliderSound.onSliderClick = ShowSoundValue;
        m_UISliderSensitivity.onValueChange = OnDragSpeedChanged;

        m_checkOpen.ResponseOnClickEvent += OnSwitchOnClick;
        m_checkClose.ResponseOnClickEvent += OnSwitchOffClick;

        m_checkOpen.Init();
        m_checkClose.Init();

        UIEventListener.Get(m_btnEnterCompany.gameObject).onClick += ClickEnterCompanyButton;
        UIEventListener.Get(m_btnLogout.gameObject).onClick += ClickLogoutButton;
        UIEventListener.Get(m_btnRegister.gameObject).onClick += ClickRegisterButton;
        UIEventListener.Get(companyPanelBackButton.gameObject).onClick += ClickBackButton;
    }

    public void Init()
    {
        // Sliders take their start values from the audio manager and PlayerPrefs; a missing
        // "Sensitivity" key reads as 0.
        m_UISliderMusic.sliderValue = MainManage.GetAudioManage().GetBGMVolume();
        m_UISliderSound.sliderValue = MainManage.GetAudioManage().GetSoundVolume();
        m_UISliderSensitivity.sliderValue = PlayerPrefs.GetFloat("Sensitivity");

        //新手引导开按钮
        m_checkOpen.isChecked = PlayerPrefs.GetInt("GuideSwitchOn") == 1 ? true : false;
        //新手引导关按钮
        m_checkClose.isChecked = PlayerPrefs.GetInt("GuideSwitchOff") == 1 ? true : false;

        // Whatever "GuideSwitchOff" held, the close box ends up as the inverse of the open box, so
        // exactly one of the pair is checked. A missing "GuideSwitchOn" key reads as 0, so a fresh
        // install starts with the guide off.
        if (m_checkOpen.isChecked)
        {
            m_checkClose.isChecked = false;
        }
        else
        {
            m_checkClose.isChecked = true;
        }

        m_versionNumber.text = ConfigSetting.CLIENT_VERSION;

        // The register (bind) button is shown only while the account is not yet bound.
        m_btnRegister.gameObject.SetActive(!SingletonSystem<GameData>.Instance.isBind);
    }

    public void SaveSettingData()
    {
        PlayerPrefs.SetFloat("MusicVolume", m_UISliderMusic.sliderValue);
        PlayerPrefs.SetFloat("SoundVolume", m_UISliderSound.sliderValue);
        PlayerPrefs.SetFloat("Sensitivity", m_UISliderSensitivity.sliderValue);
        // Drag speed is the slider value plus one, so a slider at 0.5 gives a speed of 1.5; this
        // matches OnDragSpeedChanged.
        PlayerData.g_dragSpeed = m_UISliderSensitivity.sliderValue + 1;
        // This test reads the stored flag before the next line overwrites it, so "TeachingNum" is
        // reset to 1 only when the guide goes from off to on. Moving it below the write would keep
        // it from ever firing.
        if (m_checkOpen.isChecked && PlayerPrefs.GetInt("GuideSwitchOn") != 1)
        {
            PlayerPrefs.SetInt("TeachingNum", 1);
        }
        PlayerPrefs.SetInt("GuideSwitchOn", m_checkOpen.isChecked ? 1 : 0);
        PlayerPrefs.SetInt("GuideSwitchOff", m_checkClose.isChecked ? 1 : 0);
        // Teaching starts on every save while the guide is on, not only when it was just switched
        // on.
        if (m_checkOpen.isChecked)
        {
            UIManage.m_UIManageInstance.m_newTeaching.StartTeaching();
        }
    }

    /// <summary>
    /// 当背景音乐变化后
    /// </summary>
    /// <param name="fValue"></param>
    private void OnBGMChanged(float fValue)
    {
        MainManage.GetAudioManage().SetBGMVolume(fValue);
    }

    /// <summary>
    /// 当声音值变化后
    /// </summary>
    /// <param name="fValue"></param>
    private void OnSoundChanged(float fValue)
    {
        MainManage.GetAudioManage().SetSoundVolume(fValue);
    }

    /// <summary>
    /// 显示当前音乐
    /// </summary>
    private void ShowSoundValue()
    {
        // Clicking the sound slider plays the button-click sound, so the player hears the volume
        // just picked.
        MainManage.GetAudioManage().PlayButtonClick();
    }

    /// <summary>
    /// 当滑动值变化后
    /// </summary>
    /// <param name="fValue"></param>
    private void OnDragSpeedChanged(float fValue)
    {
        PlayerData.g_dragSpeed = fValue + 1;
    }

    /// <summary>
    /// 开关开
    /// </summary>
    private void OnSwitchOnClick()
    {
        // Together with OnSwitchOffClick this keeps the two boxes exclusive: checking one clears
        // the other, and a click that left the box unchecked checks it again, so neither can be
        // cleared directly.
        if (m_checkOpen.isChecked)
        {
            m_checkClose.isChecked = false;
        }
        else
        {
            m_checkOpen.isChecked = true;
        }
    }

    /// <summary>
    /// 开关关
    /// </summary>
    private void OnSwitchOffClick()
    {
        if (m_checkClose.isChecked)
        {
            m_checkOpen.isChecked = false;
        }
        else
        {
            m_checkClose.isChecked = true;
        }
    }

    private void ClickLogoutButton(GameObject go)
    {
        // The logout state is set before the login view is selected, so that view sees a logout
        // rather than a fresh start.
        SingletonSystem<GameData>.Instance.currentState = GameData.GameState.LogoutState;
        UIManage.m_UIManageInstance.SelectUI(ViewState.UISimpleLogin);
    }

    private void ClickRegisterButton(GameObject go)
    {
        UIManage.m_UIManageInstance.SelectUI(ViewState.UIBindRegister);
    }

    private void ClickEnterCompanyButton(GameObject go)
    {
        companyPanel.gameObject.SetActive(true);
    }

    private void ClickBackButton(GameObject go)
    {
        companyPanel.gameObject.SetActive(false);
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        // Refreshes the controls from stored data each time the screen is shown, then frees unused
        // assets and runs a garbage collection.
        Init();
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    public override void ResetUI()
    {
        base.ResetUI();
        // Leaving or resetting the screen is the only point where the settings are saved.
        SaveSettingData();
    }
}
