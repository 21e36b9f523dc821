/*
 * Drives banner, interstitial and rewarded ads through the ad SDK's Android calls from a scene
 * singleton. Start launches the Initialize coroutine, which waits until the SDK reports itself
 * initialized, loads the ad plugins and, for users whose ownedNoAds flag is 0, shows the banner
 * and requests the first interstitial. Start also subscribes handlers to the SDK's static events.
 * A dismissed or expired interstitial is requested again at once. A rewarded ad is shown as soon
 * as it loads, and the stored caller callback gets its result from the failure, expiry or close
 * handlers, with _rewardReceived carrying the reward event over to the close.
 */
using System.Collections;
using Pixel;
using UnityEngine;

public class AdsManager : MonoSingleton<AdsManager>
{
    /// <summary>
    /// The whole array goes to plugin loading in Initialize, but creating, requesting and showing
    /// use only element 0.
    /// </summary>
    private readonly string[] _unitIds_Banner = new string[]
    {
        "YOUR_BANNER_AD_UNIT_ID"
    };

    private readonly string[] _unitIds_Interstitial = new string[]
    {
        "YOUR_INTERSTITIAL_AD_UNIT_ID"
    };

    private readonly string[] _unitIds_Reward = new string[]
    {
        "YOUR_REWARDED_AD_UNIT_ID"
    };

    public delegate void OnRewardCallback(bool success);
    /// <summary>
    /// Set by RequestReward and invoked by the rewarded failure, expiry, play-failure and close
    /// handlers, so a later RequestReward replaces it and only the latest caller hears the result.
    /// </summary>
    private OnRewardCallback _onRewardCallback = null;
    /// <summary>
    /// Set by the reward event, then read and cleared on close, so a close with no reward event
    /// before it reports false.
    /// </summary>
    private bool _rewardReceived = false;

    private Color _debugColor = Color.cyan;
    
    private void Start()
    {
        // StartCoroutine runs Initialize up to its first yield right away, so InitializeSdk is
        // already called before these handlers are attached.
        StartCoroutine(Initialize());
        RegisterEventListener();
    }

    private IEnumerator Initialize()
    {
        MoPubBase.SdkConfiguration sdkConfig = new MoPubBase.SdkConfiguration {
            AdUnitId = _unitIds_Banner[0],
        };
        
        MoPubAndroid.InitializeSdk(sdkConfig);

        // WaitUntil re-checks the flag once per frame, so plugin loading and the first ads wait
        // until the SDK is ready.
        yield return new WaitUntil(() => MoPubAndroid.IsSdkInitialized);
        
        MoPubAndroid.LoadBannerPluginsForAdUnits(_unitIds_Banner);
        MoPubAndroid.LoadInterstitialPluginsForAdUnits(_unitIds_Interstitial);
		MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(_unitIds_Reward);

        //광고제거 확인 후 배너,전면 광고 출력
        if( MonoSingleton<GameGlobal>.Instance._userInfo.ownedNoAds == 0 ) {
            ShowBanner();
            RequestInterstitial();
        }
    }

    /// <summary>
	/// 배너광고 보여주기
	/// </summary>
    public void ShowBanner()
    {
        // This returns only on exactly 1, while Initialize shows ads only on exactly 0, so any
        // other flag value skips the first ads but still lets later calls through.
        if( MonoSingleton<GameGlobal>.Instance._userInfo.ownedNoAds == 1 ) return;
        Custom.Debug.Log("ShowBanner()");
        // The banner is created at bottom centre on each call, then made visible.
        MoPubAndroid.CreateBanner(_unitIds_Banner[0], MoPubBase.AdPosition.BottomCenter);
        MoPubAndroid.ShowBanner(_unitIds_Banner[0], true);
    }

    /// <summary>
	/// 전면광고 요청
	/// </summary>
    public void RequestInterstitial()
    {
        if( MonoSingleton<GameGlobal>.Instance._userInfo.ownedNoAds == 1 ) return;
        Custom.Debug.Log("RequestInterstitial()");
        MoPubAndroid.RequestInterstitialAd(_unitIds_Interstitial[0], string.Empty, string.Empty);
    }

    /// <summary>
	/// 전면광고 보여주기
	/// </summary>
    public void ShowInterstitial()
    {
        if( MonoSingleton<GameGlobal>.Instance._userInfo.ownedNoAds == 1 ) return;
        Custom.Debug.Log("ShowInterstitial()");
        // Shows whatever the last RequestInterstitial loaded. The dismissed and expired handlers
        // request the next one, so a new ad is normally ready for the following call.
        MoPubAndroid.ShowInterstitialAd(_unitIds_Interstitial[0]);
    }

