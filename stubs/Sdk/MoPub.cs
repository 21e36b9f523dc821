// Stand-in for the MoPub Unity SDK (ads): each call answers at once through MoPubManager's events, in the SDK's order.
using System;
using System.Collections.Generic;
using System.Reflection;

public class MoPubBase
{
    public struct SdkConfiguration
    {
        public string AdUnitId;
    }

    public enum AdPosition
    {
        BottomCenter
    }

    public static class Consent
    {
        public enum Status
        {
            Unknown
        }
    }
}

public class MoPubAndroid : MoPubBase
{
    private static readonly HashSet<string> _loaded = new HashSet<string>();
    private static readonly HashSet<string> _banners = new HashSet<string>();

    // Test hooks, each used up by the next rewarded request (load, expire) or show (play, close before the reward).
    public static bool FailNextRewardedLoad;
    public static bool ExpireNextRewarded;
    public static bool FailNextRewardedPlay;
    public static bool CloseNextRewardedEarly;

    public static bool IsSdkInitialized { get; private set; }
    public static bool BannerShown { get; private set; }

    public static void InitializeSdk(SdkConfiguration sdkConfiguration)
    {
        IsSdkInitialized = true;
        MoPubManager.OnSdkInitializedEvent?.Invoke(sdkConfiguration.AdUnitId);
    }

    /// <summary>
    /// The three Load...PluginsForAdUnits calls do nothing here.
    /// </summary>
    public static void LoadBannerPluginsForAdUnits(string[] adUnitIds)
    {
    }

    public static void LoadInterstitialPluginsForAdUnits(string[] adUnitIds)
    {
    }

    public static void LoadRewardedVideoPluginsForAdUnits(string[] adUnitIds)
    {
    }

    public static void CreateBanner(string adUnitId, AdPosition position)
    {
        _banners.Add(adUnitId);
        // The banner loads at once and never fails to load here.
        MoPubManager.OnAdLoadedEvent?.Invoke(adUnitId, 50f);
    }

    public static void ShowBanner(string adUnitId, bool shouldShow)
    {
        BannerShown = shouldShow && _banners.Contains(adUnitId);
    }

    public static void RequestInterstitialAd(string adUnitId, string keywords = "", string userDataKeywords = "")
    {
        _loaded.Add(adUnitId);
        MoPubManager.OnInterstitialLoadedEvent?.Invoke(adUnitId);
    }

    public static void ShowInterstitialAd(string adUnitId)
    {
        // One show uses up a loaded ad, and Shown and Dismissed fire back to back within this
        // call.
        if (!_loaded.Remove(adUnitId))
        {
            MoPubManager.OnInterstitialFailedEvent?.Invoke(adUnitId, "No ad loaded.");
            return;
        }
        MoPubManager.OnInterstitialShownEvent?.Invoke(adUnitId);
        MoPubManager.OnInterstitialDismissedEvent?.Invoke(adUnitId);
    }

    public static void RequestRewardedVideo(string adUnitId, object mediationSettings = null, string keywords = null, string userDataKeywords = null,
        double latitude = 99999d, double longitude = 99999d, string customerId = null)
    {
        if (FailNextRewardedLoad)
        {
            FailNextRewardedLoad = false;
            MoPubManager.OnRewardedVideoFailedEvent?.Invoke(adUnitId, "No fill.");
            return;
        }
        if (ExpireNextRewarded)
        {
            ExpireNextRewarded = false;
            MoPubManager.OnRewardedVideoExpiredEvent?.Invoke(adUnitId);
            return;
        }
        _loaded.Add(adUnitId);
        MoPubManager.OnRewardedVideoLoadedEvent?.Invoke(adUnitId);
    }

    public static void GetAvailableRewards(string adUnitId)
    {
    }

    public static void ShowRewardedVideo(string adUnitId, string customData = null)
    {
        // Remove runs first, so with FailNextRewardedPlay set, a loaded video is still used up
        // before the failure is reported.
        if (!_loaded.Remove(adUnitId) || FailNextRewardedPlay)
        {
            FailNextRewardedPlay = false;
            MoPubManager.OnRewardedVideoFailedToPlayEvent?.Invoke(adUnitId, "No video to play.");
            return;
        }
        MoPubManager.OnRewardedVideoShownEvent?.Invoke(adUnitId);
        if (!CloseNextRewardedEarly)
        {
            MoPubManager.OnRewardedVideoReceivedRewardEvent?.Invoke(adUnitId, "Reward", 1f);
        }
        CloseNextRewardedEarly = false;
        MoPubManager.OnRewardedVideoClosedEvent?.Invoke(adUnitId);
    }

    public static void ResetForTests()
    {
        _loaded.Clear();
        _banners.Clear();
        FailNextRewardedLoad = ExpireNextRewarded = FailNextRewardedPlay = CloseNextRewardedEarly = false;
        IsSdkInitialized = BannerShown = false;
        // This sets every public static field of MoPubManager to null, dropping all subscribers,
        // not only those added by tests.
        foreach (FieldInfo field in typeof(MoPubManager).GetFields(BindingFlags.Static | BindingFlags.Public))
        {
            field.SetValue(null, null);
        }
    }
}

/// <summary>
/// These are plain static fields rather than the SDK's static events, so assigning with = replaces
/// other handlers and any code can invoke them.
/// </summary>
public static class MoPubManager
{
    public static Action<string> OnSdkInitializedEvent;
    public static Action<MoPubBase.Consent.Status, MoPubBase.Consent.Status, bool> OnConsentStatusChangedEvent;
    public static Action OnConsentDialogLoadedEvent;
    public static Action<string> OnConsentDialogFailedEvent;
    public static Action OnConsentDialogShownEvent;

    public static Action<string, float> OnAdLoadedEvent;
    public static Action<string, string> OnAdFailedEvent;
    public static Action<string> OnAdClickedEvent;
    public static Action<string> OnAdExpandedEvent;
    public static Action<string> OnAdCollapsedEvent;

    public static Action<string> OnInterstitialLoadedEvent;
    public static Action<string, string> OnInterstitialFailedEvent;
    public static Action<string> OnInterstitialShownEvent;
    public static Action<string> OnInterstitialClickedEvent;
    public static Action<string> OnInterstitialDismissedEvent;
    public static Action<string> OnInterstitialExpiredEvent;

    public static Action<string> OnRewardedVideoLoadedEvent;
    public static Action<string, string> OnRewardedVideoFailedEvent;
    public static Action<string> OnRewardedVideoExpiredEvent;
    public static Action<string> OnRewardedVideoShownEvent;
    public static Action<string> OnRewardedVideoClickedEvent;
    public static Action<string, string> OnRewardedVideoFailedToPlayEvent;
    public static Action<string, string, float> OnRewardedVideoReceivedRewardEvent;
    public static Action<string> OnRewardedVideoClosedEvent;
    public static Action<string> OnRewardedVideoLeavingApplicationEvent;
}
