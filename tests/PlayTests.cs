/*
 * Plays runs through the host to check gameplay: hopping between boxes, box types, coins, level
 * ends and unlocks, camera and background scrolling, the result screen, pause and ads. Play enters
 * a run at a chosen level after seeding Unity's random state, so the box layout repeats for a
 * given seed. Hop then advances in 0.017-second steps, tapping whenever the player's look
 * disagrees with the target box's colour, until the box index changes or the run stops. Index
 * reads PlayerObject's private _currentBoxIndex by reflection, and box-index arithmetic in these
 * tests wraps at 20.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NatShareU;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PlayTests : HostTest
    {
        private static InGameManager Game => InGameManager.Instance;

        private static BoxManager Boxes => Game._boxManager;

        /// <summary>
        /// Reflection throws if the private field is renamed or removed.
        /// </summary>
        private static int Index => (int)typeof(PlayerObject).GetField("_currentBoxIndex", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game._playerObject);

        private static float X(string name) => GameObject.Find(name).transform.position.x;

        /// <summary>Goes from the lobby into a run at the given level, with the boxes made from the given seed.</summary>
        private static void Play(int level = 1, int seed = 7, string then = "click TapButton")
        {
            StartToLobby();
            Profile.currentLevel = level;
            // Seeding after the lobby has loaded fixes the random sequence the run draws from when
            // it builds its boxes.
            Random.InitState(seed);
            Run("click StartButton", "wait 3", then);
        }

        /// <summary>Plays until the player leaves the box it heads to, tapping as a player would to match its colour; returns the frames taken.</summary>
        private static int Hop()
        {
            // Frames are counted so that a hop's length measures the run's speed.
            int at = Index, frames = 0;
            while (Index == at && Game._inGameState == INGAME_STATE.PLAYING)
            {
                // Taps when "target box is white" and "first sprite renderer is on" disagree,
                // which treats the first renderer as the white look.
                if ((Boxes.GetBoxColor(at) == E_COLOR.WHITE) != Game._playerObject._spriteRenderer[0].enabled)
                {
                    Run("tap TouchArea");
                }
                // 0.017 seconds is about one frame at 60 frames per second. The loop also ends
                // when the state leaves PLAYING, so a loss stops it.
                Run("wait 0.017");
                frames++;
            }
            return frames;
        }

        [Fact]
        public void StartTapBeginsTheRunThatHopsEachMoveTimeAndEndsOnTheOtherColour()
        {
            // A tap on the touch area before the start button does not begin the run. After a
            // second the player is still in the white start pose.
            Play(then: "tap TouchArea");
            Run("wait 1");
            Assert.Contains("Jump/White \"Char01_W\" (0, -0.05)", Screen());

            Run("click TapButton", "wait 0.55");
            // The run gains about one metre per half second: 1m at 0.55 seconds and 8m after
            // another 3.5.
            Assert.Contains("ScoreLabel \"1m\"", Screen());
            Run("wait 3.5");
            Assert.Contains("ScoreLabel \"8m\"", Screen());

            // Switching to black keeps the run going for about a second, to 10m. The run then ends
            // between 1 and 1.5 seconds, and the score does not rise after the loss.
            Run("tap TouchArea");
            Assert.Contains("Jump/Black \"Char01_B\"", Screen());
            Assert.DoesNotContain("GAMEOVER", Run("wait 1"));
            Assert.Contains("ScoreLabel \"10m\"", Screen());
            Assert.Contains("GAMEOVER", Run("wait 0.5"));
            Assert.Contains("ScoreLabel \"10m\"", Screen());
        }

        [Fact]
        public void BoxTypesJumpTwoTurnBackAndSwapColoursAheadWhileTheRingGoesPastBoxTwenty()
        {
            // Level 4 with seed 23 gives a layout that shows four box types within 30 hops.
            Play(4, 23);
            Transform camera = GameObject.Find("Main Camera").transform;
            bool back = false;
            var seen = new HashSet<E_BOX_TYPE>();
            for (int hop = 0; hop < 30; hop++)
            {
                int at = Index, score = Game._scoreCount;
                E_BOX_TYPE type = Boxes.GetBoxType(at);
                E_COLOR[] ahead = Enumerable.Range(1, 5).Select(i => Boxes.GetBoxColor((at + i) % 20)).ToArray();
                Hop();
                // A JUMPx2 box moves two boxes and scores 2. While reversed, both the score change
                // and the move go backwards.
                int power = type == E_BOX_TYPE.JUMPx2 ? 2 : 1;
                Assert.Equal(score + (back ? -power : power), Game._scoreCount);
                if (type == E_BOX_TYPE.REVERSE)
                {
                    back = !back;
                    // After turning back, the box four places behind (index + 16 mod 20) is the
                    // matching REVERSE. After turning forward again, the camera trails the player.
                    Assert.True(back ? Boxes.GetBoxType((at + 16) % 20) == E_BOX_TYPE.REVERSE : camera.position.x < Game._playerObject.transform.position.x);
                }
                if (type == E_BOX_TYPE.COLOR_REVERSE)
                {
                    // A COLOR_REVERSE box flips the colour of each of the next five boxes.
                    Assert.Equal(ahead.Select(c => c == E_COLOR.WHITE ? E_COLOR.BLACK : E_COLOR.WHITE), Enumerable.Range(1, 5).Select(i => Boxes.GetBoxColor((at + i) % 20)));
                }
                // Moving backwards adds 20 - power so the modulo stays non-negative, for example
                // (0 + 18) % 20 = 18 for a double jump.
                Assert.Equal((at + (back ? 20 - power : power)) % 20, Index);
                seen.Add(type);
            }
            Assert.Equal(4, seen.Count);
            Assert.Equal(INGAME_STATE.PLAYING, Game._inGameState);
            Assert.True(Boxes.GetDeadBoxCount(Index) > 120);
        }

        [Fact]
        public void CoinIsCollectedOnLandingIntoTheRunsGoldWithAnEffectThatRemovesItself()
        {
            Play();
            // At 1.05 seconds the coin still sits on Box_4. Landing collects it by 1.55, leaving
            // Box_7's coin and a hit effect at x 4.8 that is gone 2 seconds later.
            Run("wait 1.05");
            Assert.Contains("GoldLabel \"0\"", Screen());
            Assert.Contains("Box_4/Coin", Screen());
            Run("wait 0.5");
            string screen = Screen();
            Assert.Contains("GoldLabel \"1\"", screen);
            Assert.DoesNotContain("Box_4/Coin", screen);
            Assert.Contains("Box_7/Coin", screen);
            GameObject effect = GameObject.Find("FX_Item_Gold_hit(Clone)");
            Assert.Equal(4.8f, effect.transform.position.x, 2);
            Run("wait 2");
            Assert.True(effect == null);
        }

        [Fact]
        public void ALevelEndAmongTheFirstBoxesShowsItsLockedCharacter()
        {
            StartToLobby();
            FieldInfo platformCount = typeof(Pixel.GameLevelData).GetField("platformCount");
            // Shortens the level table so that the level-2 run ends among its first boxes, placing
            // the locked character on Box_40, the count written into the fourth entry.
            platformCount.SetValue(TableManager._gameLevelTable.Values[2], 35);
            platformCount.SetValue(TableManager._gameLevelTable.Values[3], 40);
            Profile.currentLevel = 2;
            Run("click StartButton", "wait 3");
            Assert.Matches("Box_40/LockCharacter \"Char02_[WB]\"", Screen());
        }

        [Fact]
        public void LevelEndBoxRaisesTheLevelSpeedsUpShowsItAndUnlocksTheCharacter()
        {
            Play(2);
            int slow = 0;
            // Hops until 59 boxes are behind, keeping the frame count of the last hop at the old
            // speed.
            while (Boxes.GetDeadBoxCount(Index) < 59)
            {
                slow = Hop();
            }
            string before = Screen();
            Assert.Contains("Box_60/LevelUpFlag", before);
            Assert.Matches("Box_60/LockCharacter \"Char02_[WB]\"", before);

            // Landing on the level-end box raises the level, shows it with a tween and unlocks
            // character 2.
            Hop();
            UITweener tween = GameObject.Find("LevelLabel").GetComponent<UITweener>();
            Assert.Equal(3, Profile.currentLevel);
            Assert.Contains("LevelLabel \"Level 3\"", Screen());
            Assert.True(tween.enabled);
            Assert.Contains(2, Profile.unlockCharacterList);
            // The hop after the level-up takes 26 frames against 28 before it, so the speed rose.
            // The level tween then runs for between 2.3 and 2.8 seconds.
            Assert.Equal(new[] { 28, 26 }, new[] { slow, Hop() });
            Run("wait 2.3");
            Assert.True(tween.enabled);
            Run("wait 0.5");
            Assert.False(tween.enabled);

            // After the run ends and the lobby returns, bestLevel reflects the new level and the
            // unlock raises the lobby badge.
            Run("wait 5", "click HomeButton", "wait 3");
            Assert.Equal(3, Profile.bestLevel);
            Assert.Contains("CharacterButton/NewIcon", Screen());
        }

        [Fact]
        public void CameraLeadsThePlayerAndBackgroundTilesMoveAheadAsItPassesThem()
        {
            Play();
            while (Index < 10)
            {
                Hop();
            }
            // The camera stays ahead of the player while running forward.
            Assert.True(X("Main Camera") > Game._playerObject.transform.position.x);
            Assert.Equal(new[] { 0f, 8f, 16f, 24f }, Tiles());
            Hop();
            // The tiles are 8 apart. Once the player passes the first one, it jumps to 32, one
            // step past the last at 24, while the others stay put.
            Assert.Equal(new[] { 32f, 8f, 16f, 24f }, Tiles());
        }

        private static IEnumerable<float> Tiles() => Enumerable.Range(0, 4).Select(i => X("Background" + i));

        [Fact]
        public void GameOverShowsTheResultASecondLaterKeepsTheBestSavesTheGoldAndShowsAnInterstitialEveryThirdPlay()
        {
            Play();
            // The result panel appears between 5.4 and 5.7 seconds: not yet after 0.8 seconds past
            // GAMEOVER, shown after another 0.3.
            Assert.Contains("GAMEOVER", Run("wait 4.6"));
            string log = Run("wait 0.8");
            Assert.DoesNotContain("LevelCountLabel", Screen());
            log += Run("wait 0.3");
            string result = Screen();
            Assert.Contains("LevelCountLabel \"LEVEL 1\"", result);
            Assert.Contains("BestScoreLabel \"8m\"", result);
            Assert.Contains("PlayScoreLabel \"8m\"", result);
            Assert.Contains("PlayGoldLabel \"4\"", result);
            Assert.Contains("MiniPlayer \"mini_player\" (-101.31,", result);
            UserInfo saved = Pixel.Utils.LoadData<UserInfo>("UserInfo.json");
            // Saved gold 104 is the starting 100 plus the 4 coins of this run.
            Assert.Equal((8, 104), (saved.bestScore, saved.gold));

            string[] plays = { log, Replay(), Replay(), Replay() };
            // Only the third play shows an interstitial; the first and the two around it do not.
            Assert.Equal(new[] { false, false, true, false }, plays.Select(p => p.Contains("ShowInterstitial()")));
            Assert.Contains("BestScoreLabel \"8m\"", Screen());
            // The 0m replays leave the best score at 8.
            Assert.Contains("PlayScoreLabel \"0m\"", Screen());
            Assert.Equal(8, Profile.bestScore);
        }

        /// <summary>Restarts from the result and loses on the first box by switching colour.</summary>
        private static string Replay()
        {
            // The tap right after the start switches colour, so the first landing loses.
            return Run("click RestartButton", "wait 1", "click TapButton", "tap TouchArea", "wait 2");
        }

        [Fact]
        public void ResultButtonsDoubleTheGoldOnceSignInToRankShareRestartAndGoHome()
        {
            Play();
            Run("wait 6");
            bool waiting = false;
            // The handler runs while the rewarded video shows, capturing whether the waiting
            // overlay is up at that moment.
            MoPubManager.OnRewardedVideoShownEvent += id => waiting = Screen().Contains("UI_Waiting");
            Run("click RewardButton");
            string result = Screen();
            Assert.True(waiting);
            Assert.DoesNotContain("UI_Waiting", result);
            // The reward doubles the run's gold from 4 to 8, saves 108 and removes the button so
            // it cannot be claimed twice.
            Assert.Contains("PlayGoldLabel \"8\"", result);
            Assert.DoesNotContain("RewardButton", result);
            Assert.Equal(108, Pixel.Utils.LoadData<UserInfo>("UserInfo.json").gold);

            Assert.Contains("Leaderboard:", Run("click RankingButton"));
            Assert.True(Social.localUser.authenticated);
            Run("click ReviewButton");
            Assert.Contains("YesButton", Screen());
            Run("click SettingsButton", "wait 0.5");
            Assert.Contains("SettingsBackButton", Screen());
            Run("click SettingsBackButton", "click ShareButton");
            Assert.Contains("ShareLevelLabel \"1\"", Screen());
            Assert.Contains("ShareScoreLabel \"8\"", Screen());
            Run("click SendShareButton", "wait 0.1");
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(DataPath, "ShareImage.png")));
            // The share writes ShareImage.png to the data folder and hands a 720x573 image with
            // the store link to the share call.
            Assert.Equal((720, 573, "https://play.google.com/store/apps/details?id=com.example.bwrun"), NatShare.Shared.Single());

            Run("click ShareBackButton", "click RestartButton", "wait 0.1");
            // 0.1 seconds after restart the result panel is still up. By 1 second the score, gold
            // and player position are back to box 0.
            Assert.Contains("LevelCountLabel", Screen());
            Run("wait 0.9");
            Assert.Contains("ScoreLabel \"0m\"", Screen());
            Assert.Contains("GoldLabel \"0\"", Screen());
            Assert.Equal((0, Boxes.GetBoxPosition(0)), (Index, Game._playerObject.transform.position));
            Run("click TapButton", "tap TouchArea", "wait 2");
            // After losing at 0m, the leaderboard still holds the best score of 8, and the reward
            // button returns for the new result.
            Assert.Equal(8, GooglePlayGames.PlayGamesPlatform.Instance.Leaderboards.Values.Single());
            Assert.Contains("RewardButton", Screen());

            Run("click HomeButton", "wait 3");
            // The lobby's gold is the saved 108 plus the coins of the last run.
            Assert.Contains("GoldLabel \"" + (108 + Game._coinCount) + "\"", Screen());
        }

        [Fact]
        public void PauseStopsTheRunAndOpensSettingsWhoseBackResumesIt()
        {
            Play();
            // Pausing at 0.7 seconds freezes the player's position and the 1m score for the next
            // second.
            Run("wait 0.7", "click PauseButton", "wait 0.5");
            float x = Game._playerObject.transform.position.x;
            Run("wait 1");
            Assert.Equal(x, Game._playerObject.transform.position.x);
            Assert.Contains("ScoreLabel \"1m\"", Screen());

            // Leaving the settings resumes the run, and a second later it reaches 3m.
            Run("click SettingsBackButton", "wait 1");
            Assert.True(Game._playerObject.transform.position.x > x);
            Assert.Contains("ScoreLabel \"3m\"", Screen());
            Assert.DoesNotContain("SettingsBackButton", Screen());
        }

        [Fact]
        public void DoubleJumpOverTheLevelEndStillLevelsUpButAnUnlockedCharacterIsNotUnlockedAgain()
        {
            StartToLobby();
            // Saving before Play matters because Play restarts the lobby and reloads the profile
            // from the file.
            Profile.unlockCharacterList = new[] { 1, 2 };
            GameGlobal.Instance.SaveUserInfo();
            // Seed 4 places a JUMPx2 on the box reached after 58 boxes, so the next hop jumps over
            // the level-end box.
            Play(2, 4);
            while (Boxes.GetDeadBoxCount(Index) < 58)
            {
                Hop();
            }
            Assert.Equal(E_BOX_TYPE.JUMPx2, Boxes.GetBoxType(Index));
            Assert.Contains("Box_60/LevelUpFlag", Screen());
            Assert.DoesNotContain("LockCharacter", Screen());
            Hop();
            // Skipping the level-end box still levels up. Character 2, already unlocked, is not
            // added again, and the UnlockCharacter preference stays 0.
            Assert.Equal(3, Profile.currentLevel);
            Assert.Equal(new[] { 1, 2 }, Profile.unlockCharacterList);
            Assert.Equal(0, PlayerPrefs.GetInt("UnlockCharacter", 0));
            Assert.Contains("\"Char01_", Screen());
        }

        [Fact]
        public void LevelsPastTheTableReplayTheTopLevelsBoxesAtItsSpeed()
        {
            Play(6);
            // Level 6 lies past the table, so the run reuses the top level's 150 boxes. A hop
            // takes 21 frames, faster than level 2's 28.
            Assert.Equal(150, Boxes.GetDeadBoxCount(0));
            Assert.Equal(21, Hop());
            Assert.Contains("LevelLabel \"Level 6\"", Screen());
        }

        [Fact]
        public void FailedRewardAdUsesTheTryWithoutAddingGoldAndHidesTheOverlay()
        {
            Play();
            Run("wait 6");
            // The next rewarded load fails, so the click uses up the button without doubling the
            // gold and leaves no waiting overlay.
            MoPubAndroid.FailNextRewardedLoad = true;
            Run("click RewardButton");
            string result = Screen();
            Assert.DoesNotContain("UI_Waiting", result);
            Assert.DoesNotContain("RewardButton", result);
            Assert.Contains("PlayGoldLabel \"4\"", result);
            Assert.Equal(104, Profile.gold);
        }
    }
}