    /// <summary>
	/// 보상형 광고 요청
	/// </summary>
    public void RequestReward(OnRewardCallback callback)
    {
        Custom.Debug.Log("RequestReward()");
        // The callback is stored before the request is made, because the load, failure and close
        // events that follow report through it. Unlike the other ad types, this does not check
        // ownedNoAds.
        _onRewardCallback = callback;
        MoPubAndroid.RequestRewardedVideo(_unitIds_Reward[0], null, null, null, 99999d, 99999d, null);
        
    }

    /// <summary>
	/// 보상형 광고 보여주기
	/// </summary>
    public void ShowReward()
    {
        Custom.Debug.Log("ShowReward()");
        // The loaded handler calls this automatically, so a caller of RequestReward does not need
        // to call it.
        MoPubAndroid.ShowRewardedVideo(_unitIds_Reward[0], null);
        
    }

    private void RegisterEventListener()
    {
        MoPubManager.OnSdkInitializedEvent += OnSdkInitializedEvent;
        MoPubManager.OnConsentStatusChangedEvent += OnConsentStatusChangedEvent;
        MoPubManager.OnConsentDialogLoadedEvent += OnConsentDialogLoadedEvent;
        MoPubManager.OnConsentDialogFailedEvent += OnConsentDialogFailedEvent;
        MoPubManager.OnConsentDialogShownEvent += OnConsentDialogShownEvent;
        
        // banner ad
        MoPubManager.OnAdLoadedEvent += OnAdLoadedEvent;
        MoPubManager.OnAdFailedEvent += OnAdFailedEvent;
        MoPubManager.OnAdClickedEvent += OnAdClickedEvent;
        MoPubManager.OnAdExpandedEvent += OnAdExpandedEvent;
        MoPubManager.OnAdCollapsedEvent += OnAdCollapsedEvent;
        
        // interstitial
        MoPubManager.OnInterstitialLoadedEvent += OnInterstitialLoadedEvent;
        MoPubManager.OnInterstitialFailedEvent += OnInterstitialFailedEvent;
        MoPubManager.OnInterstitialShownEvent += OnInterstitialShownEvent;
        MoPubManager.OnInterstitialClickedEvent += OnInterstitialClickedEvent;
        MoPubManager.OnInterstitialDismissedEvent += OnInterstitialDismissedEvent;
        MoPubManager.OnInterstitialExpiredEvent += OnInterstitialExpiredEvent;
        
        // reward ad
        MoPubManager.OnRewardedVideoLoadedEvent += OnRewardedVideoLoadedEvent;
        MoPubManager.OnRewardedVideoFailedEvent += OnRewardedVideoFailedEvent;
        MoPubManager.OnRewardedVideoExpiredEvent += OnRewardedVideoExpiredEvent;
        MoPubManager.OnRewardedVideoShownEvent += OnRewardedVideoShownEvent;
        MoPubManager.OnRewardedVideoClickedEvent += OnRewardedVideoClickedEvent;
        MoPubManager.OnRewardedVideoFailedToPlayEvent += OnRewardedVideoFailedToPlayEvent;
        MoPubManager.OnRewardedVideoReceivedRewardEvent += OnRewardedVideoReceivedRewardEvent;
        MoPubManager.OnRewardedVideoClosedEvent += OnRewardedVideoClosedEvent;
        MoPubManager.OnRewardedVideoLeavingApplicationEvent += OnRewardedVideoLeavingApplicationEvent;
    }

    /// <summary>
    /// Builds one log line from the three parts. For example, ("id1", "load banner", "timeout")
    /// gives "Failed to load banner ad unit id1: timeout". A null or empty error leaves off the
    /// colon part.
    /// </summary>
    private void AdFailed(string adUnitId, string action, string error)
    {
        string failedMessage = $"Failed to {action} ad unit {adUnitId}";
        if (!string.IsNullOrEmpty(error)) {
            failedMessage += ": " + error;
        }
        Custom.Debug.LogError(failedMessage);
    }

    private void OnSdkInitializedEvent(string adUnitId)
    {
        Custom.Debug.Log("OnSdkInitializedEvent: " + adUnitId, _debugColor);
    }

    private void OnConsentStatusChangedEvent(MoPubBase.Consent.Status oldStatus, 
        MoPubBase.Consent.Status newStatus, 
        bool canCollectPersonalInfo)
    {
        Custom.Debug.Log("OnConsetStatusChangedEvent: old=" + oldStatus + " new=" + newStatus + " personalInfoOk=" + canCollectPersonalInfo, _debugColor);
    }
    private void OnConsentDialogLoadedEvent()
    {
        Custom.Debug.Log("OnConsentDialogLoadedEvent: dialog loaded", _debugColor);
    }

    private void OnConsentDialogFailedEvent(string err)
    {
        Custom.Debug.Log("OnConsentDialogFailedEvent: error = " + err, _debugColor);
    }

    private void OnConsentDialogShownEvent()
    {
        Custom.Debug.Log("OnConsentDialogShownEvent: dialog shown", _debugColor);
    }

    #region BannerAdEvents

