/*
 * Checks the game's data layer against the shipped tables. It covers a profile saved through
 * GameGlobal and read back after an engine reset, the values TableManager loads, and the platform
 * counts at which BoxFactory raises the level. xUnit builds a new instance for each test, so the
 * constructor resets the engine and reloads every table before each test runs. Tests therefore
 * never see another test's singletons or tables.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DataTests : HostTest
    {
        public DataTests()
        {
            Engine.Reset();
            TableManager.LoadAllTable();
        }

        /// <summary>
        /// Reduces the boxes to (count id, locked character id) pairs for the boxes flagged as
        /// level-up, so a whole sequence of level ends can be compared as one array.
        /// </summary>
        private static (int, int)[] LevelUps(IEnumerable<TBoxInfo> boxes)
        {
            return boxes.Where(b => b._isLevelUp).Select(b => (b._countId, b._lockCharacterId)).ToArray();
        }

        [Fact]
        public void ProfileSavedByGameGlobalLoadsBackWithItsGoldAndLists()
        {
            GameGlobal global = GameGlobal.Instance;
            global.LoadUserInfo();
            Assert.Equal(100, global._userInfo.gold);
            global._userInfo.gold = 345;
            global.SetUnlockCharacter(3);
            global.PurchaseCharacter(3);
            // The saved file must not contain the digits 345 verbatim, so gold cannot be stored as
            // plain text in UserInfo.json.
            Assert.DoesNotContain("345", File.ReadAllText(Path.Combine(DataPath, "UserInfo.json")));

            // Resetting the engine drops the GameGlobal instance. The values checked below must
            // therefore come back through LoadUserInfo rather than from the old object.
            Engine.Reset();
            GameGlobal.Instance.LoadUserInfo();
            Assert.NotSame(global, GameGlobal.Instance);
            Assert.Equal(345, Profile.gold);
            // Character 1 is already in the profile, and 3 was added by the unlock and the
            // purchase above, giving {1, 3} in both lists.
            Assert.Equal(new[] { 1, 3 }, Profile.ownedCharacterList);
            Assert.Equal(new[] { 1, 3 }, Profile.unlockCharacterList);
        }

        [Fact]
        public void TableManagerLoadsTheShippedTablesAfresh()
        {
            TableManager.LoadAllTable();
            IReadOnlyList<Pixel.GameLevelData> levels = TableManager._gameLevelTable.Values;
            Assert.Equal(Enumerable.Range(1, 10), levels.Select(r => r.id));
            // Rows with levelEnd set to 1 close a level. Their platform counts 30, 60, 100, 150
            // and 210 are the boundaries BoxFactory is checked against below.
            Assert.Equal(new[] { 30, 60, 100, 150, 210 }, levels.Where(r => r.levelEnd == 1).Select(r => r.platformCount));
            Assert.Equal(0.38f, TableManager._gameLevelTable.GetDataFromId(8).gmaeSpeed);
            CharacterData dash = TableManager._characterTable.GetDataFromId(3);
            Assert.Equal(("Dash", "Char03", 200, 3), (dash.characterName, dash.imageName, dash.cost, dash.openLevel));
            // Id 6 has no row, and the lookup gives null rather than throwing.
            Assert.Null(TableManager._characterTable.GetDataFromId(6));
            Assert.Equal("DIALOG_RATING_COMPLETE", TableManager._dialogTable.GetDataFromId("RatingComplete").description);
            Assert.Equal((3, 5, 50), (TableManager._gameFactor.adsInterstitialCount, TableManager._gameFactor.rewardTime, TableManager._gameFactor.rewardValue));
        }

        [Fact]
        public void BoxFactoryRaisesTheLevelOnEachLevelEndRowAndWrapsToTheTopLevel()
        {
            BoxFactory factory = new BoxFactory();
            factory.Init(1);
            Assert.Equal(0, factory.GetPlatformStartCount());
            List<TBoxInfo> boxes = Enumerable.Range(1, 30).Select(factory.GetBoxInfo).ToList();
            Assert.All(boxes, b => Assert.Equal(E_BOX_TYPE.BASE, b._boxType));
            // Before any box is drawn the start count is 0. After the 30 boxes of level 1 it has
            // moved to 30, the end of that level.
            Assert.Equal(30, factory.GetPlatformStartCount());
            boxes.AddRange(Enumerable.Range(31, 180).Select(factory.GetBoxInfo));
            // The first level end unlocks no character (0); the next four level ends lock
            // characters 2 to 5 in turn.
            Assert.Equal(new[] { (30, 0), (60, 2), (100, 3), (150, 4), (210, 5) }, LevelUps(boxes));

            // After 210 boxes the start count stays at 150, the start of the top level. Drawing
            // counts 151 to 210 again therefore yields only the last level end.
            Assert.Equal(150, factory.GetPlatformStartCount());
            Assert.Equal(new[] { (210, 5) }, LevelUps(Enumerable.Range(151, 60).Select(factory.GetBoxInfo)));
        }

        [Fact]
        public void BoxFactoryStartsALaterLevelWhereThePreviousOneEnded()
        {
            GameGlobal.Instance._userInfo = new UserInfo { currentLevel = 3 };
            BoxFactory factory = new BoxFactory();
            factory.Init(3);
            // Level 3 starts at 60, the end of level 2, ends at 100 and moves at 0.42.
            Assert.Equal((60, 60, 100, 0.42f), (factory.GetPlatformStartCount(), factory.GetStartBoxCount(), factory.GetEndBoxCount(), factory.GetMoveSpeed()));
            Assert.Equal(new[] { (100, 3) }, LevelUps(Enumerable.Range(61, 40).Select(factory.GetBoxInfo)));

            // The profile's currentLevel is set as well as passed to Init, keeping both in step.
            // Level 7 falls in the 150 to 210 span of the last level end, at speed 0.35.
            GameGlobal.Instance._userInfo.currentLevel = 7;
            factory.Init(7);
            Assert.Equal((150, 150, 210, 0.35f), (factory.GetPlatformStartCount(), factory.GetStartBoxCount(), factory.GetEndBoxCount(), factory.GetMoveSpeed()));
        }
    }
}
