/*
 * Routes gameplay, gold and sharing events to Toast Analytics, and some milestones to Singular and
 * Facebook, through one public entry point. Start creates the shared string builder and then runs
 * Initialize. Initialize starts the Toast SDK, records activation, reads the country code and
 * fires the app-start event. CustomEvent refreshes the cached best and current level and then
 * finds a private handler by name through reflection, so each handler reports the levels read just
 * before it runs. One-time milestones are stored in PlayerPrefs as 0/1 flags, mostly keyed by
 * their own parameter string, so they survive restarts.
 */
using Toast.Gamebase;
using UnityEngine;

public class AnalyticsManager : MonoSingleton<AnalyticsManager>
{
    /// <summary>
    /// Reused by OnGamePlay_CharacterPlay to build its label. Start creates it before Initialize
    /// sets the Toast flag, so no handler can run before it exists.
    /// </summary>
    private System.Text.StringBuilder _stringBuilder;
    #region TOAST_ANALYTICS
    public const string TOAST_APP_KEY = "YOUR_TOAST_APP_KEY";
    public const string TOAST_COMPANY_ID = "YOUR_TOAST_COMPANY_ID";
    
    /// <summary>
    /// Set only from the Toast SDK init result. While it is false, CustomEvent drops every event.
    /// </summary>
    private bool _isInitialized_Toast = false;

    #endregion TOAST_ANALYTICS

    private const string CATEGORY_GAMEPLAY = "Game_Play";
    private const string CATEGORY_GOLD = "Gold";
    private const string CATEGORY_OPTION = "Option";

    private const string EVENT_GAMEPLAY_FIRST_PLAY = "First Play";
    private const string EVENT_GAMEPLAY_PLAY_TOTAL = "Play Total";
    private const string EVENT_GAMEPLAY_NU_PLAY = "NU_Play";
    private const string EVENT_GAMEPLAY_SCORE = "NEW_Score";
    private const string EVENT_GAMEPLAY_PLAY_CAT = "Play Cat";

    private const string EVENT_GOLD_USE = "Use";
    private const string EVENT_GOLD_GET = "Get";

    private const string EVENT_OPTION_VIRAL = "Viral";

    private const string PARAM_GAMEPLAY_AppStart_Only = "1. App Start";
    private const string PARAM_GAMEPLAY_InLobby_Only = "2. InLobby";
    private const string PARAM_GAMEPLAY_Play_Only = "3. Play";
    private const string PARAM_GAMEPLAY_Restart_Only = "4. Restart";
    private const string PARAM_GAMEPLAY_Real_Play = "Real_Play";
    private const string PARAM_GAMEPLAY_Play = "Play";
    private const string PARAM_GAMEPLAY_Restart = "Restart";
    private const string PARAM_GAMEPLAY_FreeRewardCount = "Free Reward_count";
    private const string PARAM_GAMEPLAY_Play_1_Only = "Play_1st";
    private const string PARAM_GAMEPLAY_Play_3_Only = "Play_3rd";
    private const string PARAM_GAMEPLAY_Play_5_Only = "Play_5rd";
    private const string PARAM_GAMEPLAY_Play_7_Only = "Play_7rd";
    private const string PARAM_GAMEPLAY_Play_10_Only = "Play_10rd";
    private const string PARAM_GAMEPLAY_PlayScore = "Play_Score";
    private const string PARAM_GAMEPLAY_PlayBestScore = "Play_Best_Score";
    private const string PARAM_GAMEPLAY_ViralBestScore = "Viral_Best_Score";
    private const string PARAM_GAMEPLAY_CharacterPlay = "Character ";

    private const string PARAM_GOLD_CharacterPurchase = "Character purchase";
    private const string PARAM_GOLD_Gameplay = "Game play";
    private const string PARAM_GOLD_Ads = "Ads";
    private const string PARAM_GOLD_FreeReward = "FreeReward";

    private const string PARAM_VIRAL_RateUs_1 = "Rate Us_1";
    private const string PARAM_VIRAL_RateUs_2 = "Rate Us_2";
    private const string PARAM_VIRAL_Facebook = "Facebook";
    private const string PARAM_VIRAL_Ranking = "Ranking";
    private const string PARAM_VIRAL_Youtube = "Youtube";
    private const string PARAM_VIRAL_Share_1 = "Share_1";
    private const string PARAM_VIRAL_Share_2 = "Share_2";

