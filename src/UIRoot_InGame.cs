/*
 * Drives the in-game HUD and popups. Awake runs the base InitComponents. Start registers this root
 * with InGameManager and collects the tweeners on the level label. Init shows the HUD and fills
 * the coin, score and level text from InGameManager and GameGlobal. RefreshLevelUp updates the
 * level text and enables the level tweeners, and a coroutine turns them off after 3 seconds and
 * resets the label's scale and color.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using Pixel;

[RequireComponent(typeof(UIRoot))]
public class UIRoot_InGame : UIRoot_Base
{
    //UI popup
    public UI_StartPopup _uiStartPopup;
    public UI_Result _uiResultPopup;
    public UI_Settings _uiSettingPopup;

    /// <summary>
    /// Created in Start and reused by GetStringText, so Init and the Refresh methods must run after
    /// Start.
    /// </summary>
    private StringBuilder _stringBuilder = null;

    /// <summary>
    /// Every UITweener on the level label, switched on and off together for the level-up effect.
    /// </summary>
    private UITweener[] _levelUptweens;

    public UIButton _puaseButton;
    public UISprite _goldIcon;
    public UILabel _goldLabel;
    public UILabel _currentScoreLabel;
    public UILabel _currentLevelLabel;

    public InGameScene _SceneOwner { get { return _sceneOwner as InGameScene; } }

    void Awake()
    {
		//일단 UIRoot_Base를 먼저 호출한다.
		InitComponents();
    }

	void Start () {
        if (_stringBuilder == null)
        {
            _stringBuilder = new StringBuilder();
        }

        // From Start on, InGameManager holds this root in _uiRoot.
        MonoSingleton<InGameManager>.Instance._uiRoot = this;

        _levelUptweens = _currentLevelLabel.gameObject.GetComponents<UITweener>();
	}
	
    public void Init()
    {
        ShowHUD(true);

        RefreshCoin();
        RefreshScore();
        _currentLevelLabel.text = GetStringText("Level ", MonoSingleton<GameGlobal>.Instance._userInfo.currentLevel.ToString());
    }

    public void ShowHUD(bool flag)
    {
        _goldIcon.enabled = flag;
        _goldLabel.enabled = flag;
        _currentScoreLabel.enabled = flag;
        _currentLevelLabel.enabled = flag;
        _puaseButton.gameObject.SetActive(flag);
    }

    public void ShowStartPopup()
    {
        _uiStartPopup.gameObject.SetActive(true);
    }

    public void ShowResultUI ()
    {
        // The HUD is hidden before the result popup is shown and initialized.
        ShowHUD(false);

        _uiResultPopup.gameObject.SetActive (true);
        _uiResultPopup.Init();
    }

    public void ShowSettingsUI()
    {
        _uiSettingPopup.Open();
    }

    public void RefreshCoin()
    {
        _goldLabel.text = MonoSingleton<InGameManager>.Instance.GetCoinCount().ToString();
    }

    public void RefreshScore()
    {
        // The score gets an "m" suffix, e.g. 120 becomes "120m".
        _currentScoreLabel.text = GetStringText(MonoSingleton<InGameManager>.Instance.GetScoreCount().ToString() , "m" );
    }

    public void RefreshLevelUp()
    {        
        _currentLevelLabel.text = GetStringText("Level ", MonoSingleton<GameGlobal>.Instance._userInfo.currentLevel.ToString());

        for (int i = 0; i < _levelUptweens.Length ; i++)
        {
            _levelUptweens[i].enabled = true;
        }

        StartCoroutine(DisableLevelUpEffect());
    }

    private IEnumerator DisableLevelUpEffect()
    {
        yield return new WaitForSeconds(3f);

        for (int i = 0; i < _levelUptweens.Length; i++)
        {
            _levelUptweens[i].enabled = false;
        }

        // The tweeners are only disabled, not rewound, so scale is set back to one and color to
        // FF6666 by hand.
        _currentLevelLabel.transform.localScale = Vector3.one;
        _currentLevelLabel.color = Utils.HexToColor("FF6666");
    }

    private string GetStringText(string text_1, string text_2)
    {
        // Setting Length to 0 empties the builder so it can be reused for the next label.
        _stringBuilder.Length = 0;
        _stringBuilder.Append(text_1);
        _stringBuilder.Append(text_2);

        return _stringBuilder.ToString();
    }

    public void GotoLobbyScene()
    {
        _SceneOwner.GotoLobbyScene();
    }

    public void OnClick_Pause()
    {
        Debug.Log("OnClick_Pause()");

        // A timeScale of 0 freezes time-scaled updates while settings are open; nothing in this
        // class sets it back.
        Time.timeScale = 0.0f;
        AudioController.Play("SFX_UI_Button_Common");
        ShowSettingsUI();
    }
}
