/*
 * End-of-run result panel. Init slides the panel in, fills in level, best score, run score and
 * coins, places the minimap marker, reports the best score to the platform leaderboard, may show
 * an interstitial and re-arms the one-time reward-video button. Restart slides the panel back out;
 * OnTweenPositionEnd then sees the closing flag, hides the panel and restarts the game. During the
 * reward-video flow, the root's waiting overlay stays visible until the ad manager calls back.
 */
using System.Text;
using UnityEngine;

public class UI_Result : MonoBehaviour
{
    private StringBuilder _stringBuilder = null;

    private UIRoot_InGame _uiRoot = null;
    private ShareCamera _shareCamera;

    public UI_MiniMap _uiMiniMap;

    public TweenPosition _tweenPosition;

    public UILabel _uiLevelCount = null;
    public UILabel _uiBestScore = null;
    public UILabel _uiPlayScore = null;
    public UILabel _uiPlayGold = null;

    public GameObject _uiNewIcon = null;
    public GameObject _uiNoAdsButton = null;
    public GameObject _rewardEnableButton;
    public GameObject _rewardDisableButton;

    /// <summary>
    /// True after Init and false after OnClick_ReStart. It tells OnTweenPositionEnd whether the
    /// tween that just finished was opening or closing the panel.
    /// </summary>
    private bool _isOpen = false;

    public void Init()
    {
        if (_stringBuilder == null)
        {
            _stringBuilder = new StringBuilder();
        }

        _uiNewIcon.SetActive(PlayerPrefs.GetInt("UnlockCharacter", 0) == 1);

        _isOpen = true;
        _tweenPosition.PlayForward();
                
        if (_uiRoot == null)
        {
            _uiRoot = GetComponentInParent<UIRoot_InGame>();
        }

        // One builder is reused for every label, cleared by setting Length to 0.
        _stringBuilder.Length = 0;
        _stringBuilder.Append("LEVEL ");
        _stringBuilder.Append(MonoSingleton<GameGlobal>.Instance._userInfo.currentLevel.ToString());
        _uiLevelCount.text = _stringBuilder.ToString();

        _stringBuilder.Length = 0;
        _stringBuilder.Append(MonoSingleton<GameGlobal>.Instance._userInfo.bestScore.ToString());
        _stringBuilder.Append("m");
        _uiBestScore.text = _stringBuilder.ToString();

        _stringBuilder.Length = 0;
        _stringBuilder.Append(MonoSingleton<InGameManager>.Instance.GetScoreCount().ToString());
        _stringBuilder.Append("m");
        _uiPlayScore.text = _stringBuilder.ToString();
        _uiPlayGold.text = MonoSingleton<InGameManager>.Instance.GetCoinCount().ToString();

        _uiMiniMap.SetData();

        SetLeaderboard();

        ShowInterstitial();

        // Re-arms the reward-video button for each new result.
        _rewardEnableButton.SetActive(true);
        _rewardDisableButton.SetActive(false);
        RefreshNoAdsButton();
    }

