/*
 * Tests the game's analytics, ads, Gamebase login and push, no-ads purchase and restore, sign-in
 * and Facebook wiring. Each test drives the game through the host with Start, StartToLobby and
 * Run. It then inspects recorded call logs (GameAnalytics.Traced, SingularSDK.Events, FB.Logged),
 * PlayerPrefs flags and manager fields. T and Fire build expected trace strings and isolate what
 * one handler call appended. Many tests flip test switches such as network override, fail counts
 * and refuseSignIn between calls, so the order of calls inside a test decides which branch each
 * call takes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Facebook.Unity;
using GooglePlayGames;
using Toast.Analytics;
using Toast.Gamebase;
using UnityEngine.SocialPlatforms;
using Xunit;
using PlayerPrefs = UnityEngine.PlayerPrefs;
using Social = UnityEngine.Social;

namespace Game.Tests
{
    public class ServiceTests : HostTest
    {
        /// <summary>
        /// Read once when the class is first used; every expected trace embeds it, so it has to
        /// equal the country the analytics code reports.
        /// </summary>
        private static readonly string Country = BelneLor.NativePluginProxy.Instance.GetCountryCode();

        /// <summary>
        /// Builds the expected trace text; for example T("Gold/Get/Ads", 30, 2) gives "traceEvent
        /// Gold/Get/Ads/&lt;country&gt;/30/2".
        /// </summary>
        private static string T(string name, int value, int level)
        {
            return "traceEvent " + name + "/" + Country + "/" + value + "/" + level;
        }

        /// <summary>
        /// Remembers the trace count, fires one handler through CustomEvent, and returns only the
        /// entries appended by that call, so earlier traces in the test don't affect the
        /// comparison.
        /// </summary>
        private static string[] Fire(string handler, params object[] values)
        {
            int before = GameAnalytics.Traced.Count;
            AnalyticsManager.Instance.CustomEvent(handler, values);
            return GameAnalytics.Traced.Skip(before).ToArray();
        }

        /// <summary>
        /// Keeps only the LogAppEvent entries, so other logged calls such as "ActivateApp" don't
        /// enter event comparisons.
        /// </summary>
        private static IEnumerable<string> FacebookEvents()
        {
            return FB.Logged.Where(l => l.StartsWith("LogAppEvent"));
        }

        #region ### Analytics ###

        [Fact]
        public void Analytics_GameFlowTracesStartLobbyPlayRealPlayScoreGoldRestartViralAndPause()
        {
            // Reaching the lobby is expected to trace activation plus the first two first-play
            // steps and to set their once-only PlayerPrefs flags to 1.
            StartToLobby();
            Assert.Equal(new[] { "traceActivation", T("Game_Play/First Play/1. App Start", 0, 1), T("Game_Play/First Play/2. InLobby", 0, 1) },
                GameAnalytics.Traced);
            Assert.Equal((1, 1), (PlayerPrefs.GetInt("1. App Start"), PlayerPrefs.GetInt("2. InLobby")));

            Run("click FacebookButton");
            // Skip(3) drops the three lobby entries checked above; the Facebook button traces the
            // viral events and then a deactivation.
            Assert.Equal(new[] { T("Game_Play/NEW_Score/Viral_Best_Score", 0, 1), T("Option/Viral/Facebook", 0, 1), "traceDeactivation" },
                GameAnalytics.Traced.Skip(3));
            Run("back");
            // Returning from the share flow traces a fresh activation.
            Assert.Equal("traceActivation", GameAnalytics.Traced.Last());

            // Cleared so the next assertion sees only the traces of the run itself.
            GameAnalytics.Traced.Clear();
            Run("click StartButton", "wait 3", "click TapButton", "wait 8");
            // Coins earned in the run, taken as the gold gain over the starting 100; the same
            // number appears in both gold traces.
            int coins = Profile.gold - 100;
            Assert.Equal(new[]
            {
                T("Game_Play/Play Total/Play", 0, 1), T("Game_Play/First Play/3. Play", 0, 1),
                T("Game_Play/Play Total/Real_Play", 0, 1), T("Game_Play/First Play/Real_Play", 0, 1), T("Game_Play/NU_Play/Play_1st", 0, 1),
                T("Gold/Get/Game play", coins, 1), "traceMoneyAcquisition Gold Get GamePlay/1/" + coins + "/1",
                T("Game_Play/NEW_Score/Play_Score", 0, 1)
            }, GameAnalytics.Traced);

            GameAnalytics.Traced.Clear();
            Run("click RestartButton", "wait 1");
            Assert.Equal(new[] { T("Game_Play/Play Total/Restart", 0, 1), T("Game_Play/First Play/4. Restart", 0, 1) }, GameAnalytics.Traced);
            // Singular expects "Firststep" where the Facebook list below expects "1st_InGame", so
            // the two logs differ in that one position.
            Assert.Equal(new[] { "1st_InLobby", "1st_Play", "Play_1st", "Firststep", "1st_Restart" }, SingularSDK.Events);
            Assert.Equal(new[] { "1st_InLobby", "1st_InGame", "1st_Play", "Play_1st", "1st_Restart" }.Select(e => "LogAppEvent " + e + "/0"),
                FacebookEvents());
        }

        [Fact]
        public void Analytics_DropsEventsOfflineOrUninitializedAndOnceOnlyEventsFireOnceThenSetTheirFlag()
        {
            Start();
            GameAnalytics.Traced.Clear();
            AnalyticsManager analytics = AnalyticsManager.Instance;
            // Private flag reached by reflection so the test can make the manager look
            // uninitialized without restarting it.
            FieldInfo initialized = typeof(AnalyticsManager).GetField("_isInitialized_Toast", BindingFlags.NonPublic | BindingFlags.Instance);
            // First call is made offline and the second online but uninitialized; both are
            // expected to be dropped with no trace and no once-only flag set.
            Gamebase.Network.TestOverride = GamebaseNetworkType.TYPE_NOT;
            analytics.CustomEvent("OnGamePlay_Play");
            Gamebase.Network.TestOverride = GamebaseNetworkType.TYPE_WIFI;
            initialized.SetValue(analytics, false);
            analytics.CustomEvent("OnGamePlay_Play");
            Assert.Empty(GameAnalytics.Traced);
            Assert.Equal(0, PlayerPrefs.GetInt("3. Play"));

            initialized.SetValue(analytics, true);
            // With both conditions met, two calls trace "Play" twice but "3. Play" only once; the
            // unknown handler adds nothing.
            analytics.CustomEvent("OnGamePlay_Play");
            analytics.CustomEvent("OnGamePlay_Play");
            analytics.CustomEvent("NoSuchHandler");
            Assert.Equal(new[] { T("Game_Play/Play Total/Play", 0, 1), T("Game_Play/First Play/3. Play", 0, 1), T("Game_Play/Play Total/Play", 0, 1) },
                GameAnalytics.Traced);
            Assert.Equal(1, PlayerPrefs.GetInt("3. Play"));
            Assert.Equal(new[] { "1st_Play" }, SingularSDK.Events);
        }

        [Fact]
        public void Analytics_RealPlayMilestonesFireOnPlays1_3_5_7_10AndTheCounterStopsAt11()
        {
            Start();
            // Twelve calls, one more than the counter's cap, to show extra calls neither re-fire
            // milestones nor raise the counter.
            for (int i = 0; i < 12; i++)
            {
                AnalyticsManager.Instance.CustomEvent("OnGamePlay_NU_Play");
            }
            // Milestone names must match the emitted strings exactly; they fire on real plays 1,
            // 3, 5, 7 and 10.
            string[] milestones = { "Play_1st", "Play_3rd", "Play_5rd", "Play_7rd", "Play_10rd" };
            Assert.Equal(milestones.Select(m => T("Game_Play/NU_Play/" + m, 0, 1)), GameAnalytics.Traced.Where(t => t.Contains("/NU_Play/")));
            Assert.Equal(milestones, SingularSDK.Events);
            Assert.Equal(milestones.Select(m => "LogAppEvent " + m + "/0"), FacebookEvents());
            // Real_Play is traced on every call, all 12, unlike the milestones.
            Assert.Equal(12, GameAnalytics.Traced.Count(t => t == T("Game_Play/Play Total/Real_Play", 0, 1)));
            // The counter stays at 11 after the twelfth call.
            Assert.Equal(11, PlayerPrefs.GetInt("NU_Play"));
        }

        [Fact]
        public void Analytics_HandlersTraceTheirLabelsValuesAndLevelsWithSingularAndFacebookWhereTheySay()
        {
            Start();
            FB.Logged.Clear();
            // Distinct levels show which value each handler uses: play, score and viral events
            // trace 3 (bestLevel), gold events trace 2 (currentLevel).
            Profile.currentLevel = 2;
            Profile.bestLevel = 3;
            // The argument 3 goes into the label ("Character 3 Play") while the traced value stays
            // 0.
            Assert.Equal(new[] { T("Game_Play/Play Cat/Character 3 Play", 0, 3) }, Fire("OnGamePlay_CharacterPlay", 3));
            Assert.Equal(new[] { T("Gold/Use/Character purchase", 200, 2), "traceMoneyConsumption Gold Use Character Purchase/1/200/2" },
                Fire("OnGold_Use_PurchaseCharacter", 200));
            Assert.Equal(new[] { T("Gold/Get/Ads", 30, 2), "traceMoneyAcquisition Gold Get Ads/1/30/2" }, Fire("OnGold_Get_RewardVideo", 30));
            // The free-reward handler takes no argument, yet traces a fixed 50 gold after its
            // count event.
            Assert.Equal(new[] { T("Game_Play/Play Total/Free Reward_count", 0, 2), T("Gold/Get/FreeReward", 50, 2), "traceMoneyAcquisition Gold Get FreeReward/1/50/2" },
                Fire("OnGamePlay_FreeRewardCount"));
            Assert.Equal(new[] { T("Game_Play/NEW_Score/Play_Best_Score", 0, 3) }, Fire("OnGamePlay_BestScore"));
            Assert.Equal(new[] { T("Game_Play/NEW_Score/Viral_Best_Score", 0, 3), T("Option/Viral/Youtube", 0, 3) }, Fire("OnOption_Viral_Youtube"));
            // Handler suffixes map to labels; for example Rate_1 traces "Rate Us_1".
            Assert.Equal(new[] { "Rate Us_1", "Rate Us_2", "Ranking", "Share_1", "Share_2" }.Select(p => T("Option/Viral/" + p, 0, 3)),
                new[] { "Rate_1", "Rate_2", "Ranking", "Share_1", "Share_2" }.SelectMany(h => Fire("OnOption_Viral_" + h)));

            // Each handler is fired twice; neither call should trace to GameAnalytics. The second
            // call still feeds the Singular and Facebook logs checked below.
            foreach (string handler in new[] { "OnResult_Button_Click", "OnResult_Home_Click", "OnInGameToLobby", "OnAds_Reward_Show", "OnAds_Reward_Finish" })
            {
                Assert.Empty(Fire(handler));
                Fire(handler);
            }
            // "1st_Other" appears once across the repeated calls while the reward events appear on
            // each call.
            Assert.Equal(new[] { "1st_Other", "Reward_AD1", "Reward_AD1", "Reward_AD1_Finish", "Reward_AD1_Finish" }, SingularSDK.Events);
            Assert.Equal(new[] { "LogAppEvent 1st_Home/0", "LogAppEvent 1st_InGame/0" }, FacebookEvents());
        }

        #endregion

        #region ### Ads ###

        [Fact]
        public void Ads_StartShowsABannerAndRequestsAnInterstitialOnceTheSdkIsUp()
        {
            // The short wait lets the ads SDK finish initializing, after which a banner is shown
            // and an interstitial load is reported.
            string output = Start() + Run("wait 0.1");
            Assert.True(MoPubAndroid.IsSdkInitialized && MoPubAndroid.BannerShown);
            Assert.Contains("OnInterstitialLoadedEvent", output);
        }

        [Fact]
        public void Ads_InterstitialIsRequestedAgainAfterDismissOrExpiry_RewardedReportsTrueOnlyWhenRewarded()
        {
            Start();
            Run("wait 0.1");
            int requested = 0;
            // Counts only loads after the first one made at start.
            MoPubManager.OnInterstitialLoadedEvent += id => requested++;
            // Showing the interstitial and its expiry each trigger a fresh request, so the count
            // climbs to 1 and then 2.
            AdsManager.Instance.ShowInterstitial();
            Assert.Equal(1, requested);
            MoPubManager.OnInterstitialExpiredEvent("YOUR_INTERSTITIAL_AD_UNIT_ID");
            Assert.Equal(2, requested);

            // Six reward requests, each of the four before the last one preceded by a one-shot
            // failure switch; only the requests without a switch report true.
            List<bool> results = new List<bool>();
            AdsManager.Instance.RequestReward(results.Add);
            MoPubAndroid.FailNextRewardedLoad = true;
            AdsManager.Instance.RequestReward(results.Add);
            MoPubAndroid.ExpireNextRewarded = true;
            AdsManager.Instance.RequestReward(results.Add);
            MoPubAndroid.FailNextRewardedPlay = true;
            AdsManager.Instance.RequestReward(results.Add);
            MoPubAndroid.CloseNextRewardedEarly = true;
            AdsManager.Instance.RequestReward(results.Add);
            AdsManager.Instance.RequestReward(results.Add);
            Assert.Equal(new[] { true, false, false, false, false, true }, results);
            // Six requests yield three start/finish pairs, so some failing paths log neither
            // event.
            Assert.Equal(new[] { "Reward_AD1", "Reward_AD1_Finish", "Reward_AD1", "Reward_AD1_Finish", "Reward_AD1", "Reward_AD1_Finish" }, SingularSDK.Events);
        }

        #endregion

        #region ### Gamebase ###

        [Fact]
        public void Gamebase_InitializeLogsInWithGoogleOnlyWithANetworkAndCallsBackTheResult()
        {
            // Offline at start: initialization completes but no login happens and no provider is
            // recorded.
            Gamebase.Network.TestOverride = GamebaseNetworkType.TYPE_NOT;
            Start();
            GamebaseManager gamebase = GamebaseManager.Instance;
            Assert.True(gamebase._isInited);
            Assert.False(gamebase._isLogined);
            Assert.Equal("", Gamebase.GetLastLoggedInProvider());

            List<bool> results = new List<bool>();
            Gamebase.Network.TestOverride = GamebaseNetworkType.TYPE_WIFI;
            // One forced failure: the first Initialize reports false, the second logs in with
            // Google and reports true.
            Gamebase.FailLogins = 1;
            gamebase.Initialize(results.Add);
            gamebase.Initialize(results.Add);
            Assert.Equal(new[] { false, true }, results);
            Assert.True(gamebase._isLogined);
            Assert.Equal("google", Gamebase.GetLastLoggedInProvider());
        }

        [Fact]
        public void Gamebase_FailedGuestLoginRetriesFiveAttemptsOtherProvidersFailAtOnce()
        {
            Start();
            GamebaseManager gamebase = GamebaseManager.Instance;
            gamebase._isLogined = false;
            List<bool> results = new List<bool>();
            // Guest login retries: six queued failures drop to one, so five attempts were consumed
            // and all failed.
            Gamebase.FailLogins = 6;
            gamebase.Login("guest", results.Add);
            Assert.Equal(1, Gamebase.FailLogins);
            Gamebase.FailLogins = 2;
            // Google does not retry: one of two queued failures is consumed. Each login reports
            // false once.
            gamebase.Login("google", results.Add);
            Assert.Equal(1, Gamebase.FailLogins);
            Assert.Equal(new[] { false, false }, results);
        }

        [Fact]
        public void Gamebase_RegisterPushKeepsFlagsAndKeyOnlyOnSuccess_QueryPushReadsThemBack()
        {
            Start();
            GamebaseManager gamebase = GamebaseManager.Instance;
            List<bool> results = new List<bool>();
            // A failed registration leaves all three flags false and stores no setting key.
            Gamebase.Push.TestFail = true;
            gamebase.RegisterPush(true, true, true, results.Add);
            Assert.False(gamebase._isPushEnabled || gamebase._isADAgreement || gamebase._isADAgreementNight);
            Assert.Equal("", PlayerPrefs.GetString(PlayerPrefsKey.PUSH_SETTING_KEY));

            Gamebase.Push.TestFail = false;
            // On success the key holds "success" and the flags are kept; they are overwritten
            // locally so QueryPush can be seen restoring (true, false, true).
            gamebase.RegisterPush(true, false, true, results.Add);
            Assert.Equal("success", PlayerPrefs.GetString(PlayerPrefsKey.PUSH_SETTING_KEY));
            gamebase._isPushEnabled = gamebase._isADAgreementNight = false;
            gamebase._isADAgreement = true;
            gamebase.QueryPush(results.Add);
            Assert.Equal((true, false, true), (gamebase._isPushEnabled, gamebase._isADAgreement, gamebase._isADAgreementNight));
            Gamebase.Push.TestFail = true;
            // A failing query reports false, giving the result order false, true, true, false.
            gamebase.QueryPush(results.Add);
            Assert.Equal(new[] { false, true, true, false }, results);
        }

        #endregion

        #region ### No-ads purchase and restore ###

        [Fact]
        public void NoAds_LobbyPurchaseIsUnpaid_RestoreWithAReceiptSavesOwnedNoAdsAndStopsBannerAndInterstitial()
        {
            StartToLobby();
            // Purchasing is expected to fail here, and a restore with no receipt leaves the no-ads
            // state at 0 with the button still shown.
            Assert.Contains("Purchase failed", Run("click NoAdsButton"));
            Run("click SettingsButton", "click RestoreButton");
            Assert.Equal(0, Profile.ownedNoAds);
            Assert.Contains("NoAdsButton", Screen());

            // With an unconsumed receipt, restore sets ownedNoAds to 1 and removes the button.
            Gamebase.Purchase.AddUnconsumedReceipt(Constants.IAP_NOADS_ID);
            Run("click RestoreButton");
            Assert.Equal(1, Profile.ownedNoAds);
            Assert.DoesNotContain("NoAdsButton", Screen());

            // Ads test state is reset and the game restarted to check that ownership survives a
            // restart and suppresses the banner and the interstitial request.
            MoPubAndroid.ResetForTests();
            string output = Start() + Run("wait 0.1");
            Assert.Equal(1, Profile.ownedNoAds);
            Assert.False(MoPubAndroid.BannerShown);
            Assert.DoesNotContain("RequestInterstitial", output);
            int interstitials = 0;
            // Both shown and failed are counted, so any attempt to show an interstitial would
            // register.
            MoPubManager.OnInterstitialShownEvent += id => interstitials++;
            MoPubManager.OnInterstitialFailedEvent += (id, error) => interstitials++;
            AdsManager.Instance.ShowInterstitial();
            Assert.Equal(0, interstitials);
        }

        [Fact]
        public void NoAds_ResultPurchaseIsUnpaid_RestoreFromItsSettingsHidesItsButton()
        {
            StartToLobby();
            // A full run reaches the result screen, whose own no-ads button and settings are used
            // here.
            Run("click StartButton", "wait 3", "click TapButton", "wait 8");
            Assert.Contains("Purchase failed", Run("click NoAdsButton"));
            Assert.Contains("UI_Result/NoAdsButton", Screen());
            Gamebase.Purchase.AddUnconsumedReceipt(Constants.IAP_NOADS_ID);
            Run("click SettingsButton", "click RestoreButton");
            Assert.Equal(1, Profile.ownedNoAds);
            Assert.DoesNotContain("NoAdsButton", Screen());
        }

        #endregion

        #region ### Sign-in, leaderboard, Facebook ###

        [Fact]
        public void Leaderboard_RankingOpensOnlyAfterASuccessfulGoogleSignIn()
        {
            StartToLobby();
            ((Local)Social.Active).refuseSignIn = true;
            Assert.DoesNotContain("Leaderboard:", Run("click RankingButton"));
            ((Local)Social.Active).refuseSignIn = false;
            Assert.Contains("Leaderboard:", Run("click RankingButton"));
            Assert.Same(PlayGamesPlatform.Instance, Social.Active);
            Assert.True(Social.localUser.authenticated);
        }

        [Fact]
        public void SignIn_GoogleActivatesOnce_BothAnswerTrueAtOnceWhenSignedInElseTheSignInResult()
        {
            Start();
            List<bool> results = new List<bool>();
            Local local = (Local)Social.Active;
            local.refuseSignIn = true;
            // Game Center logins: refused gives false, accepted gives true, and a later refusal
            // still gives true because the user is already signed in.
            AppleGameCenterManager.Instance.Login(results.Add);
            local.refuseSignIn = false;
            AppleGameCenterManager.Instance.Login(results.Add);
            local.refuseSignIn = true;
            AppleGameCenterManager.Instance.Login(results.Add);

            Social.Active = new Local();
            // Google login replaces the active platform with PlayGamesPlatform and reports true,
            // and again true once signed in despite a refusal.
            GooglePlayGamesManager.Instance.Login(results.Add);
            Assert.Same(PlayGamesPlatform.Instance, Social.Active);
            PlayGamesPlatform.Instance.refuseSignIn = true;
            GooglePlayGamesManager.Instance.Login(results.Add);
            // A new refusing Local is not replaced, so activation happens only once and this login
            // reports false.
            Social.Active = new Local { refuseSignIn = true };
            GooglePlayGamesManager.Instance.Login(results.Add);
            Assert.NotSame(PlayGamesPlatform.Instance, Social.Active);
            Assert.Equal(new[] { false, true, true, true, true, false }, results);
        }

        [Fact]
        public void Facebook_StartInitsAndActivatesTheAppAndALaterInitializeActivatesAgain()
        {
            // Start initializes and logs one ActivateApp; calling Initialize again logs a second.
            Start();
            Assert.True(FB.IsInitialized);
            Assert.Equal(new[] { "ActivateApp" }, FB.Logged);
            FacebookManager.Instance.Initialize();
            Assert.Equal(new[] { "ActivateApp", "ActivateApp" }, FB.Logged);
        }

        #endregion
    }
}
