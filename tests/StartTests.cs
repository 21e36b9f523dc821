/*
 * Walks a new player through the intro, the lobby, a tutorial run, game over, the result screen,
 * home, and a fresh start, checking screen text and that earned gold persists.
 */
using Xunit;

namespace Game.Tests
{
    public class StartTests : HostTest
    {
        [Fact]
        public void NewPlayerGoesFromIntroThroughARunAndBackToALobbyThatKeepsTheCoins()
        {
            Start();
            // During the intro the lobby's level text is not shown yet; after 1.5 seconds the
            // lobby appears.
            Assert.DoesNotContain("LEVEL 1", Screen());

            Run("wait 1.5");
            string lobby = Screen();
            Assert.Contains("GoldLabel \"100\"", lobby);
            Assert.Contains("\"LEVEL 1\"", lobby);
            Assert.Contains("CharacterImage \"Char01\"", lobby);

            Run("click StartButton", "wait 3");
            string inGame = Screen();
            Assert.Contains("TutorialImage", inGame);
            Assert.Contains("TapButton", inGame);
            Assert.Contains("ScoreLabel \"0m\"", inGame);

            Run("click TapButton", "wait 1");
            Assert.Matches("ScoreLabel \"[1-9][0-9]*m\"", Screen());

            string end = Run("wait 8");
            Assert.Contains("GAMEOVER", end);
            string result = Screen();
            Assert.Contains("LevelCountLabel \"LEVEL 1\"", result);
            // Coins earned are the gold gain over the starting 100 shown in the lobby.
            int coins = Profile.gold - 100;
            Assert.Contains("PlayGoldLabel \"" + coins + "\"", result);
            Assert.Contains("PlayScoreLabel \"" + Profile.bestScore + "m\"", result);

            Run("click HomeButton", "wait 3");
            Assert.Contains("GoldLabel \"" + (100 + coins) + "\"", Screen());

            // Restarting keeps the coins, so the gold total must be saved, not held only in
            // memory.
            StartToLobby();
            Assert.Contains("GoldLabel \"" + (100 + coins) + "\"", Screen());
        }
    }
}