    private void SetLeaderboard()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            // Runs only for an authenticated local user. The callback uses the shared builder only
            // to write a log line.
            UnityEngine.Social.ReportScore(MonoSingleton<GameGlobal>.Instance._userInfo.bestScore, Constants.SOCIAL_LEADERBOARD_ID, success => {
                _stringBuilder.Length = 0;
                _stringBuilder.Append("ReportScore : ");
                _stringBuilder.Append(success.ToString());
                _stringBuilder.Append(" / Score : ");
                _stringBuilder.Append(MonoSingleton<GameGlobal>.Instance._userInfo.bestScore.ToString());
                Custom.Debug.Log(_stringBuilder.ToString());
            });
        }
    }

    private void ShowInterstitial()
    {
        // Shows an interstitial once the play count reaches adsInterstitialCount from the game
        // factor table, then resets the count.
        if(MonoSingleton<InGameManager>.Instance.GetPlayCount() >= TableManager._gameFactor.adsInterstitialCount)
        {
            MonoSingleton<AdsManager>.Instance.ShowInterstitial();
            MonoSingleton<InGameManager>.Instance.ResetPlayCount();
        }
    }

    public void RefreshNoAdsButton()
    {
        _uiNoAdsButton.SetActive(MonoSingleton<GameGlobal>.Instance._userInfo.ownedNoAds == 0);
    }

    public void OnClick_Home()
    {
        Custom.Debug.Log("OnClick_Home()");
        AudioController.Play("SFX_UI_Button_Common");
        MonoSingleton<AnalyticsManager>.Instance.CustomEvent("OnResult_Home_Click");
        BottomButtonClick();

        _uiRoot.GotoLobbyScene();
    }

    public void OnClick_NoAds()
    {
        Custom.Debug.Log("OnClick_NoAds()");
        AudioController.Play("SFX_UI_Button_Common");
        MonoSingleton<InGameManager>.Instance.NoAdsPurchase();

    }

    public void OnClick_Ranking()
    {
        Custom.Debug.Log("OnClick_Ranking()");
        AudioController.Play("SFX_UI_Button_Common");
        BottomButtonClick();

        MonoSingleton<InGameManager>.Instance.Leaderboard();
    }

    public void OnClick_Review()
    {
        Custom.Debug.Log("OnClick_Review()");
        AudioController.Play("SFX_UI_Button_Common");
        BottomButtonClick();

        MonoSingleton<InGameManager>.Instance.Review();
    }

    public void OnClick_Settings()
    {
        Custom.Debug.Log("OnClick_Settings()");
        AudioController.Play("SFX_UI_Button_Common");

        _uiRoot.ShowSettingsUI();
    }

    public void OnClick_ReStart()
    {
        AudioController.Play("SFX_UI_Button_Common");
        _isOpen = false;
        _tweenPosition.PlayReverse();
    }

    public void OnClick_RewardAds()
    {
        Custom.Debug.Log("OnClick_RewardAds()");
        AudioController.Play("SFX_UI_Button_Common");

        _uiRoot.ShowWaitingUI(true);
        // OnFinished_RewardAds runs when the ad manager reports back, whether the ad succeeded or
        // failed.
        MonoSingleton<AdsManager>.Instance.RequestReward(OnFinished_RewardAds);
    }

    private void OnFinished_RewardAds(bool success)
    {
        Custom.Debug.Log("OnFinished_RewardAds : " + success);
        _uiRoot.ShowWaitingUI(false);

        // The buttons swap whether or not the ad succeeded, so the reward can be tried only once
        // per result.
        _rewardEnableButton.SetActive(false);
        _rewardDisableButton.SetActive(true);

        if (success)
        {
            // coinValue is the run's coin count read before SetCoin. That same amount is added to
            // user gold and saved, while the label is re-read after SetCoin.
            int coinValue = MonoSingleton<InGameManager>.Instance.GetCoinCount();
            MonoSingleton<InGameManager>.Instance.SetCoin(coinValue);
            _uiPlayGold.text = MonoSingleton<InGameManager>.Instance.GetCoinCount().ToString();

            MonoSingleton<GameGlobal>.Instance._userInfo.gold += coinValue;
            MonoSingleton<GameGlobal>.Instance.SaveUserInfo();

            MonoSingleton<AnalyticsManager>.Instance.CustomEvent("OnGold_Get_RewardVideo", coinValue);
        }
    }


    public void OnTweenPositionEnd()
    {
        // This also fires after the opening tween, and _isOpen being false is what marks the end
        // of the closing one.
        if (!_isOpen)
        {
            gameObject.SetActive(false);
            MonoSingleton<InGameManager>.Instance.RestartGame();
        }
    }

    // 결과창 넘어가기 전 버튼 누를시 이벤트 발생
    private void BottomButtonClick()
    {
        MonoSingleton<AnalyticsManager>.Instance.CustomEvent("OnResult_Button_Click");
    }

    public void OnClick_Share()
    {
        AudioController.Play("SFX_UI_Button_Common");
        MonoSingleton<AnalyticsManager>.Instance.CustomEvent("OnOption_Viral_Share_1");
        BottomButtonClick();

        // The share camera is looked up once, as the first child of the UIRootShareCamera object,
        // and then cached.
        if (_shareCamera == null)
        {
            var getGameObject = GameObject.Find("UIRootShareCamera");
            _shareCamera = getGameObject.transform.GetChild(0).GetComponent<ShareCamera>();
        }
        _shareCamera.Open();
    }
}
