/*
 * Runs one play session as a state machine of INIT, READY, PLAYING and GAMEOVER, and holds the
 * session's coin and score totals. The scene's managers register themselves into the public
 * component fields from their own Start methods, and those fields must be set before StartManager
 * runs. INIT resets every manager and passes to READY on the next Update. PlayGame moves READY to
 * PLAYING, GameOver saves results and shows the result screen after one second, and RestartGame
 * returns to INIT. Option menu actions are also handled here: rating, leaderboard, social links
 * and the no-ads purchase.
 */
using UnityEngine;
using Debug = Custom.Debug;

public class InGameManager : MonoSingleton<InGameManager>
{
    public INGAME_STATE _inGameState;       // 인게임 상태

    #region ### components ###
    [HideInInspector] public UIRoot_InGame _uiRoot = null;                  // UIRoot_InGame
    [HideInInspector] public PlayerController _playerController = null;     // PlayerController
    [HideInInspector] public BoxManager _boxManager = null;                 // BoxManager
    [HideInInspector] public CameraManager _camManager = null;              // CameraManager
    [HideInInspector] public BackgroundManager _backgroundManager = null;   // BackgroundManager
    [HideInInspector] public PlayerObject _playerObject = null;             // 캐릭터 오브젝트
    #endregion

    #region ### Game 정보 ###
    public int _coinCount;  // 획득한 코인 수
    public int _scoreCount; // 획득한 Score
    private int _playCount; // 플레이 횟수

    #endregion

    private float _stateTime;      // 해당 상태 진행 중인 시간
    private int _deadBoxCount;     // 상자별 이동 거리
    private bool _isReview;        // 별점 남기기 위해 나갔는지

    #region ### InGameManager ###
    public void StartManager()
    {
        if(GameGlobal.Instance._userInfo.currentLevel == 1)
        {
            // Players at level 1 get the tutorial UI added under the UI camera.
            NGUITools.AddChild(_uiRoot._uiCamera.gameObject, Resources.Load("Prefab/UI/UI_Tutorial") as GameObject);
        }

        ChangeState(INGAME_STATE.INIT);
    }

    void Update()
    {
        switch (_inGameState)
        {
            case INGAME_STATE.INIT:
                {
                    // INIT's work is done inside ChangeState, so READY follows on the next frame.
                    ChangeState(INGAME_STATE.READY);
                    break;
                }

            case INGAME_STATE.READY:
                {
                    // 터치 하면 스타트
                    break;
                }

            case INGAME_STATE.PLAYING:
                {
                    break;
                }

            case INGAME_STATE.GAMEOVER:
                {
                    // Counts down the one-second timer set on entering GAMEOVER; the > 0 check
                    // makes the teardown run only once, on the frame the timer drops below zero.
                    if (_stateTime > 0f)
                    {
                        _stateTime -= Time.deltaTime;

                        if (_stateTime < 0f)
                        {
                            _playerObject.gameObject.SetActive(false);
                            _boxManager.gameObject.SetActive(false);
                            _camManager.EnableRenderTextureCamera(false);
                            
                            _uiRoot.ShowResultUI();
                        }
                    }
                    break;
                }
        }
    }

    // 상태 변경
    private void ChangeState(INGAME_STATE gameState)
    {
        Debug.Log(gameState, Color.magenta);

        switch (gameState)
        {
            case INGAME_STATE.INIT:
                {
                    // Reactivates the player and boxes that the previous GAMEOVER countdown hid,
                    // before their Init runs.
                    _playerObject.gameObject.SetActive(true);
                    _boxManager.gameObject.SetActive(true);
                    
                    _coinCount = 0;
                    _scoreCount = 0;
                    _uiRoot.Init();
                    _playerController.Init();
                    _boxManager.Init();
                    _backgroundManager.Init();
                    _camManager.Init();
                    _playerObject.Init();

                    break;
                }

            case INGAME_STATE.READY:
                {
                    _uiRoot.ShowStartPopup();
                    break;
                }

            case INGAME_STATE.PLAYING:
                {
                    _uiRoot.ShowHUD(true);
                    // The run begins with a forward jump of power 1 onto a base box.
                    _playerObject.PlayerJump_Forward(1, E_BOX_TYPE.BASE);
                    break;
                }

            case INGAME_STATE.GAMEOVER:
                {
                    _camManager.GameOver();
                    // Stops camera follow and shows the render-texture camera at the player's
                    // current height.
                    _camManager.EnableRenderTextureCamera(true, _playerObject.transform.position.y);
                    AnalyticsManager.Instance.CustomEvent("OnGold_Get_GamePlay", _coinCount);
                    // Score 및 Best Score 저장
                    if (GameGlobal.Instance._userInfo.bestScore < _scoreCount)
                    {
                        GameGlobal.Instance._userInfo.bestScore = _scoreCount;
                    }

                    // Best score and best level are only ever raised, and the best-score event
                    // fires only when the level record improves.
                    if(GameGlobal.Instance._userInfo.bestLevel < GameGlobal.Instance._userInfo.currentLevel)
                    {
                        GameGlobal.Instance._userInfo.bestLevel = GameGlobal.Instance._userInfo.currentLevel;
                        AnalyticsManager.Instance.CustomEvent("OnGamePlay_BestScore", null);
                    }

                    AnalyticsManager.Instance.CustomEvent("OnGamePlay_PlayScore", null);

                    // 플레이 당 획득한 코인 저장
                    GameGlobal.Instance._userInfo.gold += _coinCount;
                    // Saves the updated best records and the gold, which now includes this
                    // session's coins.
                    GameGlobal.Instance.SaveUserInfo();
                    // Starts the one-second delay that Update waits out before showing the result
                    // screen.
                    _stateTime = 1f;
                    break;
                }
        }
        // Set last, so during the entry actions above _inGameState still holds the previous state.
        _inGameState = gameState;
    }