    /// <summary>
    /// Copied from GameGlobal's user info on each CustomEvent call, so handlers send the level
    /// values current at dispatch time.
    /// </summary>
    private int _BEST_LEVEL;
    private int _CURRENT_LEVEL;

    /// <summary>
    /// Stays "Unknown" until Initialize reads it from the native plugin; it is sent with every
    /// traceEvent call.
    /// </summary>
    private string _countryCode = "Unknown";
    /// <summary>
    /// Sent as the value argument of most traceEvent calls. Initialize overwrites the initial 1
    /// with 0.
    /// </summary>
    private int _platformValue = 1;
    private string _appVersion = string.Empty;

    private void Start()
    {
        if (_stringBuilder == null)
        {
            _stringBuilder = new System.Text.StringBuilder();
        }
        Initialize();
    }

    private void Initialize()
    {
        _appVersion = Constants.CLIENT_VERSION;
        _platformValue = 0;

        // Initialize Toast Analytics
        Toast.Analytics.GameAnalytics.setDebugMode(true);
        // initializeSdk returns 0 on success. Initialize still runs the calls below when it fails,
        // but the flag then stops all later dispatch through CustomEvent.
        _isInitialized_Toast = (Toast.Analytics.GameAnalytics.initializeSdk(TOAST_APP_KEY, TOAST_COMPANY_ID, _appVersion, false) == 0);
        Custom.Debug.Log("Toast Analytics Initialize : " + _isInitialized_Toast);

        // Set USER ID
        Toast.Analytics.GameAnalytics.setUserId("User", false);

        // Send Data on Application Start
        Toast.Analytics.GameAnalytics.traceActivation();

        // Get Country Code
        _countryCode = BelneLor.NativePluginProxy.Instance.GetCountryCode();
        // App Start Event
        CustomEvent("OnGamePlay_AppStart", null);
    }

