/*
 * Settings popup. OnEnable mirrors the stored BGM and SFX prefs onto paired on/off buttons. Each
 * toggle handler flips its pair, stores 1 or 0 in PlayerPrefs, tells GameGlobal to refresh sound
 * state and sets the audio category volume from the stored value. Other buttons forward to the IAP
 * restore, the store review, social pages, the privacy URL or the tutorial, and closing restores
 * the normal time scale.
 */
using UnityEngine;

public class UI_Settings : UI_Base
{
    public GameObject _uiBGMButton_On;
    public GameObject _uiBGMButton_Off;

    public GameObject _uiSFXButton_On;
    public GameObject _uiSFXButton_Off;

    private void OnEnable()
    {
        // A missing key reads as 1, so sound starts on. The on button shows only for exactly 1 and
        // the off button only for exactly 0.
        _uiBGMButton_On.SetActive(PlayerPrefs.GetFloat(PlayerPrefsKey.SOUND_BGM, 1) == 1);
        _uiBGMButton_Off.SetActive(PlayerPrefs.GetFloat(PlayerPrefsKey.SOUND_BGM, 1) == 0);

        _uiSFXButton_On.SetActive(PlayerPrefs.GetFloat(PlayerPrefsKey.SOUND_SFX, 1) == 1);
        _uiSFXButton_Off.SetActive(PlayerPrefs.GetFloat(PlayerPrefsKey.SOUND_SFX, 1) == 0);
    }

    public void OnToggle_OnBGM()
    {
        Debug.Log("OnToggle_OnBGM()");

        _uiBGMButton_On.SetActive(true);
        _uiBGMButton_Off.SetActive(false);
        PlayerPrefs.SetFloat(PlayerPrefsKey.SOUND_BGM, 1);
        MonoSingleton<GameGlobal>.Instance.RefreshSoundState();
        // The volume is read back from PlayerPrefs, so it matches what was just stored: 1 for on,
        // 0 for off.
        AudioController.SetCategoryVolume("BGM", PlayerPrefs.GetFloat(PlayerPrefsKey.SOUND_BGM, 1));
    }

    public void OnToggle_OffBGM()
    {
        Debug.Log("OnToggle_OffBGM()");

        _uiBGMButton_On.SetActive(false);
        _uiBGMButton_Off.SetActive(true);
        PlayerPrefs.SetFloat(PlayerPrefsKey.SOUND_BGM, 0);
        MonoSingleton<GameGlobal>.Instance.RefreshSoundState();
        AudioController.SetCategoryVolume("BGM", PlayerPrefs.GetFloat(PlayerPrefsKey.SOUND_BGM, 1));
    }

    public void OnToggle_OnSFX()
    {
        Debug.Log("OnToggle_OnSFX()");

        _uiSFXButton_On.SetActive(true);
        _uiSFXButton_Off.SetActive(false);
        PlayerPrefs.SetFloat(PlayerPrefsKey.SOUND_SFX, 1);
        MonoSingleton<GameGlobal>.Instance.RefreshSoundState();
        AudioController.SetCategoryVolume("SFX", PlayerPrefs.GetFloat(PlayerPrefsKey.SOUND_SFX, 1));
    }

    public void OnToggle_OffSFX()
    {
        Debug.Log("OnToggle_OffSFX()");

        _uiSFXButton_On.SetActive(false);
        _uiSFXButton_Off.SetActive(true);
        PlayerPrefs.SetFloat(PlayerPrefsKey.SOUND_SFX, 0);
        MonoSingleton<GameGlobal>.Instance.RefreshSoundState();
        AudioController.SetCategoryVolume("SFX", PlayerPrefs.GetFloat(PlayerPrefsKey.SOUND_SFX, 1));
    }

    public void OnClick_Restore()
    {
        Debug.Log("OnClick_Restore()");
        // The no-ads button is refreshed once the restore request reports back, whatever the
        // success flag says.
        MonoSingleton<IAPManager>.Instance.RequestItemListOfNotConsumed(success => MonoSingleton<InGameManager>.Instance.RefreshNoAdsButton());
    }

    public void OnClick_Review()
    {
        Debug.Log("OnClick_Review()");
        AudioController.Play("SFX_UI_Button_Common");

        MonoSingleton<InGameManager>.Instance.Review();
    }

    public void OnClick_Facebook()
    {
        Debug.Log("OnClick_Facebook()");
        AudioController.Play("SFX_UI_Button_Common");

        MonoSingleton<InGameManager>.Instance.Facebook_Page();
    }

    public void OnClick_Youtube()
    {
        Debug.Log("OnClick_Youtube()");
        AudioController.Play("SFX_UI_Button_Common");

        MonoSingleton<InGameManager>.Instance.Youtube_Page();
    }

    public void OnClick_PrivacyPolicy()
    {
        Debug.Log("OnClick_PrivacyPolicy()");
        AudioController.Play("SFX_UI_Button_Common");

        Application.OpenURL(Constants.URL_PRIVACY_POLICY);
    }

    public void OnClick_Back()
    {
        Debug.Log("OnClick_Back()");
        AudioController.Play("SFX_UI_Button_Common");

        Close();
    }

    public void OnClick_Tutorial()
    {
        Debug.Log("OnClick_Tutorial()");

        // The tutorial is created under the main UI camera's object and destroys itself when
        // closed.
        NGUITools.AddChild(UICamera.mainCamera.gameObject, Resources.Load("Prefab/UI/UI_Tutorial") as GameObject);

    }

    protected override void DoOpen()
    {
    }

    protected override void DoClose()
    {
        // Closing resets Time.timeScale to 1, so game time runs normally after leaving settings.
        Time.timeScale = 1;
    }
}
