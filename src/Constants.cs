/*
 * Collects app-wide settings: the version, store and social identifiers, the purchase id, outbound
 * page addresses and two box limits. The static fields can be reassigned at runtime, while the
 * const ones are fixed and inlined into each caller.
 */
using System;

public class Constants
{
    // Version
    public static string CLIENT_VERSION = "1.0.0";

    public static string CLIENT_BUNDLE_ID = "com.dradaro.bwrun";
    public static string SOCIAL_LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";
    public static long IAP_NOADS_ID = 1002297;

    // URL address
    public const string URL_APP_REVIEW = "https://store.example/apps/bwrun";
    public static string URL_FACEBOOK = "https://social.example/official/";
    public static string URL_YOUTUBE = "https://video.example/channel/official";
    public static string URL_PRIVACY_POLICY = "https://terms.example/privacy";
    public const string URL_APP_MARKET = "https://store.example/apps/bwrun";

    public const int BOX_CREATE_MAX = 20;
    public const int BOX_REVERSE_CREATE = 4;
}
