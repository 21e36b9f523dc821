/*
 * Lobby screen. Start caches the parent UIRoot_Lobby, initializes the level picker, remembers the
 * selected character and shows the new-character badge based on the UnlockCharacter pref.
 * RefreshUI redraws gold, the selected character's lobby image and the no-ads button from global
 * user info, and other popups call it after changing those values. Button handlers play a sound
 * and forward to the root or to the InGameManager singleton.
 */
using UnityEngine;

public class UI_Lobby : MonoBehaviour
{
    private UIRoot_Lobby _uiRoot = null;

    public GameObject _startButton;
    public GameObject _uiNoAdsButton;
    public GameObject _uiNewIcon;

    public UI_LevelSelect _uiLevelSelect = null;

    public UILabel _goldCount = null;
    
    public UI2DSprite _characterImage;

    /// <summary>
    /// Selected id recorded at Start. OnClick_Start compares against it so the character-play event
    /// is sent only when the selection changed.
    /// </summary>
    private int _prevCharacterId = 0;

    // Start is called before the first frame update
    void Start()
    {
        _uiRoot = GetComponentInParent<UIRoot_Lobby>();
        _uiLevelSelect.Init();

        _prevCharacterId = MonoSingleton<GameGlobal>.Instance._userInfo.selectedCharacterId;

        _uiNewIcon.SetActive(PlayerPrefs.GetInt("UnlockCharacter", 0) == 1);
    }

    public void RefreshUI()
    {
        CharacterData characterData = TableManager._characterTable.GetDataFromId(MonoSingleton<GameGlobal>.Instance._userInfo.selectedCharacterId);

        _goldCount.text = MonoSingleton<GameGlobal>.Instance._userInfo.gold.ToString();
        // Lobby art is loaded from Image/Character_Lobby/ plus the table row's imageName.
        _characterImage.sprite2D = Resources.Load<Sprite>("Image/Character_Lobby/" + characterData.imageName);
        RefreshNoAdsButton();
    }

    public void RefreshNoAdsButton()
    {
        // The button is shown only while ownedNoAds is 0.
        _uiNoAdsButton.SetActive(MonoSingleton<GameGlobal>.Instance._userInfo.ownedNoAds == 0);
    }

    public void OnClick_Start()
    {
        AudioController.Play("SFX_UI_Button_Common");

        if (MonoSingleton<GameGlobal>.Instance._userInfo.selectedCharacterId != _prevCharacterId)
        {
            MonoSingleton<AnalyticsManager>.Instance.CustomEvent("OnGamePlay_CharacterPlay", MonoSingleton<GameGlobal>.Instance._userInfo.selectedCharacterId);
        }
        MonoSingleton<AnalyticsManager>.Instance.CustomEvent("OnInGameToLobby");

        _uiRoot.GotoInGameScene();
    }

    public void OnClick_NoAds()
    {
        Debug.Log("OnClick_NoAds()");
        AudioController.Play("SFX_UI_Button_Common");
        MonoSingleton<InGameManager>.Instance.NoAdsPurchase();

    }

    public void OnClick_Ranking()
    {
        Debug.Log("OnClick_Ranking()");
        AudioController.Play("SFX_UI_Button_Common");

        MonoSingleton<InGameManager>.Instance.Leaderboard();
    }

    public void OnClick_Facebook()
    {
        Debug.Log("OnClick_Facebook()");
        AudioController.Play("SFX_UI_Button_Common");

        MonoSingleton<InGameManager>.Instance.Facebook_Page();
    }

    public void OnClick_Review()
    {
        Debug.Log("OnClick_Review()");
        AudioController.Play("SFX_UI_Button_Common");


        MonoSingleton<InGameManager>.Instance.Review();
    }

    public void OnClick_Settings()
    {
        Debug.Log("OnClick_Settings()");
        AudioController.Play("SFX_UI_Button_Common");

        _uiRoot.ShowSettingsUI();
    }

    public void OnClick_CharacterPopup()
    {
        Debug.Log("OnClick_CharacterPopup()");
        AudioController.Play("SFX_UI_Button_Common");

        _uiRoot.ShowCharacterUI();
        // Opening the character popup clears the stored badge flag and hides the badge, so later
        // Start calls keep it hidden until the flag is set to 1 again.
        PlayerPrefs.SetInt("UnlockCharacter", 0);
        _uiNewIcon.SetActive(false);
    }
}