    private void OnAdLoadedEvent(string adUnitId, float height)
    {
        Custom.Debug.Log("OnAdLoadedEvent: " + adUnitId + " height: " + height, _debugColor);
    }

    private void OnAdFailedEvent(string adUnitId, string error)
    {
        AdFailed(adUnitId, "load banner", error);
    }

    private void OnAdClickedEvent(string adUnitId)
    {
        Custom.Debug.Log("OnAdClickedEvent: " + adUnitId, _debugColor);
    }

    private void OnAdExpandedEvent(string adUnitId)
    {
        Custom.Debug.Log("OnAdExpandedEvent: " + adUnitId, _debugColor);
    }

    private void OnAdCollapsedEvent(string adUnitId)
    {
        Custom.Debug.Log("OnAdCollapsedEvent: " + adUnitId, _debugColor);
    }

    #endregion
    
    #region InterstitialEvents

    private void OnInterstitialLoadedEvent(string adUnitId)
    {
        Custom.Debug.Log("OnInterstitialLoadedEvent: " + adUnitId, _debugColor);
    }

    private void OnInterstitialFailedEvent(string adUnitId, string error)
    {
        AdFailed(adUnitId, "load interstitial", error);
    }

    private void OnInterstitialShownEvent(string adUnitId)
    {
        Custom.Debug.Log("OnInterstitialShownEvent: " + adUnitId, _debugColor);
    }

    private void OnInterstitialClickedEvent(string adUnitId)
    {
        Custom.Debug.Log("OnInterstitialClickedEvent: " + adUnitId, _debugColor);
    }

    private void OnInterstitialDismissedEvent(string adUnitId)
    {
        Custom.Debug.Log("OnInterstitialDismissedEvent: " + adUnitId, _debugColor);
        // RequestInterstitial itself returns early for no-ads users, so this re-request is
        // harmless for them.
        RequestInterstitial();
    }

    private void OnInterstitialExpiredEvent(string adUnitId)
    {
        Custom.Debug.Log("OnInterstitialExpiredEvent: " + adUnitId, _debugColor);
        RequestInterstitial();
    }

    #endregion
    
    #region RewardAdEvents

    private void OnRewardedVideoLoadedEvent(string adUnitId)
    {
        Custom.Debug.Log("OnRewardedVideoLoadedEvent: " + adUnitId, _debugColor);
        // Queries the rewards, then plays the ad at once, so loading a rewarded ad always leads
        // straight to showing it.
        MoPubAndroid.GetAvailableRewards(adUnitId);
        ShowReward();
    }

    private void OnRewardedVideoFailedEvent(string adUnitId, string error)
    {
        AdFailed(adUnitId, "load rewarded video", error);
        // A failed load ends the reward flow with false, because no close event will follow.
        _onRewardCallback(false);
    }

    private void OnRewardedVideoExpiredEvent(string adUnitId)
    {
        Custom.Debug.Log("OnRewardedVideoExpiredEvent: " + adUnitId, _debugColor);
        _onRewardCallback(false);
    }

    private void OnRewardedVideoShownEvent(string adUnitId)
    {
        Custom.Debug.Log("OnRewardedVideoShownEvent: " + adUnitId, _debugColor);
        // Counts impressions under the event name "OnAds_Reward_Show". The matching finish event
        // is sent on close.
        MonoSingleton<AnalyticsManager>.Instance.CustomEvent("OnAds_Reward_Show", null);
    }

    private void OnRewardedVideoClickedEvent(string adUnitId)
    {
        Custom.Debug.Log("OnRewardedVideoClickedEvent: " + adUnitId, _debugColor);
    }

    private void OnRewardedVideoFailedToPlayEvent(string adUnitId, string error)
    {
        AdFailed(adUnitId, "play rewarded video", error);
        _onRewardCallback(false);
    }

    private void OnRewardedVideoReceivedRewardEvent(string adUnitId, string label, float amount)
    {
        Custom.Debug.Log("OnRewardedVideoReceivedRewardEvent for ad unit id " + adUnitId + " currency:" + label +
                       " amount:" + amount, _debugColor);
        // Only records the reward. The caller learns the result when the ad closes.
        _rewardReceived = true;
    }

    /// <summary>
    /// The result is reported on close, and is a success only when the reward event came first.
    /// </summary>
    private void OnRewardedVideoClosedEvent(string adUnitId)
    {
        Custom.Debug.Log("OnRewardedVideoClosedEvent: " + adUnitId, _debugColor);
        // Reports the reward flag and then resets it, so the next rewarded ad starts from false.
        _onRewardCallback(_rewardReceived);
        _rewardReceived = false;
        MonoSingleton<AnalyticsManager>.Instance.CustomEvent("OnAds_Reward_Finish", null);
    }

    private void OnRewardedVideoLeavingApplicationEvent(string adUnitId)
    {
        Custom.Debug.Log("OnRewardedVideoLeavingApplicationEvent: " + adUnitId, _debugColor);
    }

    #endregion
}