    public void PlayGame()
    {
        // Ignored outside READY, so extra taps cannot restart a running game; only accepted starts
        // count toward _playCount.
        if (_inGameState == INGAME_STATE.READY)
        {
            _playCount++;
            ChangeState(INGAME_STATE.PLAYING);
        }
    }

    public void GameOver(int deadBoxCount)
    {
        // Kept for later reading through GetDeadBoxCount.
        _deadBoxCount = deadBoxCount;
        AudioController.Play("SFX_Dead");
        ChangeState(INGAME_STATE.GAMEOVER);
    }

    public void RestartGame()
    {
        AnalyticsManager.Instance.CustomEvent("OnGamePlay_ReStart", null);
        ChangeState(INGAME_STATE.INIT);
    }

    public void Success(int score)
    {
        // Scores and coins accumulate over the session and are zeroed only by the INIT state.
        _scoreCount += score;
        _uiRoot.RefreshScore();
    }

    public void SetCoin(int coinCount)
    {
        _coinCount += coinCount;
        _uiRoot.RefreshCoin();
    }

    public void LevelUp()
    {
        _uiRoot.RefreshLevelUp();
    }

    public int GetCoinCount()
    {
        return _coinCount;
    }

    public int GetScoreCount()
    {
        return _scoreCount;
    }

    public int GetPlayCount()
    {
        return _playCount;
    }

    public void ResetPlayCount()
    {
        _playCount = 0;
    }

    public int GetDeadBoxCount()
    {
        return _deadBoxCount;
    }
    #endregion
    
    #region ### 옵션 아이템 클릭 시 이벤트 ###
    public void Review()
    {
        AnalyticsManager.Instance.CustomEvent("OnOption_Viral_Rate_1", null);
        UI_Dialog.CreateSelect("GameRating", OnReview_Yes, OnReview_No);
    }

    private void OnReview_Yes()
    {
        AnalyticsManager.Instance.CustomEvent("OnOption_Viral_Rate_2", null);
        // The flag makes OnApplicationFocus show the RatingComplete alert once the player returns
        // from the store page.
        _isReview = true;
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.bwrun");
    }

    private void OnReview_No()
    {
        UI_Dialog.CreateAlert("BadRating");
    }

    void OnApplicationFocus(bool focus)
    {
        // Cleared before alerting so the alert appears only once per visit.
        if (focus && _isReview)
        {
            _isReview = false;
            UI_Dialog.CreateAlert_AutoDestroy("RatingComplete");
        }
    }

    public void Leaderboard()
    {
        AnalyticsManager.Instance.CustomEvent("OnOption_Viral_Ranking", null);
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            // Not signed in: sign in first, and OnLogined shows the board only if authentication
            // actually succeeded.
            GooglePlayGamesManager.Instance.Login(OnLogined);
        }
    }

    private void OnLogined(bool success)
    {
        // Checks the platform's authentication state rather than the success flag.
        if(Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
    }

    public void Facebook_Page()
    {
        AnalyticsManager.Instance.CustomEvent("OnOption_Viral_Facebook", null);
        Application.OpenURL(Constants.URL_FACEBOOK);
    }

    public void Youtube_Page()
    {
        AnalyticsManager.Instance.CustomEvent("OnOption_Viral_Youtube", null);
        Application.OpenURL(Constants.URL_YOUTUBE);
    }

    public void NoAdsPurchase()
    {
        IAPManager.Instance.RequestPurchase(Constants.IAP_NOADS_ID, OnPurchased_NoAds);
    }

    private void OnPurchased_NoAds(bool success)
    {
        if (success)
        {
            // Ownership is saved only on success, but the buttons are refreshed either way.
            GameGlobal.Instance._userInfo.ownedNoAds = 1;
            GameGlobal.Instance.SaveUserInfo();
        }
        RefreshNoAdsButton();
    }

    public void RefreshNoAdsButton()
    {
        // Either UI may be absent, so each is looked up and refreshed only if found.
        UI_Lobby uiLobby = FindObjectOfType<UI_Lobby>();
        if (uiLobby != null)
        {
            uiLobby.RefreshNoAdsButton();
        }
        UI_Result uiResult = FindObjectOfType<UI_Result>();
        if (uiResult != null)
        {
            uiResult.RefreshNoAdsButton();
        }
    }
    #endregion
}