    /// <summary>
    /// methodName must exactly match a private instance method, and param must fit its parameters,
    /// e.g. CustomEvent("OnGold_Get_GamePlay", 50). An unknown name is ignored silently, and a
    /// mismatched argument list makes MethodInfo.Invoke throw. Public methods such as
    /// Gold_Acquisition cannot be reached here because only NonPublic methods are searched.
    /// </summary>
    public void CustomEvent(string methodName, params object[] param)
    {
        if (!_isInitialized_Toast)
        {
            return;
        }
        // Events are dropped, not queued, while there is no network connection.
        if (Gamebase.Network.GetNetworkType() == GamebaseNetworkType.TYPE_NOT)
        {
            return;
        }

        // Handlers read these fields rather than GameGlobal, so the fields must be refreshed
        // before the invoke.
        _BEST_LEVEL = GameGlobal.Instance._userInfo.bestLevel;
        _CURRENT_LEVEL = GameGlobal.Instance._userInfo.currentLevel;
        System.Reflection.MethodInfo method = GetType().GetMethod(methodName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        if (method != null)
        {
            method.Invoke(this, param);
        }
    }

    /// <summary>
    /// Sends the app-start first-play event once per install. The flag is set before the send, so a
    /// failed send is not repeated later.
    /// </summary>
    private void OnGamePlay_AppStart()
    {
        if (PlayerPrefs.GetInt(PARAM_GAMEPLAY_AppStart_Only, 0) == 0)
        {
            PlayerPrefs.SetInt(PARAM_GAMEPLAY_AppStart_Only, 1);
            Toast.Analytics.GameAnalytics.traceEvent(CATEGORY_GAMEPLAY, EVENT_GAMEPLAY_FIRST_PLAY, PARAM_GAMEPLAY_AppStart_Only, _countryCode, _platformValue, _BEST_LEVEL);
        }
    }

    /// <summary>
    /// Once-only lobby milestone, also forwarded to Singular and Facebook under the name
    /// 1st_InLobby.
    /// </summary>
    private void OnGamePlay_InLobby()
    {
        if (PlayerPrefs.GetInt(PARAM_GAMEPLAY_InLobby_Only, 0) == 0)
        {
            PlayerPrefs.SetInt(PARAM_GAMEPLAY_InLobby_Only, 1);
            Toast.Analytics.GameAnalytics.traceEvent(CATEGORY_GAMEPLAY, EVENT_GAMEPLAY_FIRST_PLAY, PARAM_GAMEPLAY_InLobby_Only, _countryCode, _platformValue, _BEST_LEVEL);
            
            // 싱귤러 서버 커스텀 이벤트 발송
            SingularSDK.Event("1st_InLobby");
            LogFacebookEvent("1st_InLobby");
        }
    }

    /// <summary>
    /// Counts every play in Play Total with the current level, then sends the once-only first-play
    /// milestone with the best level.
    /// </summary>
    private void OnGamePlay_Play()
    {
        Toast.Analytics.GameAnalytics.traceEvent(CATEGORY_GAMEPLAY, EVENT_GAMEPLAY_PLAY_TOTAL, PARAM_GAMEPLAY_Play, _countryCode, _platformValue, _CURRENT_LEVEL);

        if (PlayerPrefs.GetInt(PARAM_GAMEPLAY_Play_Only, 0) == 0)
        {
            PlayerPrefs.SetInt(PARAM_GAMEPLAY_Play_Only, 1);
            Toast.Analytics.GameAnalytics.traceEvent(CATEGORY_GAMEPLAY, EVENT_GAMEPLAY_FIRST_PLAY, PARAM_GAMEPLAY_Play_Only, _countryCode, _platformValue, _BEST_LEVEL);
            
            // 싱귤러 서버 커스텀 이벤트 발송
            SingularSDK.Event("1st_Play");
            LogFacebookEvent("1st_Play");
        }
    }

    /// <summary>
    /// Same pattern as OnGamePlay_Play, using the Restart counter and its own once-only flag.
    /// </summary>
    private void OnGamePlay_ReStart()
    {
        Toast.Analytics.GameAnalytics.traceEvent(CATEGORY_GAMEPLAY, EVENT_GAMEPLAY_PLAY_TOTAL, PARAM_GAMEPLAY_Restart, _countryCode, _platformValue, _CURRENT_LEVEL);

        if (PlayerPrefs.GetInt(PARAM_GAMEPLAY_Restart_Only, 0) == 0)
        {
            PlayerPrefs.SetInt(PARAM_GAMEPLAY_Restart_Only, 1);
            Toast.Analytics.GameAnalytics.traceEvent(CATEGORY_GAMEPLAY, EVENT_GAMEPLAY_FIRST_PLAY, PARAM_GAMEPLAY_Restart_Only, _countryCode, _platformValue, _BEST_LEVEL);
            
            // 싱귤러 서버 커스텀 이벤트 발송
            SingularSDK.Event("1st_Restart");
            LogFacebookEvent("1st_Restart");
        }
    }

    /// <summary>
    /// Records a free reward both as a gameplay count and as gold gained. The amount comes from
    /// TableManager._gameFactor.rewardValue and goes in the value slot where other gameplay events
    /// send the platform value.
    /// </summary>
    private void OnGamePlay_FreeRewardCount()
    {
        Toast.Analytics.GameAnalytics.traceEvent(CATEGORY_GAMEPLAY, EVENT_GAMEPLAY_PLAY_TOTAL, PARAM_GAMEPLAY_FreeRewardCount, _countryCode, _platformValue, _CURRENT_LEVEL);
        Toast.Analytics.GameAnalytics.traceEvent(CATEGORY_GOLD, EVENT_GOLD_GET, PARAM_GOLD_FreeReward, _countryCode, TableManager._gameFactor.rewardValue, _CURRENT_LEVEL);
        Gold_Acquisition("Gold Get FreeReward", TableManager._gameFactor.rewardValue);
    }

    /// <summary>
    /// Counts the play, sends a once-only Real_Play milestone, then advances the persistent play
    /// counter that drives the milestones below.
    /// </summary>
    private void OnGamePlay_NU_Play()
    {
        Toast.Analytics.GameAnalytics.traceEvent(CATEGORY_GAMEPLAY, EVENT_GAMEPLAY_PLAY_TOTAL, PARAM_GAMEPLAY_Real_Play, _countryCode, _platformValue, _CURRENT_LEVEL);

        if (PlayerPrefs.GetInt(PARAM_GAMEPLAY_Real_Play, 0) == 0)
        {
            PlayerPrefs.SetInt(PARAM_GAMEPLAY_Real_Play, 1);
            Toast.Analytics.GameAnalytics.traceEvent(CATEGORY_GAMEPLAY, EVENT_GAMEPLAY_FIRST_PLAY, PARAM_GAMEPLAY_Real_Play, _countryCode, _platformValue, _BEST_LEVEL);
        }

        // The counter is stored under the NU_Play event name. Once it exceeds 10 it is no longer
        // incremented, so it stops at 11.
        int nu_count = PlayerPrefs.GetInt(EVENT_GAMEPLAY_NU_PLAY, 0);
        if (nu_count > 10)
        {
            return;
        }

        nu_count++;
        PlayerPrefs.SetInt(EVENT_GAMEPLAY_NU_PLAY, nu_count);

        // Only counts 1, 3, 5, 7 and 10 send milestones. For example, the third call stores 3 and
        // sends Play_3rd, while the fourth stores 4 and sends nothing. Each milestone also has its
        // own flag, so it fires at most once even if the counter is reset.
        switch (nu_count)
        {
            case 1:
                if (PlayerPrefs.GetInt(PARAM_GAMEPLAY_Play_1_Only, 0) == 0)
                {
                    PlayerPrefs.SetInt(PARAM_GAMEPLAY_Play_1_Only, 1);
                    Toast.Analytics.GameAnalytics.traceEvent(CATEGORY_GAMEPLAY, EVENT_GAMEPLAY_NU_PLAY, PARAM_GAMEPLAY_Play_1_Only, _countryCode, _platformValue, _BEST_LEVEL);
                    
                    // 싱귤러 서버 커스텀 이벤트 발송
                    SingularSDK.Event(PARAM_GAMEPLAY_Play_1_Only);
                    LogFacebookEvent(PARAM_GAMEPLAY_Play_1_Only);
                }
            break;
            case 3:
                if (PlayerPrefs.GetInt(PARAM_GAMEPLAY_Play_3_Only, 0) == 0)
                {
                    PlayerPrefs.SetInt(PARAM_GAMEPLAY_Play_3_Only, 1);
                    Toast.Analytics.GameAnalytics.traceEvent(CATEGORY_GAMEPLAY, EVENT_GAMEPLAY_NU_PLAY, PARAM_GAMEPLAY_Play_3_Only, _countryCode, _platformValue, _BEST_LEVEL);
                    
                    // 싱귤러 서버 커스텀 이벤트 발송
                    SingularSDK.Event(PARAM_GAMEPLAY_Play_3_Only);
                    LogFacebookEvent(PARAM_GAMEPLAY_Play_3_Only);
                }
            break;
            case 5:
                if (PlayerPrefs.GetInt(PARAM_GAMEPLAY_Play_5_Only, 0) == 0)
                {
                    PlayerPrefs.SetInt(PARAM_GAMEPLAY_Play_5_Only, 1);
                    Toast.Analytics.GameAnalytics.traceEvent(CATEGORY_GAMEPLAY, EVENT_GAMEPLAY_NU_PLAY, PARAM_GAMEPLAY_Play_5_Only, _countryCode, _platformValue, _BEST_LEVEL);
                    
                    // 싱귤러 서버 커스텀 이벤트 발송
                    SingularSDK.Event(PARAM_GAMEPLAY_Play_5_Only);
                    LogFacebookEvent(PARAM_GAMEPLAY_Play_5_Only);
                }
            break;
            case 7:
                if (PlayerPrefs.GetInt(PARAM_GAMEPLAY_Play_7_Only, 0) == 0)
                {
                    PlayerPrefs.SetInt(PARAM_GAMEPLAY_Play_7_Only, 1);
                    Toast.Analytics.GameAnalytics.traceEvent(CATEGORY_GAMEPLAY, EVENT_GAMEPLAY_NU_PLAY, PARAM_GAMEPLAY_Play_7_Only, _countryCode, _platformValue, _BEST_LEVEL);
                    
                    // 싱귤러 서버 커스텀 이벤트 발송
                    SingularSDK.Event(PARAM_GAMEPLAY_Play_7_Only);
                    LogFacebookEvent(PARAM_GAMEPLAY_Play_7_Only);
                }
            break;
            case 10:
                if (PlayerPrefs.GetInt(PARAM_GAMEPLAY_Play_10_Only, 0) == 0)
                {
                    PlayerPrefs.SetInt(PARAM_GAMEPLAY_Play_10_Only, 1);
                    Toast.Analytics.GameAnalytics.traceEvent(CATEGORY_GAMEPLAY, EVENT_GAMEPLAY_NU_PLAY, PARAM_GAMEPLAY_Play_10_Only, _countryCode, _platformValue, _BEST_LEVEL);
                    
                    // 싱귤러 서버 커스텀 이벤트 발송
                    SingularSDK.Event(PARAM_GAMEPLAY_Play_10_Only);
                    LogFacebookEvent(PARAM_GAMEPLAY_Play_10_Only);
                }
            break;
        }
    }

    private void OnGamePlay_PlayScore()
    {
        Toast.Analytics.GameAnalytics.traceEvent(CATEGORY_GAMEPLAY, EVENT_GAMEPLAY_SCORE, PARAM_GAMEPLAY_PlayScore, _countryCode, _platformValue, _CURRENT_LEVEL);

        // Firststep goes only to Singular, once per install.
        if (PlayerPrefs.GetInt("Firststep", 0) == 0)
        {
            PlayerPrefs.SetInt("Firststep", 1);
            SingularSDK.Event("Firststep");
        }
    }

    private void OnGamePlay_BestScore()
    {
        Toast.Analytics.GameAnalytics.traceEvent(CATEGORY_GAMEPLAY, EVENT_GAMEPLAY_SCORE, PARAM_GAMEPLAY_PlayBestScore, _countryCode, _platformValue, _BEST_LEVEL);
    }

    /// <summary>
    /// Builds the label from the prefix, id and suffix; for example, id 3 gives "Character 3 Play".
    /// Setting Length to 0 clears text left by the previous call.
    /// </summary>
    private void OnGamePlay_CharacterPlay(int characterId)
    {
        _stringBuilder.Length = 0;
        _stringBuilder.Append(PARAM_GAMEPLAY_CharacterPlay);
        _stringBuilder.Append(characterId.ToString());
        _stringBuilder.Append(" Play");
        Toast.Analytics.GameAnalytics.traceEvent(CATEGORY_GAMEPLAY, EVENT_GAMEPLAY_PLAY_CAT, _stringBuilder.ToString(), _countryCode, _platformValue, _BEST_LEVEL);
    }

    /// <summary>
    /// Gold handlers send the gold amount in the value slot, then record a money consumption or
    /// acquisition with the same amount.
    /// </summary>
    private void OnGold_Use_PurchaseCharacter(int goldCount)
    {
        Toast.Analytics.GameAnalytics.traceEvent(CATEGORY_GOLD, EVENT_GOLD_USE, PARAM_GOLD_CharacterPurchase, _countryCode, goldCount, _CURRENT_LEVEL);
        Gold_Consumption("Gold Use Character Purchase", goldCount);
    }

    private void OnGold_Get_GamePlay(int goldCount)
    {
        Toast.Analytics.GameAnalytics.traceEvent(CATEGORY_GOLD, EVENT_GOLD_GET, PARAM_GOLD_Gameplay, _countryCode, goldCount, _CURRENT_LEVEL);
        Gold_Acquisition("Gold Get GamePlay", goldCount);
    }

    private void OnGold_Get_RewardVideo(int goldCount)
    {
        Toast.Analytics.GameAnalytics.traceEvent(CATEGORY_GOLD, EVENT_GOLD_GET, PARAM_GOLD_Ads, _countryCode, goldCount, _CURRENT_LEVEL);
        Gold_Acquisition("Gold Get Ads", goldCount);
    }

    private void OnOption_Viral_Rate_1()
    {
        Toast.Analytics.GameAnalytics.traceEvent(CATEGORY_OPTION, EVENT_OPTION_VIRAL, PARAM_VIRAL_RateUs_1, _countryCode, _platformValue, _BEST_LEVEL);
    }

    private void OnOption_Viral_Rate_2()
    {
        Toast.Analytics.GameAnalytics.traceEvent(CATEGORY_OPTION, EVENT_OPTION_VIRAL, PARAM_VIRAL_RateUs_2, _countryCode, _platformValue, _BEST_LEVEL);
    }

    /// <summary>
    /// Facebook and Youtube sharing first log a Viral_Best_Score event with the best level, then
    /// the viral event.
    /// </summary>
    private void OnOption_Viral_Facebook()
    {
        Toast.Analytics.GameAnalytics.traceEvent(CATEGORY_GAMEPLAY, EVENT_GAMEPLAY_SCORE, PARAM_GAMEPLAY_ViralBestScore, _countryCode, _platformValue, _BEST_LEVEL);
        Toast.Analytics.GameAnalytics.traceEvent(CATEGORY_OPTION, EVENT_OPTION_VIRAL, PARAM_VIRAL_Facebook, _countryCode, _platformValue, _BEST_LEVEL);
    }

    private void OnOption_Viral_Ranking()
    {
        Toast.Analytics.GameAnalytics.traceEvent(CATEGORY_OPTION, EVENT_OPTION_VIRAL, PARAM_VIRAL_Ranking, _countryCode, _platformValue, _BEST_LEVEL);
    }

    private void OnOption_Viral_Youtube()
    {
        Toast.Analytics.GameAnalytics.traceEvent(CATEGORY_GAMEPLAY, EVENT_GAMEPLAY_SCORE, PARAM_GAMEPLAY_ViralBestScore, _countryCode, _platformValue, _BEST_LEVEL);
        Toast.Analytics.GameAnalytics.traceEvent(CATEGORY_OPTION, EVENT_OPTION_VIRAL, PARAM_VIRAL_Youtube, _countryCode, _platformValue, _BEST_LEVEL);
    }

    private void OnOption_Viral_Share_1()
    {
        Toast.Analytics.GameAnalytics.traceEvent(CATEGORY_OPTION, EVENT_OPTION_VIRAL, PARAM_VIRAL_Share_1, _countryCode, _platformValue, _BEST_LEVEL);
    }

    private void OnOption_Viral_Share_2()
    {
        Toast.Analytics.GameAnalytics.traceEvent(CATEGORY_OPTION, EVENT_OPTION_VIRAL, PARAM_VIRAL_Share_2, _countryCode, _platformValue, _BEST_LEVEL);
    }

    /// <summary>
    /// Each of these three hooks sends a once-per-install event to one service only: Singular for
    /// 1st_Other, and Facebook for 1st_Home and 1st_InGame.
    /// </summary>
    private void OnResult_Button_Click()
    {
        if (PlayerPrefs.GetInt("1st_Other", 0) == 0)
        {
            PlayerPrefs.SetInt("1st_Other", 1);
            SingularSDK.Event("1st_Other");
        }
    }

    private void OnResult_Home_Click()
    {
        if (PlayerPrefs.GetInt("1st_Home", 0) == 0)
        {
            PlayerPrefs.SetInt("1st_Home", 1);
            LogFacebookEvent("1st_Home");
        }
    }

    private void OnInGameToLobby()
    {
        if (PlayerPrefs.GetInt("1st_InGame", 0) == 0)
        {
            PlayerPrefs.SetInt("1st_InGame", 1);
            LogFacebookEvent("1st_InGame");
        }
    }

    /// <summary>
    /// Reward ad show and finish go to Singular on every call, with no flags.
    /// </summary>
    private void OnAds_Reward_Show()
    {
        SingularSDK.Event("Reward_AD1");
    }

    private void OnAds_Reward_Finish()
    {
        SingularSDK.Event("Reward_AD1_Finish");
    }

    /// <summary>
    /// Being public, this can be called directly, which skips CustomEvent's initialization and
    /// network checks. It sends _CURRENT_LEVEL as last refreshed by CustomEvent, with a fixed "1"
    /// as the second argument.
    /// </summary>
    public void Gold_Consumption(string usageCode, int goldCount)
    {
        Toast.Analytics.GameAnalytics.traceMoneyConsumption(usageCode, "1", goldCount, _CURRENT_LEVEL);
    }

    public void Gold_Acquisition(string usageCode, int goldCount)
    {
        Toast.Analytics.GameAnalytics.traceMoneyAcquisition(usageCode, "1", goldCount, _CURRENT_LEVEL);
    }

    /// <summary>
    /// valueToSum defaults to 0 and no parameters are attached; every call in this class uses the
    /// default.
    /// </summary>
    private void LogFacebookEvent(string eventName, float valueToSum = 0)
    {
        Facebook.Unity.FB.LogAppEvent(eventName, valueToSum: valueToSum, parameters: null);
    }


    /// <summary>
    /// Unity passes true when the app pauses and false when it resumes. These calls bracket
    /// sessions in the same way as the traceActivation call in Initialize.
    /// </summary>
    private void OnApplicationPause(bool status)
    {
        if (status)
        {
            // Send Data on Application Pause
            Toast.Analytics.GameAnalytics.traceDeactivation();
        }
        else
        {
            // Send Data on Application Resume
            Toast.Analytics.GameAnalytics.traceActivation();
        }
    }
}
