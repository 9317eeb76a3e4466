// The main menu's jobs as a returning player does them, and the rules they rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test boots its own game through Launch, so nothing carries over between tests but the
    /// static state that Launch.Restart resets. Tests run one at a time because of the assembly's
    /// CollectionBehavior setting. This matters because the game's singleton, the environment
    /// variables and static events are shared by the whole process.
    /// </summary>
    public class MainMenuTests
    {
        /// <summary>
        /// Remote config with a single quest. The tests show that one Facebook tap completes it
        /// ("Visit our Facebook page 1 times") and that claiming it raises hard currency from 100
        /// to 120.
        /// </summary>
        const string FacebookQuest = "{\"quest_00001\":\"00001;1;12;hardCurrency-20;1;\"}";
        /// <summary>
        /// Set by Menu and reassigned after every Launch.Restart. Tap and Find must act on the
        /// latest boot, not on objects from an earlier one.
        /// </summary>
        GameHost host;
        /// <summary>
        /// Read anew on each use rather than cached, so after a restart it gives whichever instance
        /// the latest boot set.
        /// </summary>
        static GameManager gm { get { return GameManager.instance; } }
        /// <summary>
        /// Tells the main menu ("MainMenu") from a running level ("Board").
        /// </summary>
        static string scene { get { return SceneManager.GetActiveScene().name; } }

        // A returning player (the welcome level was started in the first session) whose main-menu tutorials are done and,
        // unless asked otherwise, whose roulette was spun today: the second launch opens on the pack list.
        GameHost Menu(string remote = null, bool tutorials = true, bool roulette = true, Action profile = null)
        {
            // The first boot stands for the first session; its host is dropped. The prefs below
            // are written into this profile and only take effect at the next boot. A null remote
            // clears REMOTE_CONFIG_FILE rather than pointing it at a file.
            Launch.NewPlayer(remote);
            // Builds keys such as "player_tutorialMainMenuQuickPlayCompleted". J09 passes false to
            // see the tutorial sequence from its first step.
            if (tutorials)
                foreach (string k in new[] { "QuickPlay", "Ads", "Quests" }) ZPlayerPrefs.SetInt("player_tutorialMainMenu" + k + "Completed", 1);
            // Today's midnight, written as yyyyMMddHHmmss, counts as today's spin, so the daily
            // roulette does not open at boot. RouletteOddsAndStreak passes false and writes its
            // own dates.
            if (roulette) ZPlayerPrefs.SetString("player_rouletteDailyLastDay", DateTime.Today.ToString("yyyyMMddHHmmss"));
            // Runs after the defaults so it can override them, and before the restart so the game
            // reads its values at boot.
            profile?.Invoke();
            // Restart keeps the profile folder but clears static delegates, Unity objects and
            // bools. The new host is stored so Tap and Find use it.
            return host = Launch.Restart();
        }

        /// <summary>
        /// Passes each string to the host in order. The strings used here are "Type.method",
        /// "Type#index.method", a method with an argument, "Escape" and "wait:n".
        /// </summary>
        void Tap(params string[] taps) { foreach (string t in taps) host.Tap(t); }
        /// <summary>
        /// The host's i-th component of type T; the tests read null as "not on screen".
        /// </summary>
        T Find<T>(int i = 0) where T : Component { return host.Find<T>(i); }
        /// <summary>
        /// Finds only non-public instance fields declared on the runtime type. A wrong name makes
        /// GetField return null, and GetValue then throws a NullReferenceException.
        /// </summary>
        static object priv(object o, string field) { return o.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o); }

        [Fact]
        public void J04_BrowsePacks()
        {
            Menu();
            Assert.Equal("MainMenu", scene);
            // Pack buttons 1 to 4 carry the named packs in this order. Button 0 is the quick-play
            // tile used in J07 and J34.
            Assert.Equal(new[] { "Arcade", "Animals", "Food", "Nature" }, Enumerable.Range(1, 4).Select(i => Find<PackButton>(i).titleLabel.text));
            // Opening quests and then story must leave only the pack panel showing, so the two
            // tabs exclude each other.
            Tap("UIManager.onTapOnQuest", "UIManager.onTapOnStory");
            Assert.True(Find<MainMenuController>().contentPanelPack.isVisible);
            Assert.False(Find<MainMenuController>().contentPanelQuest.isVisible);
        }

        [Fact]
        public void J05_UnlockPackWithSoftCurrency()
        {
            Menu();
            // A new player has no soft currency, so tapping button 3 (pack id 2, the button index
            // minus one) only shows the not-enough popup.
            Tap("PackButton#3.clickOnPack");
            Assert.False(gm.packIsPackUnlocked(2));
            Assert.True(Find<MainMenuController>().contentPanelPack.isVisible);
            Assert.True(Find<MainMenuController>().noEnoughSoftCurrencyPopUp.isVisible);
            Tap("UIManager.onTapOnCloseOnNotEnoughWorchysPopUp");
            Assert.False(Find<MainMenuController>().noEnoughSoftCurrencyPopUp.isVisible);
            // The worked numbers: 5 added minus the pack's price of 3 leaves 2, which the balance
            // label must also show.
            gm.playerAddSoftCurrencyBalance(5);
            Tap("PackButton#3.clickOnPack");
            Assert.True(gm.packIsPackUnlocked(2));
            Assert.Equal(2, gm.playerGetSoftCurrencyBalance());
            Assert.Equal("2", Find<MainMenuController>().softCurrencyBalance.text);
            // The unlock counter rises to 1 only for the paid unlock, not for the failed tap.
            Assert.Equal(1, ZPlayerPrefs.GetInt("player_numberOfPacksUnlocked"));
        }

        [Fact]
        public void J06_OpenPackAndPickLevel()
        {
            Menu();
            // Button 2 is Animals, and its title moves to the back button on the level list.
            Tap("PackButton#2.clickOnPack");
            Assert.Equal("Animals", Find<LevelButton>().backButtonPackTitle.text);
            // Counts the level buttons that exist among indices 0 to 8; the Animals pack has 5.
            Assert.Equal(5, Enumerable.Range(0, 9).Count(i => Find<LevelButton>(i) != null));
            // Tapping the third level button leaves the menu in place; only button 1 opens the
            // board, on level 1000.
            Tap("LevelButton#2.clickOnLevel");
            Assert.Equal("MainMenu", scene);
            Tap("LevelButton#1.clickOnLevel");
            Assert.Equal("Board", scene);
            Assert.Equal(1000, gm.levelGetCurrentLevelID());
        }

        [Fact]
        public void J07_QuickPlay()
        {
            // Marks the MainMenu and BoardArcade tutorials done, so no tutorial step takes the
            // taps that follow.
            Menu(profile: () => { foreach (string k in new[] { "MainMenu", "BoardArcade" }) ZPlayerPrefs.SetInt("player_tutorial" + k + "Completed", 1); });
            // A new profile stores "01000" as its current level. J34's "01001" shows the tile's
            // pack id following this value.
            Assert.Equal("01000", ZPlayerPrefs.GetString("board_current_levelInformation"));
            Tap("PackButton#0.clickOnPack");
            Assert.Equal("Board", scene);
            Assert.Equal(1000, gm.levelGetCurrentLevelID());
            // An arcade board is saved once a word is found (a swipe over its cells), and resumes from the quick tile too.
            Tap("UIManager.getClickFromArcadeLevelPack", "BoardLevelStartPopUp.onPlayButtonPressed");
            // The word list and letter grid live in a private controller inside the board. The
            // test reads them so it can swipe a real word; the out value d is not used afterwards.
            var das = priv(Find<BoardControllerPuzzle>(), "boardControllerDrawAndSwype");
            var w = ((List<BoardWordToFind>)priv(das, "words"))[0];
            int d;
            BoardTests.Swipe(host, BoardTests.Cells((BoardLetter[,])priv(das, "board"), w, out d).ToArray());
            // Leaving through pause and quit, then restarting, means the arcade save must come
            // from the profile rather than from memory.
            Tap("BoardTopInfoBar.onPauseButtonPressed", "BoardPausePopUp.onQuitButtonPressed");
            host = Launch.Restart();
            Tap("PackButton#0.clickOnPack");
            // Lines in the host log that start with "!" are treated as errors. Resuming from the
            // quick tile must write none.
            Assert.DoesNotContain(host.log, l => l.StartsWith("!"));
            Tap("BoardLevelStartPopUp.onPlayButtonPressed");
            // The quick tile now resumes the arcade level rather than 1000, with the swiped word
            // already among those found.
            Assert.Equal(-10, gm.levelGetCurrentLevelID());
            Assert.Contains(w.getValue(), (List<string>)priv(priv(Find<BoardControllerPuzzle>(), "boardControllerDrawAndSwype"), "wordsFound"));
        }

        [Fact]
        public void J08_ArcadePack()
        {
            Menu();
            Tap("UIManager.getClickFromArcadeLevelPack");
            Assert.Equal("Board", scene);
            // The arcade pack always starts level id -10, whose type is arcade.
            Assert.Equal(-10, gm.levelGetCurrentLevelID());
            Assert.Equal(Level.LevelType.arcade, gm.levelGetCurrentLevelInformation().getTypeBoard());
        }

        [Fact]
        public void J09_MainMenuTutorials()
        {
            // With no main-menu tutorial done, the first step is QuickPlay.
            Menu(tutorials: false);
            Assert.Equal("MainMenuQuickPlay", Find<TutorialPanel>().tutorialStep.ToString());
            // Finishing the QuickPlay step saves it as completed and takes the player to the
            // board. A restart is needed to see the menu's next step.
            Tap("TutorialPanel.onContinueButtonClicked", "TutorialPanel.onOutAnimationFinished");
            Assert.Equal(1, ZPlayerPrefs.GetInt("player_tutorialMainMenuQuickPlayCompleted"));
            Assert.Equal("Board", scene);
            host = Launch.Restart();
            Assert.Equal("MainMenuAds", Find<TutorialPanel>().tutorialStep.ToString());
            // The Ads step ends when its panel's out animation finishes; opening the quest tab
            // then brings up the Quests step.
            Tap("TutorialPanel.onContinueButtonClicked", "TutorialPanel.onOutAnimationFinished", "UIManager.onTapOnQuest");
            Assert.Equal("MainMenuQuests", Find<TutorialPanel>().tutorialStep.ToString());
            Tap("TutorialPanel.onContinueButtonClicked", "TutorialPanel.onOutAnimationFinished");
            Assert.Equal(1, ZPlayerPrefs.GetInt("player_tutorialMainMenuAdsCompleted"));
            Assert.Equal(1, ZPlayerPrefs.GetInt("player_tutorialMainMenuQuestsCompleted"));
            Assert.True(Find<MainMenuController>().contentPanelQuest.isVisible);
        }

        [Fact]
        public void J10_ExitWithBackKey()
        {
            Menu();
            // Escape opens the exit panel. "Stay" removes it once its out animation ends, without
            // asking to quit.
            Tap("Escape", "MainMenuExitPanel.onStayButtonClicked", "MainMenuExitPanel.onOutAnimationFinished");
            Assert.Null(Find<MainMenuExitPanel>());
            Assert.False(Application.quitRequested);
            // Only the quit button sets Application.quitRequested.
            Tap("Escape", "MainMenuExitPanel.onQuitButtonClicked", "MainMenuExitPanel.onOutAnimationFinished");
            Assert.True(Application.quitRequested);
        }

        [Fact]
        public void J25_QuestsTabAndClaim()
        {
            Menu(FacebookQuest);
            Tap("UIManager.onTapOnQuest");
            // Quest button 1 shows progress as found/target, 0 of 1 before the Facebook visit.
            Assert.Equal("0/1", Find<QuestButton>(1).questProgress.text);
            // OK closes the completion popup without claiming. The claim then comes from the quest
            // list, moving quest 1 from the unlocked to the completed list and adding 20 coins
            // (100 to 120).
            Tap("UIManager.onTapOnFacebook", "QuestCompletedPopUp.onOKButtonPressed", "UIManager.onTapOnQuest", "QuestButton#1.onQuestClaimed");
            Assert.Equal(120, gm.playerGetHardCurrencyBalance());
            Assert.Empty(gm.questGetListUnlockedQuests());
            Assert.Equal(1, gm.questGetListCompletedQuests().Single().getQuestID());
        }

        [Fact]
        public void J26_QuestCompletedPopUp()
        {
            Menu(FacebookQuest);
            Tap("UIManager.onTapOnFacebook");
            Assert.Equal("Visit our Facebook page 1 times", Find<QuestCompletedPopUp>().questDescription.text);
            // Claiming from the popup credits the reward before OK. The popup is then hidden but
            // still found, since Find returns it.
            Tap("QuestCompletedPopUp.onClaimButtonPressed", "wait:2", "QuestCompletedPopUp.onOKButtonPressed");
            Assert.Equal(120, gm.playerGetHardCurrencyBalance());
            Assert.False(Find<QuestCompletedPopUp>().GetComponent<DoozyUI.UIElement>().isVisible);
        }

        [Fact]
        public void J27_ShopCoinsAndRemoveAds()
        {
            Menu();
            Tap("UIManager.onTapOnShop");
            Assert.Equal("Remove ads", Find<StoreItemButton>(4).shopPackTitle.text);
            // Without payNextPurchase the billing does not pay, so the tap credits nothing and
            // counts no purchase. Launch.Restart sets this flag back to false.
            Tap("StoreItemButton#0.clickOnShopPack");
            Assert.Equal(100, gm.playerGetHardCurrencyBalance());
            Assert.Equal(0, ZPlayerPrefs.GetInt("player_numberOfPurchases"));
            // Set before each purchase that should succeed.
            UnityEngine.Purchasing.StandInBilling.payNextPurchase = true;
            Tap("StoreItemButton#0.clickOnShopPack");
            // Coin pack 0 adds 100: 100 to 200.
            Assert.Equal(200, gm.playerGetHardCurrencyBalance());
            UnityEngine.Purchasing.StandInBilling.payNextPurchase = true;
            // Button 4 is "Remove ads". Once bought, static ads are off and its button is gone;
            // two paid purchases are counted.
            Tap("StoreItemButton#4.clickOnShopPack");
            Assert.False(gm.playerIsStaticAdsEnabled());
            Assert.Null(Find<StoreItemButton>(4));
            Assert.Equal(2, ZPlayerPrefs.GetInt("player_numberOfPurchases"));
        }

        [Fact]
        public void J28_SingleItemSale()
        {
            // A next-sale time in the year 2000 is already past, so a sale starts and its panel
            // opens at boot.
            Menu(profile: () => ZPlayerPrefs.SetString("player_nextTimeForSingleItemSale", "20000101000000"));
            var sale = Find<SharedSpecialSalePanel>();
            Assert.Equal("150 coins!", sale.saleAmount.text);
            // With no payment the balance stays at 100. The offer keeps running and the panel
            // closes; the sale icon reopens it.
            Tap("SharedSpecialSalePanel.onPurchaseButton");
            Assert.Equal(100, gm.playerGetHardCurrencyBalance());
            Assert.True(gm.storeIsSingleItemOfferRunning());
            Assert.Null(Find<SharedSpecialSalePanel>());
            Tap("UIManager.onTapOnSpecialSaleIcon");
            Assert.NotNull(Find<SharedSpecialSalePanel>());
            // An offer push keeps the icon of the running sale.
            Firebase.Messaging.FirebaseMessaging.RaiseMessageReceived(new Dictionary<string, string> { { "offer", "1;20991231000000" } });
            Assert.True(Find<MainMenuController>().singleItemSaleIcon.activeSelf);
        }

        [Fact]
        public void J29_FreeCoinsForVideo()
        {
            Menu();
            // Each video adds 10 coins (100, 110, 120). After the second video the ads button
            // hides.
            Tap("UIManager.onTapOnGetFreeCoinsMainMenu");
            Assert.Equal(110, gm.playerGetHardCurrencyBalance());
            Assert.True(Find<MainMenuController>().adsButton.activeSelf);
            Tap("UIManager.onTapOnGetFreeCoinsMainMenu");
            Assert.Equal(120, gm.playerGetHardCurrencyBalance());
            Assert.False(Find<MainMenuController>().adsButton.activeSelf);
        }

        [Fact]
        public void J31_DailyRouletteDoubledAfterVideo()
        {
            // No spin today, so the daily roulette opens at boot.
            Menu(roulette: false);
            Tap("SharedDailyRoulette.OnTapOnContinueButton", "wait:7", "SharedDailyRoulette.OnTapOnDoubleWithAdsButton");
            // The prize of this spin, read from the roulette's private field.
            int prize = (int)priv(Find<SharedDailyRoulette>(), "finalPrice");
            // A second tap while the coins count up credits nothing more.
            Tap("SharedDailyRoulette.OnTapOnContinueButton", "SharedDailyRoulette.OnTapOnContinueButton", "wait:3");
            // The doubled prize is credited once, despite two taps on continue. The streak moves
            // to day 1 and the roulette is not ready again today.
            Assert.Equal(100 + 2 * prize, gm.playerGetHardCurrencyBalance());
            Assert.Equal(1, gm.playerGetRouletteDailyDay());
            Assert.False(gm.playerIsRouletteDailyReady());
            // One more continue closes the roulette.
            Tap("SharedDailyRoulette.OnTapOnContinueButton");
            Assert.Null(Find<SharedDailyRoulette>());
        }

        [Fact]
        public void J33_PushRewardAndServerMessage()
        {
            // A general_message in remote config opens the message panel with its text at boot.
            Menu("{\"general_message\":\"Hello\"}");
            Assert.Equal("Hello", Find<MainMenuMessagePanel>().txtMessage.text);
            Tap("MainMenuMessagePanel.onButtonClicked");
            Assert.False(Find<MainMenuController>().messagePanel.isVisible);
            Firebase.Messaging.FirebaseMessaging.RaiseMessageReceived(new System.Collections.Generic.Dictionary<string, string> { { "softCurrency", "5" } });
            // Lets the game run one second so the push notification panel appears.
            host.RunSeconds(1);
            Assert.Equal("You got 5 pencils!", Find<MainMenuNotificationPanel>().notificationMessage.text);
            Tap("MainMenuNotificationPanel.onClaimButtonClicked");
            // A softCurrency push of 5 credits 5 pencils only on claim, and the panel then hides.
            Assert.Equal(5, gm.playerGetSoftCurrencyBalance());
            Assert.False(Find<MainMenuController>().notificationPanel.isVisible);
            // A second tap during the coins' claim animation credits nothing more.
            Firebase.Messaging.FirebaseMessaging.RaiseMessageReceived(new Dictionary<string, string> { { "hardCurrency", "5" } });
            Tap("MainMenuNotificationPanel.onClaimButtonClicked", "MainMenuNotificationPanel.onClaimButtonClicked", "wait:3");
            // The 5 coins are credited once despite the double tap: 100 to 105.
            Assert.Equal(105, gm.playerGetHardCurrencyBalance());
        }

        [Fact]
        public void J34_SettingsDrawerAndLanguage()
        {
            // A saved current level of "01001" makes the quick tile show pack id 1001.
            Menu(profile: () => ZPlayerPrefs.SetString("board_current_levelInformation", "01001"));
            var sm = Find<SettingsManager>();
            Assert.Equal(1001, Find<PackButton>().getPackID());
            // The drawer's Animator bool isHidden is false while the drawer is open.
            Tap("SettingsManager.ToggleSettingsMenu", "SettingsManager.ToggleLanguageMenu");
            Assert.False(sm.contentPanel.GetBool("isHidden"));
            // Choosing Spanish saves "es", resets the quick tile to pack 1000 and relabels the UI.
            // J34 checks text index 5 and the Animals title.
            Tap("LanguageButton.onClickOnLanguageButton");
            Assert.Equal("es", ZPlayerPrefs.GetString("settings_language"));
            Assert.Equal(1000, Find<PackButton>().getPackID());
            Assert.Equal("Paquetes", Find<LocalizationManager>(5).GetComponent<TMPro.TMP_Text>().text);
            Assert.Equal("Animales", Find<PackButton>(2).titleLabel.text);
            // Word lists come from the new language too: level 1000's candidate words include
            // "VACA".
            Assert.Contains("VACA", gm.levelGetImagesForALevelFromDictionary(1000).SelectMany(c => c.boardImageCandidate.getWordsInAllDifficulties()));
            // Opening the shop closes the settings drawer.
            Tap("UIManager.onTapOnShop");
            Assert.True(sm.contentPanel.GetBool("isHidden"));
        }

        [Fact]
        public void J35_SoundAndNotifications()
        {
            Menu();
            // Sound off is saved as 0, mutes the shared audio source and shows the disabled icon.
            Tap("UIManager.onTapOnCheckSound");
            Assert.Equal(0, ZPlayerPrefs.GetInt("settings_sound"));
            Assert.True(SoundManager.SM.audioSource.mute);
            Assert.True(Find<SettingsManager>().audioButtonDisableIcon.enabled);
            // Notifications off is saved as 0 and leaves no Firebase topic subscribed.
            Tap("UIManager.onTapOnCheckNotification");
            Assert.Equal(0, ZPlayerPrefs.GetInt("settings_notification"));
            Assert.Empty(Firebase.Messaging.FirebaseMessaging.topics);
            // Turning both on again unmutes the sound and subscribes to the English
            // "notifications_all_en" topic.
            Tap("UIManager.onTapOnCheckSound", "UIManager.onTapOnCheckNotification");
            Assert.False(SoundManager.SM.audioSource.mute);
            Assert.Contains("notifications_all_en", Firebase.Messaging.FirebaseMessaging.topics);
        }

        [Fact]
        public void J36_HelpPages()
        {
            // Marks the MainMenu, BoardHoles and BoardShuffle tutorials done, so they don't cover
            // the help pages opened below.
            Menu("{\"quest_00001\":\"00001;1;8;hardCurrency-20;2;\"}", profile: () => { foreach (string k in new[] { "MainMenu", "BoardHoles", "BoardShuffle" }) ZPlayerPrefs.SetInt("player_tutorial" + k + "Completed", 1); });
            Tap("UIManager.onTapOnQuestInfo");
            Assert.Equal("A new quest opens every day", Find<HelpViewComponent>(2).helpText.text);
            // With this remote quest, quest 1 shows progress 1 once its info page has opened.
            Assert.Equal(1, gm.progressionGetProgressOfQuest(1));
            Tap("HelpViewPopUp.onCloseButtonClicked", "HelpViewPopUp.onOutAnimationFinished");
            Assert.Null(Find<HelpViewPopUp>());
            Tap("UIManager.onTapOnSoftCurrencyInfo");
            // The soft-currency help has three pages among indices 0 to 4.
            Assert.Equal(3, Enumerable.Range(0, 5).Count(i => Find<HelpViewComponent>(i) != null));
            // The tap string passes level 2003 as an argument. That level's start popup lists one
            // help page per board variant: double letters and holes.
            Tap("UIManager.getClickFromLevel(2003)", "BoardLevelStartPopUp.onVariantsInfoButtonPressed");
            Assert.Equal(new[] { "Double letters switch between two letters", "Holes can't be crossed" }, Enumerable.Range(0, 2).Select(i => Find<HelpViewComponent>(i).helpText.text));
        }

        [Fact]
        public void J37_J38_SocialPagesAndSharing()
        {
            Menu(FacebookQuest);
            Tap("UIManager.onTapOnTwitter");
            // Each social button's URL is read back from Application.lastOpenedURL.
            Assert.Equal("https://twitter.com/ExampleGame", Application.lastOpenedURL);
            Tap("UIManager.onTapOnInstagram");
            Assert.Equal("https://www.instagram.com/examplegame/", Application.lastOpenedURL);
            // The Facebook tap also completes the quest, so the completion popup is there for the
            // tweet button.
            Tap("UIManager.onTapOnFacebook");
            Assert.Equal("https://www.facebook.com/examplegame", Application.lastOpenedURL);
            Tap("QuestCompletedPopUp.onTwitterButtonClicked");
            // Uri.EscapeDataString turns spaces into %20 and the colon into %3A.
            Assert.Equal("https://twitter.com/intent/tweet?text=" + Uri.EscapeDataString("I completed the quest: Visit our Facebook page 1 times"), Application.lastOpenedURL);
        }

        [Fact]
        public void J39_GameServicesSupportRating()
        {
            Menu();
            // In this host, connecting to game services leaves them not ready.
            Tap("SettingsManager.ToggleSettingsMenu", "UIManager.onTapOnGooglePlusConnect");
            Assert.False(gm.socialGameServicesReady());
            // With services not ready, the achievements tap leaves the settings drawer open.
            Tap("SettingsManager.ToggleSettingsMenu", "UIManager.getClickFromAchievement");
            Assert.False(Find<SettingsManager>().contentPanel.GetBool("isHidden"));
            Tap("UIManager.onTapOnSupport");
            // The support mail's subject carries the player's id after "Support%20".
            Assert.Equal("mailto:support@example.com?subject=Support%20" + gm.playerGetPlayerID(), Application.lastOpenedURL);
            Tap("UIManager.onTapOnRateUs");
            Assert.Equal("market://details?id=com.example.app", Application.lastOpenedURL);
        }

        // ---- rules ----

        [Fact]
        public void PackPriceAndLockRules()
        {
            Menu();
            // Button 2 (Animals) has no price label, while buttons 3 and 4 ask 3 and 6.
            Assert.True(Find<PackButton>(2).priceLabel == null);
            Assert.Equal(new[] { "3", "6" }, new[] { 3, 4 }.Select(i => Find<PackButton>(i).priceLabel.text));
            gm.playerAddSoftCurrencyBalance(8);
            // With 8 pencils, pack 3 (price 6) leaves 2. Pack 2 (price 3) then fails and stays
            // locked, balance still 2.
            Tap("PackButton#4.clickOnPack", "PackButton#3.clickOnPack");
            Assert.True(gm.packIsPackUnlocked(3));
            Assert.False(gm.packIsPackUnlocked(2));
            Assert.Equal(2, gm.playerGetSoftCurrencyBalance());
            // The unlock and the balance survive a restart, and the unlocked pack's price label is
            // gone.
            host = Launch.Restart();
            Assert.True(gm.packIsPackUnlocked(3));
            Assert.True(Find<PackButton>(4).priceLabel == null);
            Assert.Equal(2, gm.playerGetSoftCurrencyBalance());
        }

        [Fact]
        public void QuestProgressAndClaiming()
        {
            Menu("{\"quest_00001\":\"00001;1;12;hardCurrency-20_softCurrency-1;2;\"}");
            // One Facebook visit moves the quest to progress 1 without completing it. No popup
            // opens, and the claim tap credits nothing.
            Tap("UIManager.onTapOnQuest", "UIManager.onTapOnFacebook", "QuestButton#1.onQuestClaimed");
            Assert.Equal(1, gm.questGetListUnlockedQuests().Single().getProgress());
            Assert.Null(Find<QuestCompletedPopUp>());
            Assert.Equal(100, gm.playerGetHardCurrencyBalance());
            // The second visit completes the quest. Two claim taps credit once, +20 hard and +1
            // soft. After OK, a third visit leaves the popup hidden.
            Tap("UIManager.onTapOnFacebook", "QuestCompletedPopUp.onClaimButtonPressed", "QuestCompletedPopUp.onClaimButtonPressed", "wait:2", "QuestCompletedPopUp.onOKButtonPressed", "UIManager.onTapOnFacebook");
            Assert.Equal(120, gm.playerGetHardCurrencyBalance());
            Assert.Equal(1, gm.playerGetSoftCurrencyBalance());
            Assert.False(Find<QuestCompletedPopUp>().GetComponent<DoozyUI.UIElement>().isVisible);
            // The saved quest entry is split on ';' and three of its fields are checked.
            string[] q = ZPlayerPrefs.GetString("progression_quests_00001").Split(';');
            Assert.Equal(new[] { "2", "1", "1" }, new[] { q[1], q[3], q[4] });
            // Field 2 is moved back one day in UTC. At the next boot quest 1 then counts as
            // completed and quest 2 opens.
            q[2] = DateTime.UtcNow.AddDays(-1).ToString("yyyyMMddHHmmss");
            ZPlayerPrefs.SetString("progression_quests_00001", string.Join(";", q));
            host = Launch.Restart();
            Assert.Equal(1, gm.questGetListCompletedQuests().Single().getQuestID());
            Assert.Equal(2, gm.questGetListUnlockedQuests().Single().getQuestID());
            // A new day while the game runs starts open quests again, and a level then counts from zero.
            gm.questOnLevelComplete(Level.LevelType.normal, true, false, 3, 1);
            var qc = priv(gm, "questController");
            // Moves the controller's private lastUnlockedDate back a day in UTC, standing for a
            // date change while the game runs.
            qc.GetType().GetField("lastUnlockedDate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(qc, DateTime.UtcNow.AddDays(-1));
            gm.questOnLevelComplete(Level.LevelType.normal, true, false, 3, 1);
            // Progress is 3 after two identical calls, the count of the second call alone.
            Assert.Equal(3, gm.progressionGetProgressOfQuest(2));
        }

        // Default odds 60;30;10 for the low, medium and high portions; the streak's multipliers 1;2;2;2;3 by day.
        [Fact]
        public void RouletteOddsAndStreak()
        {
            // Writes the streak day and a last spin daysAgo days before today's midnight.
            Action<int, int> streak = (day, daysAgo) => {
                ZPlayerPrefs.SetInt("player_rouletteDailyDay", day);
                ZPlayerPrefs.SetString("player_rouletteDailyLastDay", DateTime.Today.AddDays(-daysAgo).ToString("yyyyMMddHHmmss"));
            };
            // A spin without the video: spin, wait, continue, wait for the count-up. It returns
            // the coins credited.
            Func<int> spin = () => {
                int before = gm.playerGetHardCurrencyBalance();
                Tap("SharedDailyRoulette.OnTapOnContinueButton", "wait:7", "SharedDailyRoulette.OnTapOnContinueButton", "wait:3");
                return gm.playerGetHardCurrencyBalance() - before;
            };
            // Three equal rewards of 10 make the prize depend on the multiplier alone. Day 4, spun
            // yesterday, keeps the streak going.
            Menu(roulette: false, profile: () => { ZPlayerPrefs.SetString("settings_rouletteDailyRewardRewards", "10;10;10"); streak(4, 1); });
            var r = Find<SharedDailyRoulette>();
            // Draws the winner portion 1000 times through setUp. The expected counts of 600, 300
            // and 100 each get a margin of 50, 50 and 30.
            var wins = Enumerable.Range(0, 1000).Select(i => { r.setUp(); return (string)priv(r, "winner"); }).ToList();
            Assert.InRange(wins.Count(w => w == "one"), 550, 650);
            Assert.InRange(wins.Count(w => w == "two"), 250, 350);
            Assert.InRange(wins.Count(w => w == "three"), 70, 130);
            // Day 4's multiplier of 3 gives 10 × 3 = 30, and the streak wraps back to day 0.
            Assert.Equal(30, spin());
            Assert.Equal(0, gm.playerGetRouletteDailyDay());
            // A broken streak: the prize falls back to the first day's multiplier and the streak starts again.
            streak(3, 3);
            host = Launch.Restart();
            Assert.Equal(10, spin());
            Assert.Equal(1, gm.playerGetRouletteDailyDay());
            // More multipliers than day pictures: the streak still wraps after the last picture.
            ZPlayerPrefs.SetString("settings_rouletteDailyRewardMultipliers", "1;2;2;2;3;3");
            streak(4, 1);
            host = Launch.Restart();
            spin();
            Assert.Equal(0, gm.playerGetRouletteDailyDay());
        }

        // A welcome sale (while sessions <= 4): coin pack 1 or 2 for 4 to 8 hours; the next one no sooner than a day after.
        [Fact]
        public void SingleItemSaleTiming()
        {
            Menu(profile: () => ZPlayerPrefs.SetString("player_nextTimeForSingleItemSale", "20000101000000"));
            // The sale is stored as "productId;endTime", with the end in yyyyMMddHHmmss.
            string[] sale = ZPlayerPrefs.GetString("singleItemSale").Split(';');
            DateTime end = DateTime.ParseExact(sale[1], "yyyyMMddHHmmss", null), next = DateTime.ParseExact(ZPlayerPrefs.GetString("player_nextTimeForSingleItemSale"), "yyyyMMddHHmmss", null);
            Assert.Matches("^android_hard_currency_pack_[12]_[1-9]$", sale[0]);
            // The end is compared with UtcNow. The lower bound of 3.9 allows for the time spent
            // between the boot and this check.
            Assert.InRange((end - DateTime.UtcNow).TotalHours, 3.9, 8);
            // The next sale may start exactly one day after this one ends.
            Assert.Equal(end.AddDays(1), next);
            // Moves the end to two seconds from now, so the sale runs at the next boot and then
            // expires.
            ZPlayerPrefs.SetString("singleItemSale", sale[0] + ";" + DateTime.UtcNow.AddSeconds(2).ToString("yyyyMMddHHmmss"));
            host = Launch.Restart();
            Assert.True(Find<MainMenuController>().singleItemSaleIcon.activeSelf);
            // The real clock must pass the end before the game runs again. RunSeconds then lets it
            // notice, drop the saved sale and hide the icon.
            System.Threading.Thread.Sleep(2500);
            host.RunSeconds(3);
            Assert.False(gm.storeIsSingleItemOfferRunning());
            Assert.False(ZPlayerPrefs.HasKey("singleItemSale"));
            Assert.False(Find<MainMenuController>().singleItemSaleIcon.activeSelf);
            Assert.Null(Find<SharedSpecialSalePanel>());
        }

        [Fact]
        public void BackKeyRoutingByScreen()
        {
            Menu();
            var m = Find<MainMenuController>();
            // From the level list, the quests tab or the shop, Escape always returns to the pack
            // list.
            foreach (string open in new[] { "PackButton#2.clickOnPack", "UIManager.onTapOnQuest", "UIManager.onTapOnShop" }) {
                Tap(open, "Escape");
                Assert.True(m.contentPanelPack.isVisible);
            }
            // With one help popup open, Escape closes it.
            Tap("UIManager.onTapOnShapeInfo", "Escape");
            Assert.Null(Find<HelpViewPopUp>());
            // With two help pages opened, Escape leaves a second popup in place and doesn't open
            // the exit panel.
            Tap("UIManager.onTapOnShapeInfo", "UIManager.onTapOnQuestInfo", "Escape");
            Assert.NotNull(Find<HelpViewPopUp>(1));
            Assert.Null(Find<MainMenuExitPanel>());
            // A restart clears the popups, and Escape on the bare menu opens the exit panel.
            host = Launch.Restart();
            Tap("Escape");
            Assert.NotNull(Find<MainMenuExitPanel>());
        }
    }
}
