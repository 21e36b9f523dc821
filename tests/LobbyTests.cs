/*
 * Drives the game host through text commands to check the lobby: level choice, the character
 * popup, the new-unlock badge, settings, review dialogs, the timed gift, the back key and lobby
 * music. Tests either start straight to the lobby or use LobbyWith, which edits the loaded
 * profile, saves it through the game and restarts so the lobby shows the saved copy. Assertions
 * read the printed screen text through Screen, the in-memory profile through Profile and the file
 * on disk through Saved. After a purchase or a claim, Profile and Saved must agree.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Toast.Analytics;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LobbyTests : HostTest
    {
        /// <summary>Writes a profile through the game's own save, then starts again to the lobby that reads it.</summary>
        private static void LobbyWith(Action<UserInfo> change)
        {
            // The first start creates the profile that the change edits. The restart comes only
            // after SaveUserInfo, so the lobby starts from the written file and not from edits
            // made after it loaded.
            Start();
            change(Profile);
            GameGlobal.Instance.SaveUserInfo();
            StartToLobby();
        }

        private static UserInfo Saved()
        {
            // Reading the file directly proves that a change reached the save and not only the
            // in-memory Profile.
            return Pixel.Utils.LoadData<UserInfo>("UserInfo.json");
        }

        private static int Music()
        {
            // Counts plays of the game track since the audio state was last reset. A count of one
            // after several scene changes means the track was not started again.
            return AudioController.Played.Count(p => p.name == "BGM_Game_1");
        }

        [Fact]
        public void LevelSelectWrapsBothWaysUpToTheBestLevelAndTheRunStartsAtTheShownLevel()
        {
            // With bestLevel 3 the selector starts at 1 and cycles over 1 to 3. Left twice gives 3
            // then 2, and right three times gives 3, then 1 (wrapping), then 2, which builds the
            // string "32312".
            LobbyWith(p => p.bestLevel = 3);
            Assert.Contains("LevelLabel \"LEVEL 1\"", Screen());
            string shown = "";
            foreach (string button in new[] { "LeftButton", "LeftButton", "RightButton", "RightButton", "RightButton" })
            {
                Run("click " + button);
                // The pattern takes one digit, which covers every level here because bestLevel is
                // 3.
                shown += Regex.Match(Screen(), "LevelLabel \"LEVEL (\\d)\"").Groups[1].Value;
            }
            Assert.Equal("32312", shown);

            // The run's header spells "Level" in mixed case while the lobby uses "LEVEL". The run
            // starts at 2, the last level shown, and without the tutorial overlay.
            Run("click StartButton", "wait 3");
            string run = Screen();
            Assert.Contains("LevelLabel \"Level 2\"", run);
            Assert.DoesNotContain("TutorialImage", run);
        }

        [Fact]
        public void CharacterPopupSelectsOwnedBuysUnlockedAndRefusesWithoutGold()
        {
            // bestLevel 4 with characters 1 to 4 unlocked gives five cells: one selected frame,
            // three Unlock cells (2, 3 and 4) and a single locked cell, 5, which reads "Level 5".
            LobbyWith(p =>
            {
                p.bestLevel = 4;
                p.gold = 300;
                p.unlockCharacterList = new[] { 1, 2, 3, 4 };
            });
            Run("click CharacterButton", "wait 0.5");
            string popup = Screen();
            Assert.Equal(5, Regex.Matches(popup, "button UI_CharacterCell/SelectButton\\d").Count);
            Assert.Single(Regex.Matches(popup, "SelectFrame"));
            Assert.Equal(3, Regex.Matches(popup, "sprite UI_CharacterCell/Unlock").Count);
            Assert.Contains("Unlock/CostLabel \"100\"", popup);
            Assert.Contains("Lock/OpenLevelLabel \"Level 5\"", popup);
            Assert.Single(Regex.Matches(popup, "sprite UI_CharacterCell/Lock"));

            // Buying 2 and 3 spends all 300 gold. One cell shows a cost of 100 and the analytics
            // trace records a 200 purchase, so the costs differ by character. Clicking the locked
            // 5 does nothing, and clicking the owned 1 only selects it, so no dialog opens.
            Run("click SelectButton2", "click SelectButton3", "click SelectButton5", "click SelectButton1");
            Assert.Equal(0, Profile.gold);
            Assert.Equal(0, Saved().gold);
            Assert.Equal(new[] { 1, 2, 3 }, Saved().ownedCharacterList);
            Assert.Contains(GameAnalytics.Traced, t => t.Contains("Gold/Use/Character purchase/IV/200/"));
            popup = Screen();
            Assert.Contains("GoldLabel \"0\"", popup);
            Assert.Single(Regex.Matches(popup, "sprite UI_CharacterCell/Unlock"));
            Assert.DoesNotContain("UI_Dialog", popup);

            // With 0 gold, the still-unbought 4 raises the alert instead of buying. Dismissing it
            // leaves the owned list unchanged.
            Run("click SelectButton4", "wait 0.1");
            Assert.Contains("UI_DialogAlert/MessageLabel \"Not enough gold.\"", Screen());
            Assert.Contains("Ok/OkLabel \"OK\"", Screen());
            Run("click OkButton", "wait 0.1");
            Assert.DoesNotContain("UI_DialogAlert", Screen());
            Assert.DoesNotContain(4, Profile.ownedCharacterList);

            // Closing and reopening rebuilds the popup from saved state, so the chosen 2 must show
            // in the large image, in the save and as the single frame at (0, 400).
            Run("click SelectButton2", "click CharacterCloseButton", "wait 0.5", "click CharacterButton", "wait 0.5");
            popup = Screen();
            Assert.Contains("CharacterImage \"Char02\"", popup);
            Assert.Equal(2, Saved().selectedCharacterId);
            Assert.Equal(5, Regex.Matches(popup, "button UI_CharacterCell/SelectButton\\d").Count);
            Assert.Contains("SelectFrame \"frame_select\" (0, 400)", popup);
            Assert.Single(Regex.Matches(popup, "SelectFrame"));
        }

        [Fact]
        public void NewBadgeShowsAfterAnUnlockingRunAndHidesWhenThePopupOpens()
        {
            // Two unlocked characters alone do not raise the badge. It appears only after the
            // UnlockCharacter preference is set and the lobby restarts.
            LobbyWith(p => p.unlockCharacterList = new[] { 1, 2 });
            Assert.DoesNotContain("NewIcon", Screen());

            PlayerPrefs.SetInt("UnlockCharacter", 1);
            StartToLobby();
            Assert.Contains("CharacterButton/NewIcon", Screen());

            Run("click CharacterButton", "wait 0.5");
            // Opening the popup hides the badge, and the badge stays hidden after another restart,
            // so the open also clears what the restart reads.
            Assert.DoesNotContain("NewIcon", Screen());
            Assert.Contains("Unlock/CostLabel \"100\"", Screen());
            StartToLobby();
            Assert.DoesNotContain("NewIcon", Screen());
        }

        /// <summary>
        /// The toggles show the action available. When muted, the On buttons are visible and the
        /// Off buttons are gone.
        /// </summary>
        private static void AssertBothMuted(string settings)
        {
            Assert.Contains("BGMOnButton", settings);
            Assert.Contains("SFXOnButton", settings);
            Assert.DoesNotContain("BGMOffButton", settings);
            Assert.DoesNotContain("SFXOffButton", settings);
        }

        [Fact]
        public void SettingsTogglesAreSavedAndShownAgainAndLinksTutorialAndBackWork()
        {
            StartToLobby();
            Run("click SettingsButton", "wait 0.5");
            Assert.Contains("BGMOffButton", Screen());
            Run("click BGMOffButton", "click SFXOffButton");
            AssertBothMuted(Screen());
            Assert.Equal(0f, AudioController.GetCategoryVolume("BGM"));
            Assert.Equal(0f, AudioController.GetCategoryVolume("SFX"));

            // Resetting audio before the restart proves the muted volumes come back from saved
            // settings and not from leftover mixer state.
            AudioController.ResetState();
            StartToLobby();
            Assert.Equal(0f, AudioController.GetCategoryVolume("BGM"));
            Run("click SettingsButton", "wait 0.5");
            AssertBothMuted(Screen());
            Run("click BGMOnButton");
            Assert.Contains("BGMOffButton", Screen());
            Assert.Equal(1f, AudioController.GetCategoryVolume("BGM"));
            Assert.Equal(0f, AudioController.GetCategoryVolume("SFX"));
            // The -1 default tells a missing key apart from a saved 0 or 1.
            Assert.Equal(1f, PlayerPrefs.GetFloat("SOUND_BGM", -1f));

            // Each "back" returns from the opened link, and the output Run collects holds the
            // OpenURL line for each button.
            string links = Run("click SettingsFacebookButton", "back", "click YoutubeButton", "back", "click PrivacyPolicyButton", "back");
            Assert.Contains("OpenURL: https://social.example/official/", links);
            Assert.Contains("OpenURL: https://video.example/channel/official", links);
            Assert.Contains("OpenURL: https://terms.example/privacy", links);
            Run("click SettingsReviewButton", "wait 0.1");
            Assert.Contains("UI_DialogSelect/MessageLabel \"Do you enjoy the game?\"", Screen());

            Run("click TutorialButton", "wait 0.1");
            Assert.Contains("TutorialImage", Screen());
            Run("click TutorialCloseButton", "wait 0.1");
            Assert.DoesNotContain("TutorialImage", Screen());

            Run("click SettingsBackButton", "wait 0.5");
            Assert.DoesNotContain("UI_Settings", Screen());
        }

        [Fact]
        public void ReviewOutsideAClickAsksYesOpensTheStoreAndThanksOnReturnNoShowsBadRating()
        {
            StartToLobby();
            // With no current UI camera, Review runs as if called from code outside a click, and
            // it must still open the select dialog.
            UICamera.current = null;
            InGameManager.Instance.Review();
            Run("wait 0.1");
            Assert.Contains("UI_DialogSelect/MessageLabel \"Do you enjoy the game?\"", Screen());
            Assert.Contains("Yes/YesLabel \"Yes\"", Screen());
            string yes = Run("click YesButton", "wait 0.1");
            Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.bwrun", yes);
            Assert.DoesNotContain("UI_DialogSelect", Screen());
            // The thanks alert appears only on "back" after the store link opens. It is still up
            // 1.9 seconds later and gone by 2.2, and a second return does not show it again.
            Run("back", "wait 0.1");
            Assert.Contains("UI_DialogAlert2/MessageLabel \"Thank you for rating!\"", Screen());
            Run("wait 1.8");
            Assert.Contains("UI_DialogAlert2", Screen());
            Run("wait 0.3");
            Assert.DoesNotContain("UI_DialogAlert2", Screen());
            Run("back", "wait 0.1");
            Assert.DoesNotContain("UI_DialogAlert2", Screen());

            Run("click ReviewButton", "wait 0.1", "click NoButton", "wait 0.1");
            Assert.Contains("UI_DialogAlert/MessageLabel \"Thanks. We will keep making it better.\"", Screen());
        }

        [Fact]
        public void GiftCountsDownUnlocksAtZeroAndAClaimPaysSavesAndRestartsInAnyCulture()
        {
            StartToLobby();
            // With no saved reward time, the gift starts claimable.
            Assert.DoesNotContain("(disabled)", Screen());
            // A claim 297 seconds ago leaves about 3 seconds of a 5-minute wait. The time is
            // written in the invariant culture.
            LobbyWith(p => p.timeRewardTime = DateTime.Now.AddSeconds(-297).ToString(CultureInfo.InvariantCulture));
            Assert.Contains("GiftButton (disabled)", Screen());
            string shown = "";
            // The countdown follows the real clock, so each pass sleeps 50 ms and then advances
            // the host. Repeated labels are recorded once, and the loop stops when the label goes
            // or after 100 passes.
            for (int i = 0; i < 100 && Screen().Contains("RemainTimeLabel"); i++)
            {
                string remain = Regex.Match(Screen(), "RemainTimeLabel \"(.*?)\"").Groups[1].Value;
                shown += shown.EndsWith(remain + " ") ? "" : remain + " ";
                Thread.Sleep(50);
                Run("wait 0.02");
            }
            // Whether "00:00:03" shows depends on how much time passed before the first poll, so
            // it is optional.
            Assert.Matches("^(00:00:03 )?00:00:02 00:00:01 $", shown);
            Assert.DoesNotContain("(disabled)", Screen());

            CultureInfo culture = CultureInfo.CurrentCulture;
            // The Thai culture uses a Buddhist-era calendar, so a claim that formats or parses
            // dates by the current culture would store a shifted year.
            CultureInfo.CurrentCulture = new CultureInfo("th-TH");
            Run("click GiftButton", "wait 0.05");
            string lobby = Screen();
            // Gold goes from 100 to 150 with a reward of 50, and the wait restarts at 5:00, or
            // 4:59 if a second has already passed.
            Assert.Contains("GoldLabel \"150\"", lobby);
            Assert.Contains("RewardEffect/RewardGoldLabel \"50\"", lobby);
            Assert.Contains("GiftButton (disabled)", lobby);
            Assert.Matches("RemainTimeLabel \"00:0(4:59|5:00)\"", lobby);
            Assert.Contains(AudioController.Played, p => p.name == "SFX_UI_OpenBox");
            Assert.Equal(150, Saved().gold);
            Assert.Equal(Profile.timeRewardTime, Saved().timeRewardTime);
            Run("wait 1.1");
            Assert.DoesNotContain("RewardGoldLabel", Screen());

            // Restarting under another culture, and only then putting back the original, checks
            // that the stored claim time reads back as the same instant.
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            StartToLobby();
            CultureInfo.CurrentCulture = culture;
            Assert.Contains("GiftButton (disabled)", Screen());
            Assert.Matches("RemainTimeLabel \"00:0(4:59|5:00)\"", Screen());
        }

        [Fact]
        public void BackKeyClosesDialogThenTutorialThenPopupThenAsksToExit()
        {
            StartToLobby();
            // Opens three layers (settings, tutorial and review dialog) so that each escape can be
            // seen closing only the top one.
            Run("click SettingsButton", "wait 0.5", "click TutorialButton", "click SettingsReviewButton", "wait 0.1");
            Run("key escape", "wait 0.1");
            string screen = Screen();
            Assert.DoesNotContain("UI_DialogSelect", screen);
            Assert.Contains("TutorialImage", screen);
            Run("key escape", "wait 0.1");
            screen = Screen();
            Assert.DoesNotContain("TutorialImage", screen);
            Assert.Contains("UI_Settings", screen);
            Run("key escape", "wait 0.5");
            screen = Screen();
            Assert.DoesNotContain("UI_Settings", screen);
            // Closing the last popup with escape must not also open the exit prompt.
            Assert.DoesNotContain("UI_ExitPopup", screen);

            // Escape with nothing open shows the exit prompt once. A second escape closes it and a
            // third opens it again.
            Run("key escape", "wait 0.5");
            Assert.Single(Regex.Matches(Screen(), "ExitMessageLabel"));
            Run("key escape", "wait 0.5");
            screen = Screen();
            Assert.DoesNotContain("ExitMessageLabel", screen);
            Assert.Contains("StartButton", screen);
            Run("key escape", "wait 0.1");
            Assert.Contains("ExitMessageLabel", Screen());
            Run("click ExitNoButton", "wait 0.1");
            Assert.DoesNotContain("ExitMessageLabel", Screen());
            Assert.False(Engine.QuitRequested);
            Run("key escape", "wait 0.1", "click ExitYesButton");
            Assert.True(Engine.QuitRequested);

            StartToLobby();
            // During a run, escape does not show the lobby's exit prompt.
            Run("click StartButton", "wait 3", "key escape", "wait 0.1");
            Assert.DoesNotContain("ExitMessageLabel", Screen());
        }

        [Fact]
        public void MusicPlaysOnceAcrossLobbyAndRunAndTheRunStartsItWhenSilent()
        {
            StartToLobby();
            // One play after start-up and the same count after a lobby restart and a run mean the
            // track was not started again when already playing.
            Assert.Equal(1, Music());
            Assert.Equal("BGM_Game_1", AudioController.CurrentMusic);
            StartToLobby();
            Run("click StartButton", "wait 3");
            Assert.Equal(1, Music());

            AudioController.ResetState();
            StartToLobby();
            // The second reset clears the current music after the lobby has started it, so the run
            // finds silence and must start the track itself.
            AudioController.ResetState();
            Run("click StartButton", "wait 3");
            Assert.Equal(1, Music());
        }
    }
}
