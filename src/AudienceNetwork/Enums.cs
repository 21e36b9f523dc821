/*
 * Declares shared enums and callback delegate shapes for three namespaces: banner position and
 * size choices plus per-format ad callbacks under AudienceNetwork, engagement, orientation, zone
 * and audience-metadata choices under AdColony, and tween direction and enable/disable conditions
 * under AnimationOrTween. Each ad format (ad view, interstitial, native, rewarded video) gets a
 * public no-argument callback and a public error callback taking a message. It also gets internal
 * twins of both that add an int uniqueId as the first parameter.
 */
using System;

namespace AudienceNetwork
{
    /// <summary>
    /// CUSTOM is listed first, so it is the value 0 and the default of an unset AdPosition field.
    /// </summary>
    public enum AdPosition
    {
        CUSTOM,
        TOP,
        BOTTOM
    }

	/// <summary>
	/// No explicit values, so BANNER_HEIGHT_50 is 0 and the default.
	/// </summary>
	public enum AdSize
	{
		BANNER_HEIGHT_50,
		BANNER_HEIGHT_90,
		RECTANGLE_HEIGHT_250
	}

	public delegate void FBAdViewBridgeCallback();
	public delegate void FBAdViewBridgeErrorCallback(string error);
	internal delegate void FBAdViewBridgeErrorExternalCallback(int uniqueId, string error);

	internal delegate void FBAdViewBridgeExternalCallback(int uniqueId);

	public delegate void FBInterstitialAdBridgeCallback();
	public delegate void FBInterstitialAdBridgeErrorCallback(string error);
	internal delegate void FBInterstitialAdBridgeErrorExternalCallback(int uniqueId, string error);
	internal delegate void FBInterstitialAdBridgeExternalCallback(int uniqueId);

	public delegate void FBNativeAdBridgeCallback();
	public delegate void FBNativeAdBridgeErrorCallback(string error);
	internal delegate void FBNativeAdBridgeErrorExternalCallback(int uniqueId, string error);
	internal delegate void FBNativeAdBridgeExternalCallback(int uniqueId);
	public delegate void FBNativeAdHandlerValidationCallback(bool success);

	public delegate void FBRewardedVideoAdBridgeCallback();
	public delegate void FBRewardedVideoAdBridgeErrorCallback(string error);
	internal delegate void FBRewardedVideoAdBridgeErrorExternalCallback(int uniqueId, string error);
	internal delegate void FBRewardedVideoAdBridgeExternalCallback(int uniqueId);

	/// <summary>
	/// Two settings calls, each taking one string.
	/// </summary>
	internal interface IAdSettingsBridge
	{
		void addTestDevice(string deviceID);
		void setUrlPrefix(string urlPrefix);
	}
}

namespace AdColony
{
    public enum AdsIAPEngagementType
    {
        /// <summary>
        /// The explicit zeros in these AdColony enums pin the first member to 0, and the rest
        /// follow as 1, 2 and so on.
        /// </summary>
        AdColonyIAPEngagementEndCard = 0,
        AdColonyIAPEngagementOverlay
    }

    public enum AdOrientationType
    {
        AdColonyOrientationPortrait = 0,
        AdColonyOrientationLandscape,
        AdColonyOrientationAll
    }

    public enum AdZoneType
    {
        AdColonyZoneTypeInterstitial = 0,
        AdColonyZoneTypeBanner,
        AdColonyZoneTypeNative
    }

    public enum AdMetadataGenderType
    {
        Unknown = 0,
        Male,
        Female
    }

    /// <summary>
    /// Eight levels numbered 0 to 7, with Unknown as the default.
    /// </summary>
    public enum AdMetadataEducationLevelType
    {
        Unknown = 0,
        GradeSchool,
        SomeHighSchool,
        HighSchool,
        SomeCollege,
        AssociateDegree,
        BachelorDegree,
        GraduateDegree 
    }

    public enum AdMetadataMaritalStatusType
    {
        Unknown = 0,
        Single,
        Married
    }
}

namespace AnimationOrTween
{
	/// <summary>
	/// Reverse and Forward are -1 and +1, and Toggle is 0.
	/// </summary>
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1, }
	public enum EnableCondition { DoNothing = 0, EnableThenPlay = 1, IgnoreDisabledState = 2, }
	/// <summary>
	/// Uses the same signs as Direction: the reverse case is -1 and the forward case is +1.
	/// </summary>
	public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1, }
}
