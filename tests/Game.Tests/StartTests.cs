// Start-up jobs (launch, remote settings, save and restore, the board-generator test) and the rules they rest on.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Tests start-up behaviour by launching the game with Launch.NewPlayer, optionally with a JSON
    /// of remote values, changing state, then calling Launch.Restart and reading the result back.
    /// State is read through the GameManager singleton and ZPlayerPrefs, so values asserted after a
    /// restart are the ones that persisted. J40 also drives the board-generator simulator directly,
    /// using reflection to set and call its private members. Ends puts a time limit on calls that
    /// could loop.
    /// </summary>
    public class StartTests
    {
        /// <summary>
        /// Reads GameManager.instance on every access instead of caching it, so after
        /// Launch.Restart the tests see the current instance.
        /// </summary>
        static GameManager gm { get { return GameManager.instance; } }
        /// <summary>
        /// Name of the active scene, used to tell which screen a launch ended on.
        /// </summary>
        static string scene() { return SceneManager.GetActiveScene().name; }

        [Fact]
        public void J01_NewPlayerStartsOnTheTutorialLevelAndASecondLaunchRestoresTheProfile()
        {
            Launch.NewPlayer();
            Assert.Equal("Board", scene());
            Assert.Equal(gm.playerGetLevelIdForTutorial(), gm.levelGetCurrentLevelID());
            // A new player's hard balance equals the initial-amount setting; both are 100 here.
            Assert.Equal(100, gm.settingGetInitialAmountOfHardCurrency());
            Assert.Equal(100, gm.playerGetHardCurrencyBalance());
            Assert.Equal(0, gm.playerGetSoftCurrencyBalance());
            Assert.Equal("en", gm.settingGetLanguage());
            // On a fresh profile only the double-letters tutorial flag is set, while the three
            // tutorial checks on the next line are all false.
            Assert.Equal(1, ZPlayerPrefs.GetInt("player_tutorialBoardDoubleLettersCompleted"));
            Assert.False(gm.playerIsTutorialMainMenuCompleted() || gm.playerIsTutorialBoardNormalCompleted() || gm.playerIsTutorialBoardHolesCompleted());
            string id = gm.playerGetPlayerID();
            // The restart must keep the player ID and count this as session 2, landing on MainMenu
            // instead of Board.
            Launch.Restart();
            Assert.Equal("MainMenu", scene());
            Assert.Equal(id, gm.playerGetPlayerID());
            Assert.Equal(2, gm.playerGetNumberOfSession());
        }

        [Fact]
        public void J02_RemoteValuesReachTheGameAndPersist()
        {
            var host = Launch.NewPlayer(@"{""settings_initialAmountOfHardCurrency"":""250"",""settings_powerUpPriceShuffle"":""15"",""settings_setSpecialSaleMinGap"":""90"",
                ""pack_02"":""02;2;0;3;80;0001;food"",""level_01001"":""01001;normal;11110000;5;1_0_0_0_0;6;6;1;300;0;;60;3;0;0;0"",
                ""quest_00002"":""00002;2;0;hardCurrency-25;10;"",""store_offer"":""1;20991231000000"",
                ""storeItem_android_hard_currency_pack_1_0"":""android_hard_currency_pack_1_0;consumable;1.29;120 coins;A pouch;120;0"",
                ""general_message"":""Hello"",""settings_hiddenObjectStartAmount"":""14"",""newPlayer_1"":""settings_powerUpPriceShuffle=15""}");
            // The remote settings_initialAmountOfHardCurrency of 250 replaces the 100 seen in J01.
            Assert.Equal(250, gm.playerGetHardCurrencyBalance());
            Assert.Equal("Hello", gm.messageGetMessagePayload()["general_message"]);
            Assert.True(gm.storeIsOffersRunning());
            // Assert.Single with an expected value requires exactly one log entry equal to it, so
            // the new-player event is logged once.
            Assert.Single(host.log, "Analytics: Loading / NewPlayer / Complete = 1");
            // Clears the variable before restarting, so the assertions after the restart run with
            // it unset.
            Environment.SetEnvironmentVariable("REMOTE_CONFIG_FILE", null);
            Launch.Restart();
            Assert.Equal(15, gm.settingGetPowerUpPrice(PowerUp.PowerUpType.shuffle));
            Assert.Equal(90, ZPlayerPrefs.GetInt("settings_specialSaleMinGap"));
            Assert.Equal(14, gm.settingGetHiddenObjectStartAmount());
            Assert.Equal(80, gm.packGetHardCurrencyRewards(2));
            Assert.Equal(5, gm.packGetLevelsOfPack(1).Find(l => l.getLevelID() == 1001).getNumberOfWordsToFind());
            // The remote reward "hardCurrency-25" comes back as "hardCurrency_25".
            Assert.Equal("hardCurrency_25", gm.questGetListOfQuests().Find(q => q.getQuestID() == 2).getRewards());
            Assert.Equal("1.29", gm.storeGetPriceBySku("android_hard_currency_pack_1_0"));
            // Still 250 after the restart, so the initial amount is not granted a second time.
            Assert.Equal(250, gm.playerGetHardCurrencyBalance());
        }

        [Fact]
        public void J03_BalancesProgressShapesAndQuestsSurviveARestart()
        {
            Launch.NewPlayer();
            foreach (Level l in gm.packGetLevelsOfPack(1).ToArray())
                gm.progressionAddLevelResult(l.getLevelID(), 40, "00001", true, false);
            Assert.True(gm.packCheckIfShapeUnlocked(1003));
            gm.questOnLevelComplete(Level.LevelType.normal, true, false, 3, 1);
            gm.transactionPerformPowerUpPurchase(PowerUp.PowerUpType.letterHint, 20);
            Launch.Restart();
            // 100 starting hard currency minus the 20 paid for the letter hint gives 80.
            Assert.Equal(80, gm.playerGetHardCurrencyBalance());
            Assert.Equal(4, gm.playerGetSoftCurrencyBalance());
            Assert.True(gm.progressionIsLevelCompleted(1003));
            Assert.False(gm.progressionIsLevelCompleted(2000));
            // A negative level ID answers false rather than throwing.
            Assert.False(gm.progressionIsLevelCompleted(-10));
            Assert.True(gm.packIsShapeUnlocked(1));
            Assert.Equal(1, gm.progressionGetNumberOfShapes());
            Assert.Equal(1, gm.progressionGetProgressOfQuest(1));
            // Dates are kept in the Gregorian calendar whatever the device's culture.
            var culture = CultureInfo.CurrentCulture;
            // Thai culture uses the Buddhist calendar by default, so the date is written under it.
            // The original culture is restored before the read that follows.
            CultureInfo.CurrentCulture = new CultureInfo("th-TH");
            gm.playerSetRouletteDailyLastDay(DateTime.Today);
            Launch.Restart();
            CultureInfo.CurrentCulture = culture;
            Assert.Equal(DateTime.Today, gm.playerGetRouletteDailyLastDay());
        }

        // Level 01004 asks for more words than any picture of its pack holds.
        [Fact]
        public void J40_TestLevelsReportsAStatusPerLevel()
        {
            // Replaces level 01004 with a record that asks for 20 words.
            var host = Launch.NewPlayer(@"{""level_01004"":""01004;normal;11110000;20;1_0_0_0_0;6;6;4;300;0;;60;0;0;0;0""}");
            host.Tap("UIManager.onTapOnTestLevels");
            // The first field after "TestLevels:" is the status. Level 01000 reports 1 and level
            // 01004 reports -10.
            Assert.Contains(host.log, s => s.StartsWith("Debug: TestLevels: 1,01000,00"));
            Assert.Contains("Debug: TestLevels: -10,01004,", host.log);
            // A placement undone for a later word leaves no letters; a set always read twice is refused;
            // unfitting reset words end; an inverted hidden word is taken out.
            Assert.True(Sim("10000000", "ABC;CDE").boardGeneratorInit());
            Assert.False(Sim("10000000", "POT;TOP").boardGeneratorInit());
            var sim = Sim("00001000", "");
            // The reset must both return false and finish within the Ends time limit.
            Assert.True(Ends(() => Assert.False(sim.resetBoard(new[] { "ABCDEFGH" }, ""))));
            Assert.True(sim.resetBoard(new[] { "ABC", "CDE" }, "CDE"));
            Assert.NotNull(BoardTests.priv(sim, "hiddenObjectPosition"));
            // A large dictionary gives its reduced size, and a start is found once all are used.
            var dictionary = Enumerable.Range(0, 20).Select(i => "W" + i).ToList();
            var subset = typeof(TestBoardGeneratorSimulator).GetMethod("getSubsetOfDictionary", BindingFlags.NonPublic | BindingFlags.Instance);
            // Twenty-one calls on a 20-word dictionary ensure at least one call comes after every
            // word has been used. Each call must still return 13 words.
            Assert.True(Ends(() => { for (int i = 0; i < 21; i++) Assert.Equal(13, ((string[])subset.Invoke(sim, new object[] { dictionary, 5 })).Length); }));
        }

        /// <summary>
        /// Runs the action on the thread pool and waits up to 20000 ms, returning true only if it
        /// finished in time. If an assert inside fails, Wait throws an AggregateException, so the
        /// test fails rather than getting false. After a timeout the task keeps running.
        /// </summary>
        internal static bool Ends(Action a) { return System.Threading.Tasks.Task.Run(a).Wait(20000); }

        // A 5x1 board test on a picture of the given words, along the given directions.
        static TestBoardGeneratorSimulator Sim(string directions, string words)
        {
            var level = new Level();
            // Only the directions field varies; the rest of the record is fixed for every
            // simulator.
            level.setLevel("01000;normal;" + directions + ";2;1_0_0_0_0;5;1;0;300;0;;60;0;0;0;0");
            var sim = new TestBoardGeneratorSimulator(level);
            // Sets the private candidate field by reflection. If that field is renamed, GetField
            // returns null and this line throws.
            sim.GetType().GetField("candidate", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sim, BoardTests.Picture(words));
            return sim;
        }

        [Fact]
        public void Settings_MissingKeyLoadsTheDefaultsFile()
        {
            Launch.NewPlayer();
            // Deleting one settings key is enough for the restart to reload every setting from the
            // defaults. That is why the changed rate-us reward of 5 also reverts to 100, and why
            // 10 is written back under the deleted key.
            ZPlayerPrefs.DeleteKey("settings_powerUpPriceShuffle");
            ZPlayerPrefs.SetInt("settings_rateUsPopUpReward", 5);
            Launch.Restart();
            Assert.Equal(10, gm.settingGetPowerUpPrice(PowerUp.PowerUpType.shuffle));
            Assert.Equal(100, gm.settingGetRateUsPopUpReward());
            Assert.Equal(10, ZPlayerPrefs.GetInt("settings_powerUpPriceShuffle"));
        }

        [Fact]
        public void Progression_FillsUnplayedLevelsBeforeTheFurthestPlayed()
        {
            Launch.NewPlayer();
            // Records a result only for level 2001. After the restart the earlier levels 01002 and
            // 2000 are filled in as completed, 2002 stays open, and the progression holds 6
            // levels.
            gm.progressionAddLevelResult(2001, 40, "00007", true, false);
            Launch.Restart();
            Assert.Equal("01002;999;99999;1;1", ZPlayerPrefs.GetString("progression_en_01002"));
            Assert.True(gm.progressionIsLevelCompleted(2000));
            Assert.False(gm.progressionIsLevelCompleted(2002));
            var progression = (Progression)BoardTests.priv(gm, "progression");
            Assert.Equal(6, progression.getNumberOfLevels());
        }

        [Fact]
        public void Player_RebuildsALostSoftBalanceFromProgression()
        {
            Launch.NewPlayer();
            gm.progressionAddLevelResult(1000, 40, "00001", true, false);
            gm.progressionAddLevelResult(1001, 40, "00002", true, false);
            // With the stored soft balance deleted, the restart rebuilds it as awarded minus spent
            // from progression and writes it back to ZPlayerPrefs.
            ZPlayerPrefs.DeleteKey("player_softCurrencyBalance");
            Launch.Restart();
            Assert.True(gm.playerGetSoftCurrencyBalance() >= 2);
            Assert.Equal(gm.progressionGetTotalNumberOfSoftCurrencyAwarded() - gm.progressionGetTotalNumberOfSoftCurrencySpent(), gm.playerGetSoftCurrencyBalance());
            Assert.Equal(gm.playerGetSoftCurrencyBalance(), ZPlayerPrefs.GetInt("player_softCurrencyBalance"));
        }

        [Fact]
        public void Records_RoundTripThroughTheirSemicolonLines()
        {
            Launch.NewPlayer();
            string level = "01003;rush;11110000;5;1_0_0_0_0;6;6;3;300;30;;60;0;0;0;5_8", pack = "02;2;0;3;75;0001;food_animals";
            string quest = "00003;3;30;hardCurrency-30;3;", item = "android_hard_currency_pack_1_1;consumable;0.79;100 coins;Sale;100;20";
            var l = new Level(); l.setLevel(level);
            var p = new Pack(); p.setPack(pack);
            var q = new Quest(); q.setQuest(quest);
            var s = new StoreItem(); s.setItem(item);
            // Each record must serialise back to exactly the line it was parsed from.
            Assert.Equal(level, l.levelToString());
            Assert.Equal(pack, p.packToString());
            Assert.Equal(quest, q.questToString());
            Assert.Equal(item, s.storeItemToString());
            // The getters convert separators: the "_" in categories becomes ";", the reward's "-"
            // becomes "_", and double letters "5_8" become "5;8".
            Assert.Equal("food;animals", p.getImageCategories());
            Assert.Equal("hardCurrency_30", q.getRewards());
            Assert.Equal("5;8", l.getConfigOfDoubleLetters());
        }
    }
}
