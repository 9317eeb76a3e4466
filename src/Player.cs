/*
 * Keeps one player's profile in memory and mirrors nearly every field into ZPlayerPrefs under keys
 * that start with "player_". The profile covers IDs, two currency balances, session, board and
 * purchase counters, tutorial flags, ad switches and counts, hidden-object reward progress,
 * roulette state and scheduled times. initPlayer has to run before the profile is used. For a new
 * player it writes defaults; otherwise it reads each key, and when a key is missing it falls back
 * to a default and records a Crashlytics custom exception. Setters and increments write their key
 * at once, and many also report the value to Firebase and Unity Analytics through
 * GameManager.instance. Dates are saved as "yyyyMMddHHmmss" strings in the invariant culture and
 * parsed back with that same pattern.
 */
using System;
using System.Globalization;

using UnityEngine;

/// <summary>
/// One instance holds the whole profile. Storage keys do not always match field names: numOfSession
/// is saved as player_numberOfSession and numOfBoardsPlayed as player_numberOfBoardsPlayed, so
/// search by key when tracing a value.
/// </summary>
public class Player
{
    /// <summary>
    /// Loaded from storage by initPlayer(false), or set to the text NEW PLAYER NEEDED when its key
    /// is missing. initPlayer(true) leaves it as it is, and only setPlayerID writes it to storage.
    /// </summary>
    private string playerID = string.Empty;
    private string gameCenterID = string.Empty;
    private string fbID = string.Empty;
    /// <summary>
    /// Neither balance is clamped by the add or remove methods, so a negative value can be held and
    /// saved.
    /// </summary>
    private int hardCurrencyBalance;
    private int softCurrencyBalance;
    /// <summary>
    /// Starts at 1 for a new player. Each initPlayer(false) raises it by one after reading it, so
    /// it counts application starts, including the first.
    /// </summary>
    private int numOfSession;
    private int numOfBoardsPlayed;
    /// <summary>
    /// Set back to 0 by setLastConnectionDate whenever a connection falls after the end of the
    /// stored connection day.
    /// </summary>
    private int numOfBoardsPlayedToday;
    /// <summary>
    /// -1 means no purchase is on record. A purchase sets it to 0, and each later initPlayer(false)
    /// adds one. For example, a purchase followed by three restarts gives 3.
    /// </summary>
    private int sessionSincePaid = -1;
    private int numOfPacksUnlocked;
    private int numOfPowerUpsUsed;
    /// <summary>
    /// DateTime.MinValue stands for no purchase. It is saved as "00010101000000", which ParseExact
    /// reads back as the same value.
    /// </summary>
    private DateTime lastPurchaseDate;
    private int numOfPurchases;
    /// <summary>
    /// A true flag marks that tutorial as completed. Each flag is saved as 1 or 0, and on reading
    /// only a stored 1 counts as true.
    /// </summary>
    private bool tutorialMainMenuCompleted;
    private bool tutorialMainMenuQuestsCompleted;
    private bool tutorialMainMenuAdsCompleted;
    private bool tutorialMainMenuQuickPlayCompleted;
    private bool tutorialBoardArcadeCompleted;
    private bool tutorialBoardDoubleLettersCompleted;
    private bool tutorialBoardHolesCompleted;
    private bool tutorialBoardManyBoardsCompleted;
    private bool tutorialBoardMovingShapesCompleted;
    private bool tutorialBoardNormal1Completed;
    private bool tutorialBoardNormal2Completed;
    private bool tutorialBoardNormal3Completed;
    private bool tutorialBoardPowerUpsCompleted;
    private bool tutorialBoardRushCompleted;
    private bool tutorialBoardShuffleCompleted;
    private bool tutorialBoardStaplersCompleted;
    /// <summary>
    /// Both ad switches start enabled. Only setAvoidStaticAds and setAvoidVideoAds turn them off
    /// during play.
    /// </summary>
    private bool staticAds = true;
    private int staticAdsWatched;
    private int staticAdsClicked;
    private bool videoAds = true;
    private int videoAdsWatched;
    private int videoAdsClicked;
    /// <summary>
    /// These daily counts persist across restarts within one day, and setLastConnectionDate clears
    /// them on a new day.
    /// </summary>
    private int videoAdsHardCurrencyShownToday;
    private int videoAdsPowerUpShownToday;
    /// <summary>
    /// Progress toward the next hidden-object reward, the threshold it must reach, and the
    /// hard-currency payout. The threshold and payout grow through the raise methods, and progress
    /// keeps its remainder through resetHiddenObjectCurrentProgress.
    /// </summary>
    private int hiddenObjectCurrentProgress;
    private int hiddenObjectAmountRequiredForReward;
    private int hiddenObjectRewardAmount;
    /// <summary>
    /// Day counter and last-played date of the daily roulette. DateTime.MinValue in the date means
    /// none is recorded.
    /// </summary>
    private int rouletteDailyDay;
    private DateTime rouletteDailyLastDay = DateTime.MinValue;
    private bool rateUsPopUpCompleted;
    private DateTime nextTimeForRateUsPopUp = DateTime.MinValue;
    /// <summary>
    /// Used as the reference day when deciding whether daily counters must be cleared, so it must
    /// be loaded before setLastConnectionDate runs.
    /// </summary>
    private DateTime lastConnectionDate;
    /// <summary>
    /// Scheduled times start at DateTime.MinValue, the earliest possible DateTime, so any
    /// comparison with a real current time puts them in the past.
    /// </summary>
    private DateTime nextTimeForSpecialSale = DateTime.MinValue;
    private DateTime nextTimeForSpecialPowerUpsSale = DateTime.MinValue;
    private DateTime nextTimeForSpecialPresent = DateTime.MinValue;
    private DateTime nextTimeForSingleItemSale = DateTime.MinValue;
    /// <summary>
    /// Held only in memory and never written to ZPlayerPrefs. initPlayer clears it on every run.
    /// </summary>
    private bool singleItemSaleShown;

    //
    // Constructor
    //

    public Player ()
    {
        // The constructor only resets in-memory fields to the same values as the field
        // initializers. It writes nothing to storage, so initPlayer is still needed to load or
        // create the saved profile.
        playerID = string.Empty;
        gameCenterID = string.Empty;
        hardCurrencyBalance = 0;
        softCurrencyBalance = 0;
        numOfSession = 0;
        numOfBoardsPlayed = 0;
        numOfBoardsPlayedToday = 0;
        sessionSincePaid = -1;
        numOfPurchases = 0;
        numOfPacksUnlocked = 0;
        numOfPowerUpsUsed = 0;
        lastPurchaseDate = DateTime.MinValue;
        tutorialMainMenuCompleted = false;
        tutorialMainMenuQuestsCompleted = false;
        tutorialMainMenuAdsCompleted = false;
        tutorialMainMenuQuickPlayCompleted = false;
        tutorialBoardArcadeCompleted = false;
        tutorialBoardDoubleLettersCompleted = false;
        tutorialBoardHolesCompleted = false;
        tutorialBoardManyBoardsCompleted = false;
        tutorialBoardMovingShapesCompleted = false;
        tutorialBoardNormal1Completed = false;
        tutorialBoardNormal2Completed = false;
        tutorialBoardNormal3Completed = false;
        tutorialBoardPowerUpsCompleted = false;
        tutorialBoardRushCompleted = false;
        tutorialBoardShuffleCompleted = false;
        tutorialBoardStaplersCompleted = false;
        staticAds = true;
        staticAdsWatched = 0;
        staticAdsClicked = 0;
        videoAds = true;
        videoAdsWatched = 0;
        videoAdsClicked = 0;
        videoAdsHardCurrencyShownToday = 0;
        videoAdsPowerUpShownToday = 0;
        hiddenObjectCurrentProgress = 0;
        hiddenObjectAmountRequiredForReward = 0;
        hiddenObjectRewardAmount = 0;
        rouletteDailyDay = 0;
        rouletteDailyLastDay = DateTime.MinValue;
        rateUsPopUpCompleted = false;
        nextTimeForRateUsPopUp = DateTime.MinValue;
        lastConnectionDate = DateTime.MinValue;
        nextTimeForSpecialSale = DateTime.MinValue;
        nextTimeForSpecialPowerUpsSale = DateTime.MinValue;
        nextTimeForSpecialPresent = DateTime.MinValue;
        nextTimeForSingleItemSale = DateTime.MinValue;
        singleItemSaleShown = false;
    }

    //
    // Functions
    //

    // Player Configuration Initialization
    public void initPlayer(bool newPlayer)
    {
        // The new-player branch goes through setters where one exists, so those values are saved
        // and, for most, reported to analytics. Keys with no setter are written straight to
        // ZPlayerPrefs.
        if (newPlayer)
        {
            // Was a new player, set all parameters with defaults
            setGameCenterID(string.Empty);
            // Both social IDs are saved as empty strings, so the HasKey checks in the load branch
            // find them on the next start.
            setFBID(string.Empty);
            // The starting hard currency comes from game settings. The load branch uses the same
            // value when the balance key is missing.
            setHardCurrencyBalance(GameManager.instance.settingGetInitialAmountOfHardCurrency());
            setSoftCurrencyBalance(0);
            // Starts at 1 rather than 0 because this run counts as the first session. The load
            // branch then adds one on each later start.
            setNumberOfSession(1);
            setNumberOfBoardsPlayed(0);
            setNumberOfBoardsPlayedToday(0);
            // -1 marks that no purchase has been made, so the load branch will not count sessions
            // since payment until incrementNumberOfPurchases sets it to 0.
            setSessionSincePaid(-1);
            setNumberOfPurchases(0);
            setNumberOfPacksUnlocked(0);
            setNumberOfPowerUpsUsed(0);
            setLastPurchaseDate(DateTime.MinValue);
            // Tutorial progression
            ZPlayerPrefs.SetInt("player_tutorialMainMenuCompleted", 0);
            // The tutorial keys are written straight to storage, and the matching fields are not
            // assigned here. During this run they keep their current in-memory values, and the
            // stored values take effect when a later initPlayer(false) reads them.
            ZPlayerPrefs.SetInt("player_tutorialMainMenuQuestsCompleted", 0);
            ZPlayerPrefs.SetInt("player_tutorialMainMenuAdsCompleted", 0);
            ZPlayerPrefs.SetInt("player_tutorialMainMenuQuickPlayCompleted", 0);
            ZPlayerPrefs.SetInt("player_tutorialBoardArcadeCompleted", 0);
            // DoubleLetters is saved as 1, unlike its siblings, so a later load reads that
            // tutorial as already completed.
            ZPlayerPrefs.SetInt("player_tutorialBoardDoubleLettersCompleted", 1);
            ZPlayerPrefs.SetInt("player_tutorialBoardHolesCompleted", 0);
            ZPlayerPrefs.SetInt("player_tutorialBoardManyBoardsCompleted", 0);
            ZPlayerPrefs.SetInt("player_tutorialBoardMovingShapesCompleted", 0);
            ZPlayerPrefs.SetInt("player_tutorialBoardNormal1Completed", 0);
            ZPlayerPrefs.SetInt("player_tutorialBoardNormal2Completed", 0);
            ZPlayerPrefs.SetInt("player_tutorialBoardNormal3Completed", 0);
            ZPlayerPrefs.SetInt("player_tutorialBoardPowerUpsCompleted", 0);
            ZPlayerPrefs.SetInt("player_tutorialBoardRushCompleted", 0);
            ZPlayerPrefs.SetInt("player_tutorialBoardShuffleCompleted", 0);
            ZPlayerPrefs.SetInt("player_tutorialBoardStaplersCompleted", 0);
            // Ad progression
            ZPlayerPrefs.SetInt("player_staticAds", 1);
            // As with the tutorials, only storage is written here. Both ad switches are saved as
            // enabled (1), and every ad count is saved as 0.
            ZPlayerPrefs.SetInt("player_staticAdsWatched", 0);
            ZPlayerPrefs.SetInt("player_staticAdsClicked", 0);
            ZPlayerPrefs.SetInt("player_videoAds", 1);
            ZPlayerPrefs.SetInt("player_videoAdsWatched", 0);
            ZPlayerPrefs.SetInt("player_videoAdsClicked", 0);
            ZPlayerPrefs.SetInt("player_videoAdsHardCurrencyShownToday", 0);
            ZPlayerPrefs.SetInt("player_videoAdsPowerUpShownToday", 0);
            // Hidden Object progression
			setHiddenObjectCurrentProgress(0);
			setHiddenObjectAmountRequiredForReward(GameManager.instance.settingGetHiddenObjectStartAmount());
			setHiddenObjectRewardAmount(GameManager.instance.settingGetHiddenObjectStartHardCurrencyAmount());
			// Roulette progression
			setRouletteDailyDay(0);
			setRouletteDailyLastDay(DateTime.MinValue);
            setRateUsPopUpCompleted(false);
            setNextTimeForRateUsPopUp(DateTime.MinValue);
            // setUpLastConnectionDate saves the current UTC time first. setLastConnectionDate then
            // compares that same moment with 23:59:59 of its own day, which is not later unless
            // the time falls within the final second of the day, so the daily counters are
            // normally not cleared here.
            setUpLastConnectionDate(DateTime.UtcNow);
            setLastConnectionDate(DateTime.UtcNow);
            setNextTimeForSpecialSale(DateTime.MinValue);
            setNextTimeForSpecialPowerUpsSale(DateTime.MinValue);
            setNextTimeForSpecialPresent(DateTime.MinValue);
            setNextTimeForSingleItemSale(DateTime.MinValue);
            // Firebase Properties
            GameManager.instance.submitFirebaseProperty("staticAdsWatched", staticAdsWatched.ToString());
            // These reports send the in-memory ad counts, which are 0 on a newly built Player,
            // because the SetInt calls above changed only storage.
            GameManager.instance.submitFirebaseProperty("staticAdsClicked", staticAdsClicked.ToString());
            GameManager.instance.submitFirebaseProperty("videoAdsWatched", videoAdsWatched.ToString());
            GameManager.instance.submitFirebaseProperty("videoAdsClicked", videoAdsClicked.ToString());
            // UnityAnalytics Properties
            GameManager.instance.submitUnityAnalyticsProperty("staticAdsWatched", staticAdsWatched);
            // The same four counts go to Unity Analytics as numbers, while the Firebase calls
            // above send them as strings.
            GameManager.instance.submitUnityAnalyticsProperty("staticAdsClicked", staticAdsClicked);
            GameManager.instance.submitUnityAnalyticsProperty("videoAdsWatched", videoAdsWatched);
            GameManager.instance.submitUnityAnalyticsProperty("videoAdsClicked", videoAdsClicked);
        }
        else
        {
            // Read player ID
            if (ZPlayerPrefs.HasKey("player_playerID") == false)
            {
                // A missing ID is replaced by a marker text that is saved under the ID key, and a
                // Crashlytics custom exception is recorded. Every fallback block below follows the
                // same pattern of default, save and report.
                setPlayerID("NEW PLAYER NEEDED");
                Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInPlayerID", "readErrorInPlayerID");
            }
            else
            {
                // Loaded values are assigned straight to the field, bypassing the setter, so
                // nothing is written back to storage and nothing is reported to analytics.
                playerID = ZPlayerPrefs.GetString("player_playerID");
            }
            // Read player Social IDs
            if (ZPlayerPrefs.HasKey("player_gameCenterID") == false || ZPlayerPrefs.HasKey("player_fbID") == false)
            {
                // The two social IDs are checked together, so a missing key for either one clears
                // both.
                setGameCenterID(string.Empty);
                setFBID(string.Empty);
                Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInSocialIDs", "readErrorInSocialIDs");
            }
            else
            {
                gameCenterID = ZPlayerPrefs.GetString("player_gameCenterID");
                fbID = ZPlayerPrefs.GetString("player_fbID");
            }
            // Read player hard currency balance
            if (ZPlayerPrefs.HasKey("player_hardCurrencyBalance") == false)
            {
                // A missing balance is reset to the configured starting amount, not to zero.
                setHardCurrencyBalance(GameManager.instance.settingGetInitialAmountOfHardCurrency());
                Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInHardCurrencyBalance", "readErrorInHardCurrencyBalance");
            }
            else
            {
                hardCurrencyBalance = ZPlayerPrefs.GetInt("player_hardCurrencyBalance");
            }
            // Read player soft currency balance
            if (ZPlayerPrefs.HasKey("player_softCurrencyBalance") == false)
            {
                // The balance is rebuilt from progression totals as awarded minus spent. For
                // example, 500 awarded and 650 spent gives -150, and the check below raises that
                // to 0. In that case the setter runs twice, saving and reporting each time.
                setSoftCurrencyBalance(GameManager.instance.progressionGetTotalNumberOfSoftCurrencyAwarded() - GameManager.instance.progressionGetTotalNumberOfSoftCurrencySpent());
                if (softCurrencyBalance < 0)
                {
                    setSoftCurrencyBalance(0);
                }
                Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInSoftCurrencyBalance", "readErrorInSoftCurrencyBalance");
            }
            else
            {
                softCurrencyBalance = ZPlayerPrefs.GetInt("player_softCurrencyBalance");
            }
            // Read stats for number of session
            if (ZPlayerPrefs.HasKey("player_numberOfSession") == false || ZPlayerPrefs.HasKey("player_numberOfBoardsPlayed") == false)
            {
                // Sessions and boards are checked as a pair. A missing key for either resets
                // sessions to 1 and boards to 0, and the session increment below then raises the
                // session count to 2.
                setNumberOfSession(1);
                setNumberOfBoardsPlayed(0);
                Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInSessionControl", "readErrorInSessionControl");
            }
            else
            {
                numOfSession = ZPlayerPrefs.GetInt("player_numberOfSession");
                numOfBoardsPlayed = ZPlayerPrefs.GetInt("player_numberOfBoardsPlayed");
            }
            // Read stats for number of boards played today
            if (ZPlayerPrefs.HasKey("player_numberOfBoardsPlayedToday") == false)
            {
                // The value read here can be cleared later in this method by setLastConnectionDate
                // if the stored connection day has ended.
                setNumberOfBoardsPlayedToday(0);
                Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInNumberOfBoardsPlayedToday", "readErrorInNumberOfBoardsPlayedToday");
            }
            else
            {
                numOfBoardsPlayedToday = ZPlayerPrefs.GetInt("player_numberOfBoardsPlayedToday");
            }
            // Runs after the session count is loaded or defaulted, so each start adds exactly one.
            // For example, a stored 4 becomes 5 and is saved at once.
            increaseNumberOfSession();
            // Read stats for number of purchases
            if (ZPlayerPrefs.HasKey("player_numberOfPurchases") == false)
            {
                // The purchase count has to be loaded before the sessionSincePaid and
                // lastPurchaseDate fallbacks, because both choose their default from it.
                setNumberOfPurchases(0);
                Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInNumOfPurchases", "readErrorInNumOfPurchases");
            }
            else
            {
                numOfPurchases = ZPlayerPrefs.GetInt("player_numberOfPurchases");
            }
            // Read stats for session since paid
            if (ZPlayerPrefs.HasKey("player_sessionSincePaid") == false)
            {
                // With no stored value, a player who has bought something gets 0, meaning a
                // purchase has been made. Anyone else gets -1.
                if (numOfPurchases > 0)
                {
                    setSessionSincePaid(0);
                }
                else
                {
                    setSessionSincePaid(-1);
                }
                Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInSessionSincePaid", "readErrorInSessionSincePaid");
            }
            else
            {
                sessionSincePaid = ZPlayerPrefs.GetInt("player_sessionSincePaid");
            }
            // Only a player with a purchase on record counts sessions since paying. For example, a
            // stored 3 becomes 4 and a fallback 0 becomes 1, while -1 stays at -1.
            if (sessionSincePaid > -1)
            {
                increaseSessionSincePaid();
            }
            // Read stats for date of last purchase
            if (ZPlayerPrefs.HasKey("player_lastPurchaseDate") == false)
            {
                // A buyer with no saved date gets the current UTC time, and a non-buyer gets
                // DateTime.MinValue, the same value a new player starts with.
                if (numOfPurchases > 0)
                {
                    setLastPurchaseDate(DateTime.UtcNow);
                }
                else
                {
                    setLastPurchaseDate(DateTime.MinValue);
                }
                Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInLastPurchaseDate", "readErrorInLastPurchaseDate");
            }
            else
            {
                // ParseExact needs the saved text to match the 14-digit pattern exactly, or it
                // throws a FormatException. The setters always save in this pattern.
                lastPurchaseDate = DateTime.ParseExact(ZPlayerPrefs.GetString("player_lastPurchaseDate"), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            }
            // Read stats for number of packs unlocked
            if (ZPlayerPrefs.HasKey("player_numberOfPacksUnlocked") == false)
            {
                // A missing pack count is rebuilt from the total that GameManager progression
                // reports, instead of being reset to 0.
                setNumberOfPacksUnlocked(GameManager.instance.progressionGetTotalNumberOfPacksUnlocked());
                Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInNumOfPacksUnlocked", "readErrorInNumOfPacksUnlocked");
            }
            else
            {
                numOfPacksUnlocked = ZPlayerPrefs.GetInt("player_numberOfPacksUnlocked");
            }
            // Read stats for number of power ups used
            if (ZPlayerPrefs.HasKey("player_numberOfPowerUpsUsed") == false)
            {
                // With no stored value, the power-up usage count restarts at 0.
                setNumberOfPowerUpsUsed(0);
                Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInNumOfPowerUpsUsed", "readErrorInNumOfPowerUpsUsed");
            }
            else
            {
                numOfPowerUpsUsed = ZPlayerPrefs.GetInt("player_numberOfPowerUpsUsed");
            }
            // Read tutorial progression
            if (ZPlayerPrefs.HasKey("player_tutorialMainMenuCompleted") == false || ZPlayerPrefs.HasKey("player_tutorialMainMenuQuestsCompleted") == false || ZPlayerPrefs.HasKey("player_tutorialMainMenuAdsCompleted") == false || ZPlayerPrefs.HasKey("player_tutorialMainMenuQuickPlayCompleted") == false)
            {
                // If any main-menu key is missing, all four flags are set and stored as completed,
                // so an existing player is not shown the menu tutorials again.
                tutorialMainMenuCompleted = true;
                tutorialMainMenuQuestsCompleted = true;
                tutorialMainMenuAdsCompleted = true;
                tutorialMainMenuQuickPlayCompleted = true;
                ZPlayerPrefs.SetInt("player_tutorialMainMenuCompleted", 1);
                ZPlayerPrefs.SetInt("player_tutorialMainMenuQuestsCompleted", 1);
                ZPlayerPrefs.SetInt("player_tutorialMainMenuAdsCompleted", 1);
                ZPlayerPrefs.SetInt("player_tutorialMainMenuQuickPlayCompleted", 1);
                Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInTutorialMainMenu", "readErrorInTutorialMainMenu");
            }
            else
            {
                tutorialMainMenuCompleted = (ZPlayerPrefs.GetInt("player_tutorialMainMenuCompleted") == 1) ? true : false;
                tutorialMainMenuQuestsCompleted = (ZPlayerPrefs.GetInt("player_tutorialMainMenuQuestsCompleted") == 1) ? true : false;
                tutorialMainMenuAdsCompleted = (ZPlayerPrefs.GetInt("player_tutorialMainMenuAdsCompleted") == 1) ? true : false;
                tutorialMainMenuQuickPlayCompleted = (ZPlayerPrefs.GetInt("player_tutorialMainMenuQuickPlayCompleted") == 1) ? true : false;
            }
            // If any board tutorial key is missing, all twelve are rewritten: Arcade as 0 and the
            // others as 1. The fields are not assigned in this branch, so they keep their current
            // in-memory values until the next load reads the rewritten keys.
            if (ZPlayerPrefs.HasKey("player_tutorialBoardArcadeCompleted") == false || ZPlayerPrefs.HasKey("player_tutorialBoardDoubleLettersCompleted") == false || ZPlayerPrefs.HasKey("player_tutorialBoardHolesCompleted") == false || ZPlayerPrefs.HasKey("player_tutorialBoardManyBoardsCompleted") == false || ZPlayerPrefs.HasKey("player_tutorialBoardMovingShapesCompleted") == false || ZPlayerPrefs.HasKey("player_tutorialBoardNormal1Completed") == false || ZPlayerPrefs.HasKey("player_tutorialBoardNormal2Completed") == false || ZPlayerPrefs.HasKey("player_tutorialBoardNormal3Completed") == false || ZPlayerPrefs.HasKey("player_tutorialBoardPowerUpsCompleted") == false || ZPlayerPrefs.HasKey("player_tutorialBoardRushCompleted") == false || ZPlayerPrefs.HasKey("player_tutorialBoardShuffleCompleted") == false || ZPlayerPrefs.HasKey("player_tutorialBoardStaplersCompleted") == false)
            {
                ZPlayerPrefs.SetInt("player_tutorialBoardArcadeCompleted", 0);
                ZPlayerPrefs.SetInt("player_tutorialBoardDoubleLettersCompleted", 1);
                ZPlayerPrefs.SetInt("player_tutorialBoardHolesCompleted", 1);
                ZPlayerPrefs.SetInt("player_tutorialBoardManyBoardsCompleted", 1);
                ZPlayerPrefs.SetInt("player_tutorialBoardMovingShapesCompleted", 1);
                ZPlayerPrefs.SetInt("player_tutorialBoardNormal1Completed", 1);
                ZPlayerPrefs.SetInt("player_tutorialBoardNormal2Completed", 1);
                ZPlayerPrefs.SetInt("player_tutorialBoardNormal3Completed", 1);
                ZPlayerPrefs.SetInt("player_tutorialBoardPowerUpsCompleted", 1);
                ZPlayerPrefs.SetInt("player_tutorialBoardRushCompleted", 1);
                ZPlayerPrefs.SetInt("player_tutorialBoardShuffleCompleted", 1);
                ZPlayerPrefs.SetInt("player_tutorialBoardStaplersCompleted", 1);
                Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInTutorialGameScene", "readErrorInTutorialGameScene");
            }
            else
            {
                tutorialBoardArcadeCompleted = (ZPlayerPrefs.GetInt("player_tutorialBoardArcadeCompleted") == 1) ? true : false;
                tutorialBoardDoubleLettersCompleted = (ZPlayerPrefs.GetInt("player_tutorialBoardDoubleLettersCompleted") == 1) ? true : false;
                tutorialBoardHolesCompleted = (ZPlayerPrefs.GetInt("player_tutorialBoardHolesCompleted") == 1) ? true : false;
                tutorialBoardManyBoardsCompleted = (ZPlayerPrefs.GetInt("player_tutorialBoardManyBoardsCompleted") == 1) ? true : false;
                tutorialBoardMovingShapesCompleted = (ZPlayerPrefs.GetInt("player_tutorialBoardMovingShapesCompleted") == 1) ? true : false;
                tutorialBoardNormal1Completed = (ZPlayerPrefs.GetInt("player_tutorialBoardNormal1Completed") == 1) ? true : false;
                tutorialBoardNormal2Completed = (ZPlayerPrefs.GetInt("player_tutorialBoardNormal2Completed") == 1) ? true : false;
                tutorialBoardNormal3Completed = (ZPlayerPrefs.GetInt("player_tutorialBoardNormal3Completed") == 1) ? true : false;
                tutorialBoardPowerUpsCompleted = (ZPlayerPrefs.GetInt("player_tutorialBoardPowerUpsCompleted") == 1) ? true : false;
                tutorialBoardRushCompleted = (ZPlayerPrefs.GetInt("player_tutorialBoardRushCompleted") == 1) ? true : false;
                tutorialBoardShuffleCompleted = (ZPlayerPrefs.GetInt("player_tutorialBoardShuffleCompleted") == 1) ? true : false;
                tutorialBoardStaplersCompleted = (ZPlayerPrefs.GetInt("player_tutorialBoardStaplersCompleted") == 1) ? true : false;
            }
            // A missing switch defaults to enabled, and that default is saved straight away.
            if (ZPlayerPrefs.HasKey("player_staticAds") == false)
            {
                staticAds = true;
                ZPlayerPrefs.SetInt("player_staticAds", 1);
                Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInConfigStaticAds", "readErrorInConfigStaticAds");
            }
            else
            {
                // Only a stored 1 enables ads, so any other stored number reads as disabled.
                staticAds = (ZPlayerPrefs.GetInt("player_staticAds") == 1) ? true : false;
            }
            // Watched and clicked are checked as a pair, and a missing key for either resets both
            // to 0 in memory and in storage.
            if (ZPlayerPrefs.HasKey("player_staticAdsWatched") == false || ZPlayerPrefs.HasKey("player_staticAdsClicked") == false)
            {
                staticAdsWatched = 0;
                staticAdsClicked = 0;
                ZPlayerPrefs.SetInt("player_staticAdsWatched", 0);
                ZPlayerPrefs.SetInt("player_staticAdsClicked", 0);
                Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInCountStaticAds", "readErrorInCountStaticAds");
            }
            else
            {
                staticAdsWatched = ZPlayerPrefs.GetInt("player_staticAdsWatched");
                staticAdsClicked = ZPlayerPrefs.GetInt("player_staticAdsClicked");
            }
            if (ZPlayerPrefs.HasKey("player_videoAds") == false)
            {
                videoAds = true;
                ZPlayerPrefs.SetInt("player_videoAds", 1);
                Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInConfigVideoAds", "readErrorInConfigVideoAds");
            }
            else
            {
                videoAds = (ZPlayerPrefs.GetInt("player_videoAds") == 1) ? true : false;
            }
            if (ZPlayerPrefs.HasKey("player_videoAdsWatched") == false || ZPlayerPrefs.HasKey("player_videoAdsClicked") == false)
            {
                videoAdsWatched = 0;
                videoAdsClicked = 0;
                ZPlayerPrefs.SetInt("player_videoAdsWatched", 0);
                ZPlayerPrefs.SetInt("player_videoAdsClicked", 0);
                Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInCountVideoAds", "readErrorInCountVideoAds");
            }
            else
            {
                videoAdsWatched = ZPlayerPrefs.GetInt("player_videoAdsWatched");
                videoAdsClicked = ZPlayerPrefs.GetInt("player_videoAdsClicked");
            }
            // The two daily video counts are checked together. Values loaded here may still be
            // cleared by the connection-date step further down.
            if (ZPlayerPrefs.HasKey("player_videoAdsHardCurrencyShownToday") == false || ZPlayerPrefs.HasKey("player_videoAdsPowerUpShownToday") == false)
            {
                videoAdsHardCurrencyShownToday = 0;
                videoAdsPowerUpShownToday = 0;
                ZPlayerPrefs.SetInt("player_videoAdsHardCurrencyShownToday", 0);
                ZPlayerPrefs.SetInt("player_videoAdsPowerUpShownToday", 0);
				Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInCountDailyAds", "readErrorInCountDailyAds");
            }
            else
            {
                videoAdsHardCurrencyShownToday = ZPlayerPrefs.GetInt("player_videoAdsHardCurrencyShownToday");
                videoAdsPowerUpShownToday = ZPlayerPrefs.GetInt("player_videoAdsPowerUpShownToday");
            }
            // If any of the three hidden-object keys is missing, all three restart from the
            // settings defaults, which drops any earlier threshold and reward increases.
            if (ZPlayerPrefs.HasKey("player_hiddenObjectCurrentProgress") == false || ZPlayerPrefs.HasKey("player_hiddenObjectAmountRequiredForReward") == false || ZPlayerPrefs.HasKey("player_hiddenObjectRewardAmount") == false)
            {
                hiddenObjectCurrentProgress = 0;
                hiddenObjectAmountRequiredForReward = GameManager.instance.settingGetHiddenObjectStartAmount();
                hiddenObjectRewardAmount = GameManager.instance.settingGetHiddenObjectStartHardCurrencyAmount();
                ZPlayerPrefs.SetInt("player_hiddenObjectCurrentProgress", 0);
                ZPlayerPrefs.SetInt("player_hiddenObjectAmountRequiredForReward", hiddenObjectAmountRequiredForReward);
                ZPlayerPrefs.SetInt("player_hiddenObjectRewardAmount", hiddenObjectRewardAmount);
                Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInHiddenObjectValues", "readErrorInHiddenObjectValues");
            }
            else
            {
                hiddenObjectCurrentProgress = ZPlayerPrefs.GetInt("player_hiddenObjectCurrentProgress");
                hiddenObjectAmountRequiredForReward = ZPlayerPrefs.GetInt("player_hiddenObjectAmountRequiredForReward");
                hiddenObjectRewardAmount = ZPlayerPrefs.GetInt("player_hiddenObjectRewardAmount");
            }
            // Day and date are checked together, so missing either resets the roulette to day 0
            // with no last date.
            if (ZPlayerPrefs.HasKey("player_rouletteDailyDay") == false || ZPlayerPrefs.HasKey("player_rouletteDailyLastDay") == false)
            {
                setRouletteDailyDay(0);
                setRouletteDailyLastDay(DateTime.MinValue);
                Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInRouletteDailyValues", "readErrorInRouletteDailyValues");
            }
            else
            {
                rouletteDailyDay = ZPlayerPrefs.GetInt("player_rouletteDailyDay");
                rouletteDailyLastDay = DateTime.ParseExact(ZPlayerPrefs.GetString("player_rouletteDailyLastDay"), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            }
            if (ZPlayerPrefs.HasKey("player_rateUsPopUpCompleted") == false)
            {
                setRateUsPopUpCompleted(false);
                Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInRateUsCompleted", "readErrorInRateUsCompleted");
            }
            else
            {
                rateUsPopUpCompleted = (ZPlayerPrefs.GetInt("player_rateUsPopUpCompleted") == 1) ? true : false;
            }
            if (ZPlayerPrefs.HasKey("player_nextTimeForRateUsPopUp") == false)
            {
                setNextTimeForRateUsPopUp(DateTime.MinValue);
                Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInRateUsNextTime", "readErrorInRateUsNextTime");
            }
            else
            {
                nextTimeForRateUsPopUp = DateTime.ParseExact(ZPlayerPrefs.GetString("player_nextTimeForRateUsPopUp"), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            }
            // A missing connection date uses the same two-step sequence as a new player, which
            // records the current time without normally clearing the daily counts.
            if (ZPlayerPrefs.HasKey("player_lastConnectionDate") == false)
            {
                setUpLastConnectionDate(DateTime.UtcNow);
                setLastConnectionDate(DateTime.UtcNow);
                Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInLastConnectionDate", "readErrorInLastConnectionDate");
            }
            else
            {
                // The saved date is loaded first so that setLastConnectionDate can compare the
                // current time with the end of that day. For example, a last connection at 18:00
                // and a start at 08:00 the next day is past 23:59:59 of the saved day, so the
                // daily counts read above are cleared. Moving this block before those reads would
                // let them restore stale counts.
                lastConnectionDate = DateTime.ParseExact(ZPlayerPrefs.GetString("player_lastConnectionDate"), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
				setLastConnectionDate(DateTime.UtcNow);
			}
            if (ZPlayerPrefs.HasKey("player_nextTimeForSpecialSale") == false)
            {
                setNextTimeForSpecialSale(DateTime.MinValue);
                Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInNextTimeForSpecialSale", "readErrorInNextTimeForSpecialSale");
            }
            else
            {
                nextTimeForSpecialSale = DateTime.ParseExact(ZPlayerPrefs.GetString("player_nextTimeForSpecialSale"), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            }
            if (ZPlayerPrefs.HasKey("player_nextTimeForSpecialPowerUpsSale") == false)
            {
                setNextTimeForSpecialPowerUpsSale(DateTime.MinValue);
                Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInNextTimeForSpecialPowerUpsSale", "readErrorInNextTimeForSpecialPowerUpsSale");
            }
            else
            {
                nextTimeForSpecialPowerUpsSale = DateTime.ParseExact(ZPlayerPrefs.GetString("player_nextTimeForSpecialPowerUpsSale"), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            }
            if (ZPlayerPrefs.HasKey("player_nextTimeForSpecialPresent") == false)
            {
                setNextTimeForSpecialPresent(DateTime.MinValue);
                Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInNextTimeForSpecialPresent", "readErrorInNextTimeForSpecialPresent");
            }
            else
            {
                nextTimeForSpecialPresent = DateTime.ParseExact(ZPlayerPrefs.GetString("player_nextTimeForSpecialPresent"), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            }
            if (ZPlayerPrefs.HasKey("player_nextTimeForSingleItemSale") == false)
            {
                setNextTimeForSingleItemSale(DateTime.MinValue);
                Fabric.Crashlytics.Crashlytics.RecordCustomException("player", "readErrorInNextTimeForSingleItemSale", "readErrorInnextTimeForSingleItemSale");
            }
            else
            {
                nextTimeForSingleItemSale = DateTime.ParseExact(ZPlayerPrefs.GetString("player_nextTimeForSingleItemSale"), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            }
        }
        // This flag is reset on every initialization, new or loaded, because it is never saved.
        singleItemSaleShown = false;
	}
    /// <summary>
    /// Every getter returns its in-memory field and never reads ZPlayerPrefs, so the values reflect
    /// initPlayer and any later setters.
    /// </summary>
    public string getPlayerID()
    {
        return playerID;
    }
    
    public string getGameCenterID()
    {
        return gameCenterID;
    }

    public string getFBID()
    {
        return fbID;
    }

    public int getHardCurrencyBalance()
    {
        return hardCurrencyBalance;
    }

    public int getSoftCurrencyBalance()
    {
        return softCurrencyBalance;
    }

    public int getNumberOfSession()
    {
        return numOfSession;
    }

    public int getNumberOfBoardsPlayed()
    {
        return numOfBoardsPlayed;
    }
    
    public int getNumberOfBoardsPlayedToday()
    {
        return numOfBoardsPlayedToday;
    }

    public int getSessionSincePaid()
    {
        return sessionSincePaid;
    }

    public int getNumberOfPurchases()
    {
        return numOfPurchases;
    }

    public int getNumberOfPacksUnlocked()
    {
        return numOfPacksUnlocked;
    }

    public int getNumberOfPowerUpsUsed()
    {
        return numOfPowerUpsUsed;
    }

    public DateTime getLastPurchaseDate()
    {
        return lastPurchaseDate;
    }

    public bool getTutorialMainMenu()
    {
        return tutorialMainMenuCompleted;
    }

    public bool getTutorialMainMenuQuests()
    {
        return tutorialMainMenuQuestsCompleted;
    }

    public bool getTutorialMainMenuAds()
    {
        return tutorialMainMenuAdsCompleted;
    }

    public bool getTutorialMainMenuQuickPlay()
    {
        return tutorialMainMenuQuickPlayCompleted;
    }

    public bool getTutorialBoardArcade()
    {
        return tutorialBoardArcadeCompleted;
    }

    public bool getTutorialBoardDoubleLetters()
    {
        return tutorialBoardDoubleLettersCompleted;
    }

    public bool getTutorialBoardHoles()
    {
        return tutorialBoardHolesCompleted;
    }

    public bool getTutorialBoardManyBoards()
    {
        return tutorialBoardManyBoardsCompleted;
    }

    public bool getTutorialBoardMovingShapes()
    {
        return tutorialBoardMovingShapesCompleted;
    }

    public bool getTutorialBoardNormal1()
    {
        return tutorialBoardNormal1Completed;
    }

    public bool getTutorialBoardNormal2()
    {
        return tutorialBoardNormal2Completed;
    }

    public bool getTutorialBoardNormal3()
    {
        return tutorialBoardNormal3Completed;
    }

    public bool getTutorialBoardPowerUps()
    {
        return tutorialBoardPowerUpsCompleted;
    }

    public bool getTutorialBoardRush()
    {
        return tutorialBoardRushCompleted;
    }

    public bool getTutorialBoardShuffle()
    {
        return tutorialBoardShuffleCompleted;
    }

    public bool getTutorialBoardStaplers()
    {
        return tutorialBoardStaplersCompleted;
    }

    public bool getStaticAds()
    {
        return staticAds;
    }

    public int getNumberOfStaticAdsWatched()
    {
        return staticAdsWatched;
    }

    public int getNumberOfStaticAdsClicked()
    {
        return staticAdsClicked;
    }

    public bool getVideoAds()
    {
        return videoAds;
    }

    public int getNumberOfVideoAdsWatched()
    {
        return videoAdsWatched;
    }

    public int getNumberOfVideoAdsClicked()
    {
        return videoAdsClicked;
    }

    public int getVideoAdsHardCurrencyShownToday()
    {
        return videoAdsHardCurrencyShownToday;
    }

    public int getVideoAdsPowerUpShownToday()
    {
        return videoAdsPowerUpShownToday;
    }

    public int getHiddenObjectCurrentProgress()
    {
        return hiddenObjectCurrentProgress;
    }

    public int getHiddenObjectAmountRequiredForReward()
    {
        return hiddenObjectAmountRequiredForReward;
    }

    public int getHiddenObjectRewardAmount()
    {
        return hiddenObjectRewardAmount;
    }

    public int getRouletteDailyDay()
    {
        return rouletteDailyDay;
    }

    public DateTime getRouletteDailyLastDay()
    {
        return rouletteDailyLastDay;
    }

    public bool getRateUsPopUpCompleted()
    {
        return rateUsPopUpCompleted;
    }
    /// <summary>
    /// The return type is nullable, but it wraps a non-nullable field, so the result always has a
    /// value. DateTime.MinValue stands for no time scheduled.
    /// </summary>
    public DateTime? getNextTimeForRateUsPopUp()
    {
        return nextTimeForRateUsPopUp;
    }

    public DateTime getLastConnectionDate()
    {
        return lastConnectionDate;
    }

    public DateTime getNextTimeForSpecialSale()
    {
        return nextTimeForSpecialSale;
    }

    public DateTime getNextTimeForSpecialPowerUpsSale()
    {
        return nextTimeForSpecialPowerUpsSale;
    }

    public DateTime getNextTimeForSpecialPresent()
    {
        return nextTimeForSpecialPresent;
    }

    public DateTime getNextTimeForSingleItemSale()
    {
        return nextTimeForSingleItemSale;
    }

    public bool getSingleItemSaleShown()
    {
        return singleItemSaleShown;
    }

    // Setters

    public void setPlayerID(string a)
    {
        // Saves the ID alongside the field and does not report it to analytics.
        playerID = a;
        ZPlayerPrefs.SetString("player_playerID", a);
    }

    public void setGameCenterID(string a)
    {
        gameCenterID = a;
        ZPlayerPrefs.SetString("player_gameCenterID", a);
    }

    public void setFBID(string a)
    {
        fbID = a;
        ZPlayerPrefs.SetString("player_fbID", a);
    }

    /// <summary>
    /// Overwrites the balance outright, then saves it and reports it to Firebase as a string and to
    /// Unity Analytics as a number. addHardCurrency and removeHardCurrency send the same reports
    /// after changing it.
    /// </summary>
    public void setHardCurrencyBalance(int a)
    {
        hardCurrencyBalance = a;
        ZPlayerPrefs.SetInt("player_hardCurrencyBalance", a);
        GameManager.instance.submitFirebaseProperty("hardCurrencyBalance", hardCurrencyBalance.ToString());
        GameManager.instance.submitUnityAnalyticsProperty("hardCurrencyBalance", hardCurrencyBalance);
    }
    
    public void setSoftCurrencyBalance(int a)
    {
        softCurrencyBalance = a;
        ZPlayerPrefs.SetInt("player_softCurrencyBalance", a);
        GameManager.instance.submitFirebaseProperty("softCurrencyBalance", softCurrencyBalance.ToString());
        GameManager.instance.submitUnityAnalyticsProperty("softCurrencyBalance", softCurrencyBalance);
    }

    public void setNumberOfSession(int a)
    {
        numOfSession = a;
        ZPlayerPrefs.SetInt("player_numberOfSession", a);
        GameManager.instance.submitFirebaseProperty("numOfSession", numOfSession.ToString());
        GameManager.instance.submitUnityAnalyticsProperty("numOfSession", numOfSession);
    }

    public void setNumberOfBoardsPlayed(int a)
    {
        numOfBoardsPlayed = a;
        ZPlayerPrefs.SetInt("player_numberOfBoardsPlayed", a);
        GameManager.instance.submitFirebaseProperty("numOfBoardsPlayed", numOfBoardsPlayed.ToString());
        GameManager.instance.submitUnityAnalyticsProperty("numOfBoardsPlayed", numOfBoardsPlayed);
    }

    /// <summary>
    /// The daily board count is saved but never reported to analytics.
    /// </summary>
    public void setNumberOfBoardsPlayedToday(int a)
    {
        numOfBoardsPlayedToday = a;
        ZPlayerPrefs.SetInt("player_numberOfBoardsPlayedToday", a);
    }

    /// <summary>
    /// Adds one board to the lifetime total and saves it at once. It does not touch the daily
    /// count, which incrementNumberOfBoardsPlayedToday handles separately.
    /// </summary>
    public void incrementNumberOfBoardsPlayed()
    {
        ++numOfBoardsPlayed;
        ZPlayerPrefs.SetInt("player_numberOfBoardsPlayed", numOfBoardsPlayed);
        // The funnel event fires only on the call that reaches exactly 10. Jumping past 10 with
        // setNumberOfBoardsPlayed skips it.
        if (numOfBoardsPlayed == 10 )
		{
			GameManager.instance.submitGoogleAnalytics(true, "First User Funnel", "Level", "Played 10 boards", 1);
		}
		// This Google Analytics event is sent on every call, with the new total as its label.
		GameManager.instance.submitGoogleAnalytics(false, "Player", "BoardsPlayed", numOfBoardsPlayed.ToString(), 1);
		GameManager.instance.submitFirebaseProperty("numOfBoardsPlayed", numOfBoardsPlayed.ToString());
        GameManager.instance.submitUnityAnalyticsProperty("numOfBoardsPlayed", numOfBoardsPlayed);
        // Milestone events fire only on exact equality with 10, 25, 50 or 100, and they carry the
        // current session count. For example, moving from 24 to 25 during the third session sends
        // LevelsPlayed 25 with "3". At 10, both this case and the funnel event above fire.
        switch (numOfBoardsPlayed)
        {
            case 10:
                GameManager.instance.submitGoogleAnalytics(false, "LevelsPlayed", "10", numOfSession.ToString(), 1);
                GameManager.instance.submitFirebaseEvent("LevelsPlayed 10", numOfSession.ToString(), "1");
                GameManager.instance.submitUnityAnalyticsEvent("LevelsPlayed 10", numOfSession.ToString(), "1");
                break;
            case 25:
                GameManager.instance.submitGoogleAnalytics(false, "LevelsPlayed", "25", numOfSession.ToString(), 1);
                GameManager.instance.submitFirebaseEvent("LevelsPlayed 25", numOfSession.ToString(), "1");
                GameManager.instance.submitUnityAnalyticsEvent("LevelsPlayed 25", numOfSession.ToString(), "1");
                break;
            case 50:
                GameManager.instance.submitGoogleAnalytics(false, "LevelsPlayed", "50", numOfSession.ToString(), 1);
                GameManager.instance.submitFirebaseEvent("LevelsPlayed 50", numOfSession.ToString(), "1");
                GameManager.instance.submitUnityAnalyticsEvent("LevelsPlayed 50", numOfSession.ToString(), "1");
                break;
            case 100:
                GameManager.instance.submitGoogleAnalytics(false, "LevelsPlayed", "100", numOfSession.ToString(), 1);
                GameManager.instance.submitFirebaseEvent("LevelsPlayed 100", numOfSession.ToString(), "1");
                GameManager.instance.submitUnityAnalyticsEvent("LevelsPlayed 100", numOfSession.ToString(), "1");
                break;

        }
    }

    public void incrementNumberOfBoardsPlayedToday()
    {
        ++numOfBoardsPlayedToday;
        ZPlayerPrefs.SetInt("player_numberOfBoardsPlayedToday", numOfBoardsPlayedToday);
    }

    /// <summary>
    /// Saved without any analytics report. Passing -1 brings back the no-purchase state.
    /// </summary>
    public void setSessionSincePaid(int a)
    {
        sessionSincePaid = a;
        ZPlayerPrefs.SetInt("player_sessionSincePaid", a);
    }

    public void setNumberOfPurchases(int a)
    {
        numOfPurchases = a;
        ZPlayerPrefs.SetInt("player_numberOfPurchases", a);
        GameManager.instance.submitFirebaseProperty("numOfPurchases", numOfPurchases.ToString());
        GameManager.instance.submitUnityAnalyticsProperty("numOfPurchases", numOfPurchases);
    }

    /// <summary>
    /// Records a purchase. Besides adding one to the count, it sets the sessions-since-paid count
    /// to 0 and stamps the purchase date with the current UTC time. For example, 2 purchases and 7
    /// sessions since paying become 3 and 0, and the next initPlayer(false) turns the 0 into 1.
    /// </summary>
    public void incrementNumberOfPurchases()
    {
        ++numOfPurchases;
        ZPlayerPrefs.SetInt("player_numberOfPurchases", numOfPurchases);
        resetSessionSincePaid();
        resetLastPurchaseDate();
        GameManager.instance.submitFirebaseProperty("numOfPurchases", numOfPurchases.ToString());
        GameManager.instance.submitUnityAnalyticsProperty("numOfPurchases", numOfPurchases);
    }

    public void setNumberOfPacksUnlocked(int a)
    {
        numOfPacksUnlocked = a;
        ZPlayerPrefs.SetInt("player_numberOfPacksUnlocked", a);
        GameManager.instance.submitFirebaseProperty("numOfPacksUnlocked", numOfPacksUnlocked.ToString());
        GameManager.instance.submitUnityAnalyticsProperty("numOfPacksUnlocked", numOfPacksUnlocked);
    }

    public void incrementNumberOfPacksUnlocked()
    {
        ++numOfPacksUnlocked;
        ZPlayerPrefs.SetInt("player_numberOfPacksUnlocked", numOfPacksUnlocked);
        GameManager.instance.submitFirebaseProperty("numOfPacksUnlocked", numOfPacksUnlocked.ToString());
        GameManager.instance.submitUnityAnalyticsProperty("numOfPacksUnlocked", numOfPacksUnlocked);
    }

    public void setNumberOfPowerUpsUsed(int a)
    {
        numOfPowerUpsUsed = a;
        ZPlayerPrefs.SetInt("player_numberOfPowerUpsUsed", a);
        GameManager.instance.submitFirebaseProperty("numOfPowerUpsUsed", numOfPowerUpsUsed.ToString());
        GameManager.instance.submitUnityAnalyticsProperty("numOfPowerUpsUsed", numOfPowerUpsUsed);
    }

    public void incrementNumberOfPowerUpsUsed()
    {
        ++numOfPowerUpsUsed;
        ZPlayerPrefs.SetInt("player_numberOfPowerUpsUsed", numOfPowerUpsUsed);
        GameManager.instance.submitFirebaseProperty("numOfPowerUpsUsed", numOfPowerUpsUsed.ToString());
        GameManager.instance.submitUnityAnalyticsProperty("numOfPowerUpsUsed", numOfPowerUpsUsed);
    }

    /// <summary>
    /// The stored copy uses the invariant culture so that ParseExact in initPlayer can read it
    /// back. The analytics copies use the same digit pattern.
    /// </summary>
    public void setLastPurchaseDate(DateTime a)
    {
        lastPurchaseDate = a;
        ZPlayerPrefs.SetString("player_lastPurchaseDate", a.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
        GameManager.instance.submitFirebaseProperty("lastPurchaseDate", lastPurchaseDate.ToString("yyyyMMddHHmmss"));
        GameManager.instance.submitUnityAnalyticsProperty("lastPurchaseDate", lastPurchaseDate.ToString("yyyyMMddHHmmss"));
    }
    /// <summary>
    /// Each tutorial setter only ever marks its flag as completed, both in memory and in storage.
    /// </summary>
    public void setTutorialMainMenuCompleted()
    {
        tutorialMainMenuCompleted = true;
        ZPlayerPrefs.SetInt("player_tutorialMainMenuCompleted", 1);
    }

    public void setTutorialMainMenuQuestsCompleted()
    {
        tutorialMainMenuQuestsCompleted = true;
        ZPlayerPrefs.SetInt("player_tutorialMainMenuQuestsCompleted", 1);
    }

    public void setTutorialMainMenuAdsCompleted()
    {
        tutorialMainMenuAdsCompleted = true;
        ZPlayerPrefs.SetInt("player_tutorialMainMenuAdsCompleted", 1);
    }

    public void setTutorialMainMenuQuickPlay()
    {
        tutorialMainMenuQuickPlayCompleted = true;
        ZPlayerPrefs.SetInt("player_tutorialMainMenuQuickPlayCompleted", 1);
    }

    public void setTutorialBoardArcade()
    {
        tutorialBoardArcadeCompleted = true;
        ZPlayerPrefs.SetInt("player_tutorialBoardArcadeCompleted", 1);
    }

    public void setTutorialBoardDoubleLetters()
    {
        tutorialBoardDoubleLettersCompleted = true;
        ZPlayerPrefs.SetInt("player_tutorialBoardDoubleLettersCompleted", 1);
    }

    public void setTutorialBoardHoles()
    {
        tutorialBoardHolesCompleted = true;
        ZPlayerPrefs.SetInt("player_tutorialBoardHolesCompleted", 1);
    }

    public void setTutorialBoardManyBoards()
    {
        tutorialBoardManyBoardsCompleted = true;
        ZPlayerPrefs.SetInt("player_tutorialBoardManyBoardsCompleted", 1);
    }

    public void setTutorialBoardMovingShapes()
    {
        tutorialBoardMovingShapesCompleted = true;
        ZPlayerPrefs.SetInt("player_tutorialBoardMovingShapesCompleted", 1);
    }

    public void setTutorialBoardNormal1()
    {
        tutorialBoardNormal1Completed = true;
        ZPlayerPrefs.SetInt("player_tutorialBoardNormal1Completed", 1);
    }

    public void setTutorialBoardNormal2()
    {
        tutorialBoardNormal2Completed = true;
        ZPlayerPrefs.SetInt("player_tutorialBoardNormal2Completed", 1);
    }

    public void setTutorialBoardNormal3()
    {
        tutorialBoardNormal3Completed = true;
        ZPlayerPrefs.SetInt("player_tutorialBoardNormal3Completed", 1);
    }

    public void setTutorialBoardPowerUps()
    {
        tutorialBoardPowerUpsCompleted = true;
        ZPlayerPrefs.SetInt("player_tutorialBoardPowerUpsCompleted", 1);
    }

    public void setTutorialBoardRush()
    {
        tutorialBoardRushCompleted = true;
        ZPlayerPrefs.SetInt("player_tutorialBoardRushCompleted", 1);
    }

    public void setTutorialBoardShuffle()
    {
        tutorialBoardShuffleCompleted = true;
        ZPlayerPrefs.SetInt("player_tutorialBoardShuffleCompleted", 1);
    }

    public void setTutorialBoardStaplers()
    {
        tutorialBoardStaplersCompleted = true;
        ZPlayerPrefs.SetInt("player_tutorialBoardStaplersCompleted", 1);
    }

    public void setHiddenObjectCurrentProgress(int a)
    {
        hiddenObjectCurrentProgress = a;
        ZPlayerPrefs.SetInt("player_hiddenObjectCurrentProgress", hiddenObjectCurrentProgress);
    }

    /// <summary>
    /// Adds the given amount to the progress with no upper limit. When the progress crosses the
    /// threshold, resetHiddenObjectCurrentProgress keeps only the remainder.
    /// </summary>
    public void incrementHiddenObjectCurrentProgress(int a)
    {
        hiddenObjectCurrentProgress += a;
        ZPlayerPrefs.SetInt("player_hiddenObjectCurrentProgress", hiddenObjectCurrentProgress);
    }

    /// <summary>
    /// Keeps the overflow beyond one reward rather than dropping it. For example, progress 23 with
    /// 20 required leaves 3. The modulo uses the current required amount, so this has to run before
    /// raiseHiddenObjectAmountRequiredForReward raises it: with the threshold already raised to 25,
    /// 23 would stay 23. The required amount has to be nonzero here.
    /// </summary>
    public void resetHiddenObjectCurrentProgress()
    {
        hiddenObjectCurrentProgress = hiddenObjectCurrentProgress % hiddenObjectAmountRequiredForReward;
        ZPlayerPrefs.SetInt("player_hiddenObjectCurrentProgress", hiddenObjectCurrentProgress);
    }

    public void setHiddenObjectAmountRequiredForReward(int a)
    {
        hiddenObjectAmountRequiredForReward = a;
        ZPlayerPrefs.SetInt("player_hiddenObjectAmountRequiredForReward", hiddenObjectAmountRequiredForReward);
    }

    /// <summary>
    /// Raises the threshold by the configured increment. For example, 20 plus an increment of 5
    /// gives 25 for the next reward.
    /// </summary>
    public void raiseHiddenObjectAmountRequiredForReward()
    {
        hiddenObjectAmountRequiredForReward += GameManager.instance.settingGetHiddenObjectIncrementAmount();
        ZPlayerPrefs.SetInt("player_hiddenObjectAmountRequiredForReward", hiddenObjectAmountRequiredForReward);
    }

    public void setHiddenObjectRewardAmount(int a)
    {
        hiddenObjectRewardAmount= a;
        ZPlayerPrefs.SetInt("player_hiddenObjectRewardAmount", hiddenObjectRewardAmount);
    }

    /// <summary>
    /// Raises the payout by the configured hard-currency increment. For example, a reward of 10
    /// with an increment of 5 becomes 15.
    /// </summary>
    public void raiseHiddenObjectRewardAmount()
    {
        hiddenObjectRewardAmount += GameManager.instance.settingGetHiddenObjectIncrementHardCurrencyAmount();
        ZPlayerPrefs.SetInt("player_hiddenObjectRewardAmount", hiddenObjectRewardAmount);
    }

    public void setRouletteDailyDay(int a)
    {
        rouletteDailyDay = a;
		ZPlayerPrefs.SetInt("player_rouletteDailyDay", rouletteDailyDay);
    }

    /// <summary>
    /// Adds the given amount to the roulette day and saves it. Nothing here wraps or limits the
    /// result.
    /// </summary>
    public void incrementRouletteDailyDay(int a)
    {
        rouletteDailyDay += a;
		ZPlayerPrefs.SetInt("player_rouletteDailyDay", rouletteDailyDay);
    }

    public void setRouletteDailyLastDay(DateTime a)
    {
        rouletteDailyLastDay = a;
        ZPlayerPrefs.SetString("player_rouletteDailyLastDay", rouletteDailyLastDay.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// DateTime.MinValue is saved as "00010101000000", which ParseExact reads back as
    /// DateTime.MinValue, so the cleared state survives a restart.
    /// </summary>
    public void resetRouletteDailyLastDay()
    {
        rouletteDailyLastDay = DateTime.MinValue;
        ZPlayerPrefs.SetString("player_rouletteDailyLastDay", rouletteDailyLastDay.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// The flag is saved as 1 or 0 to match the == 1 check in initPlayer.
    /// </summary>
    public void setRateUsPopUpCompleted(bool a)
    {
        rateUsPopUpCompleted = a;
        if (a)
        {
            ZPlayerPrefs.SetInt("player_rateUsPopUpCompleted", 1);
        }
        else
        {
            ZPlayerPrefs.SetInt("player_rateUsPopUpCompleted", 0);
        }
    }

    /// <summary>
    /// Unlike setLastConnectionDate, this overwrites the stored date unconditionally and never
    /// clears daily counters. initPlayer calls it first so that the following setLastConnectionDate
    /// compares against the same moment.
    /// </summary>
    public void setUpLastConnectionDate(DateTime currentConnection)
    {
        lastConnectionDate = currentConnection;
        ZPlayerPrefs.SetString("player_lastConnectionDate", lastConnectionDate.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
        // Firebase Properties
        GameManager.instance.submitFirebaseProperty("lastConnectionDate", lastConnectionDate.ToString("yyyyMMddHHmmss"));
        // UnityAnalytics Properties
        GameManager.instance.submitUnityAnalyticsProperty("lastConnectionDate", lastConnectionDate.ToString("yyyyMMddHHmmss"));
    }

    /// <summary>
    /// Changes only the in-memory flag. The value is lost on restart, and initPlayer clears it.
    /// </summary>
    public void setSingleItemSaleShown(bool a)
    {
        singleItemSaleShown = a;
    }

    /// <summary>
    /// Disables static ads in memory and saves 0, which later loads read as disabled.
    /// </summary>
    public void setAvoidStaticAds()
    {
        staticAds = false;
        ZPlayerPrefs.SetInt("player_staticAds", 0);
    }

    /// <summary>
    /// Adds the given amount, saves the new total and reports it. The click, video-watched and
    /// video-click counters below work the same way.
    /// </summary>
    public void incrementStaticAdsWatched(int a)
    {
        staticAdsWatched += a;
        ZPlayerPrefs.SetInt("player_staticAdsWatched", staticAdsWatched);
        GameManager.instance.submitFirebaseProperty("staticAdsWatched", staticAdsWatched.ToString());
        GameManager.instance.submitUnityAnalyticsProperty("staticAdsWatched", staticAdsWatched);
    }

    public void incrementStaticAdsClicked(int a)
    {
        staticAdsClicked += a;
        ZPlayerPrefs.SetInt("player_staticAdsClicked", staticAdsClicked);
        GameManager.instance.submitFirebaseProperty("staticAdsClicked", staticAdsClicked.ToString());
        GameManager.instance.submitUnityAnalyticsProperty("staticAdsClicked", staticAdsClicked);
    }

    /// <summary>
    /// Disables video ads in memory and saves 0, mirroring setAvoidStaticAds.
    /// </summary>
    public void setAvoidVideoAds()
    {
        videoAds = false;
        ZPlayerPrefs.SetInt("player_videoAds", 0);
    }

    public void incrementVideoAdsWatched(int a)
    {
        videoAdsWatched += a;
        ZPlayerPrefs.SetInt("player_videoAdsWatched", videoAdsWatched);
        GameManager.instance.submitFirebaseProperty("videoAdsWatched", videoAdsWatched.ToString());
        GameManager.instance.submitUnityAnalyticsProperty("videoAdsWatched", videoAdsWatched);
    }

    public void incrementVideoAdsClicked(int a)
    {
        videoAdsClicked += a;
        ZPlayerPrefs.SetInt("player_videoAdsClicked", videoAdsClicked);
        GameManager.instance.submitFirebaseProperty("videoAdsClicked", videoAdsClicked.ToString());
        GameManager.instance.submitUnityAnalyticsProperty("videoAdsClicked", videoAdsClicked);
    }

    /// <summary>
    /// Overwrites the daily count. setLastConnectionDate also clears it to 0 on a new day.
    /// </summary>
    public void setVideoAdsHardCurrencyShownToday(int a)
    {
        videoAdsHardCurrencyShownToday = a;
        ZPlayerPrefs.SetInt("player_videoAdsHardCurrencyShownToday", a);
    }

    public void setVideoAdsPowerUpShownToday(int a)
    {
        videoAdsPowerUpShownToday = a;
        ZPlayerPrefs.SetInt("player_videoAdsPowerUpShownToday", a);
    }

    /// <summary>
    /// Adds the given amount to today's count and saves it. The count lasts until
    /// setLastConnectionDate detects a new day.
    /// </summary>
    public void incrementVideoAdsHardCurrencyShownToday(int a)
    {
        videoAdsHardCurrencyShownToday += a;
        ZPlayerPrefs.SetInt("player_videoAdsHardCurrencyShownToday", videoAdsHardCurrencyShownToday);
    }

    public void incrementVideoAdsPowerUpShownToday(int a)
    {
        videoAdsPowerUpShownToday += a;
        ZPlayerPrefs.SetInt("player_videoAdsPowerUpShownToday", videoAdsPowerUpShownToday);
    }

    /// <summary>
    /// Clears the daily counters when the new connection is later than the end of the stored
    /// connection day, then stores the new time.
    /// </summary>
    public void setLastConnectionDate(DateTime currentConnection)
    {
        // The end of the day is built from the stored date's year, month and day at 23:59:59. If
        // the stored date is DateTime.MinValue, that day is the first day of year 1, so any real
        // current time counts as a new day.
        DateTime endOfLastConnectionDay = new DateTime(lastConnectionDate.Year, lastConnectionDate.Month, lastConnectionDate.Day, 23, 59, 59);
        // Any positive difference counts, even one second. For example, a last connection at 22:00
        // and a new one at 00:30 the next day is 30 minutes 1 second past the end of the day, so
        // the counters clear. A second connection at 23:00 on the same day gives a negative
        // difference and changes nothing.
        if ((currentConnection - endOfLastConnectionDay).TotalDays > 0)
        {
            // New day
            videoAdsHardCurrencyShownToday = 0;
            // Both daily video counts and the daily board count are cleared together, in memory
            // and in storage.
            ZPlayerPrefs.SetInt("player_videoAdsHardCurrencyShownToday", videoAdsHardCurrencyShownToday);
            videoAdsPowerUpShownToday = 0;
            ZPlayerPrefs.SetInt("player_videoAdsPowerUpShownToday", videoAdsPowerUpShownToday);
            // Reset Boards Played Today
            numOfBoardsPlayedToday = 0;
            ZPlayerPrefs.SetInt("player_numberOfBoardsPlayedToday", numOfBoardsPlayedToday);
        }
        // New last connection
        if (currentConnection != DateTime.MinValue)
        {
            // A DateTime.MinValue argument leaves the stored date unchanged, but the existing date
            // is still reported below.
            lastConnectionDate = currentConnection;
            ZPlayerPrefs.SetString("player_lastConnectionDate", lastConnectionDate.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
        }
        // Firebase Properties
        GameManager.instance.submitFirebaseProperty("lastConnectionDate", lastConnectionDate.ToString("yyyyMMddHHmmss"));
        // UnityAnalytics Properties
        GameManager.instance.submitUnityAnalyticsProperty("lastConnectionDate", lastConnectionDate.ToString("yyyyMMddHHmmss"));
    }

    public void setNextTimeForRateUsPopUp(DateTime a)
    {
        nextTimeForRateUsPopUp = a;
        ZPlayerPrefs.SetString("player_nextTimeForRateUsPopUp", nextTimeForRateUsPopUp.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
    }

    public void setNextTimeForSpecialSale(DateTime a)
    {
        nextTimeForSpecialSale = a;
        ZPlayerPrefs.SetString("player_nextTimeForSpecialSale", nextTimeForSpecialSale.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
    }

    public void setNextTimeForSpecialPowerUpsSale(DateTime a)
    {
        nextTimeForSpecialPowerUpsSale = a;
        ZPlayerPrefs.SetString("player_nextTimeForSpecialPowerUpsSale", nextTimeForSpecialPowerUpsSale.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
    }

    public void setNextTimeForSpecialPresent(DateTime a)
    {
        nextTimeForSpecialPresent = a;
        ZPlayerPrefs.SetString("player_nextTimeForSpecialPresent", nextTimeForSpecialPresent.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
    }

    public void setNextTimeForSingleItemSale(DateTime a)
    {
        nextTimeForSingleItemSale = a;
        ZPlayerPrefs.SetString("player_nextTimeForSingleItemSale", nextTimeForSingleItemSale.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
    }

    // Transactions

    // Hard Currency
    public void addHardCurrency(int value)
    {
        // Adds the value with no bounds check, so a negative value lowers the balance.
        hardCurrencyBalance += value;
        ZPlayerPrefs.SetInt("player_hardCurrencyBalance", hardCurrencyBalance);
        GameManager.instance.submitFirebaseProperty("hardCurrencyBalance", hardCurrencyBalance.ToString());
        GameManager.instance.submitUnityAnalyticsProperty("hardCurrencyBalance", hardCurrencyBalance);
    }

    /// <summary>
    /// The balance is not floored at zero. For example, removing 50 from 30 saves -20, so any check
    /// that the balance is enough must happen before this call.
    /// </summary>
    public void removeHardCurrency(int value)
    {
        hardCurrencyBalance -= value;
        ZPlayerPrefs.SetInt("player_hardCurrencyBalance", hardCurrencyBalance);
        GameManager.instance.submitFirebaseProperty("hardCurrencyBalance", hardCurrencyBalance.ToString());
        GameManager.instance.submitUnityAnalyticsProperty("hardCurrencyBalance", hardCurrencyBalance);
    }

    // Soft Currency
    public void addSoftCurrency(int value)
    {
        // Works the same way as addHardCurrency, but for the soft balance.
        softCurrencyBalance += value;
        ZPlayerPrefs.SetInt("player_softCurrencyBalance", softCurrencyBalance);
        GameManager.instance.submitFirebaseProperty("softCurrencyBalance", softCurrencyBalance.ToString());
        GameManager.instance.submitUnityAnalyticsProperty("softCurrencyBalance", softCurrencyBalance);
    }

    /// <summary>
    /// Works the same way as removeHardCurrency. The result can go below zero and is saved as it
    /// stands.
    /// </summary>
    public void removeSoftCurrency(int value)
    {
        softCurrencyBalance -= value;
        ZPlayerPrefs.SetInt("player_softCurrencyBalance", softCurrencyBalance);
        GameManager.instance.submitFirebaseProperty("softCurrencyBalance", softCurrencyBalance.ToString());
        GameManager.instance.submitUnityAnalyticsProperty("softCurrencyBalance", softCurrencyBalance);
    }

    /// <summary>
    /// Called only from initPlayer(false), once per load, after the session count has been read or
    /// defaulted.
    /// </summary>
    private void increaseNumberOfSession()
    {
        ++numOfSession;
        ZPlayerPrefs.SetInt("player_numberOfSession", numOfSession);
        GameManager.instance.submitFirebaseProperty("numOfSession", numOfSession.ToString());
        GameManager.instance.submitUnityAnalyticsProperty("numOfSession", numOfSession);
    }

    /// <summary>
    /// Called only from initPlayer(false), and only when a purchase is on record, which keeps -1
    /// from turning into 0.
    /// </summary>
    private void increaseSessionSincePaid()
    {
        ++sessionSincePaid;
        ZPlayerPrefs.SetInt("player_sessionSincePaid", sessionSincePaid);
    }
    /// <summary>
    /// Called from incrementNumberOfPurchases. The 0 it stores is what later loads raise by one per
    /// session.
    /// </summary>
    private void resetSessionSincePaid()
    {
        sessionSincePaid = 0;
        ZPlayerPrefs.SetInt("player_sessionSincePaid", sessionSincePaid);
    }

    /// <summary>
    /// Stamps the purchase date with the current UTC time, saves it in the invariant culture, and
    /// reports it to Firebase and Unity Analytics.
    /// </summary>
    private void resetLastPurchaseDate()
    {
        lastPurchaseDate = DateTime.UtcNow;
        ZPlayerPrefs.SetString("player_lastPurchaseDate", lastPurchaseDate.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
        GameManager.instance.submitFirebaseProperty("lastPurchaseDate", lastPurchaseDate.ToString("yyyyMMddHHmmss"));
        GameManager.instance.submitUnityAnalyticsProperty("lastPurchaseDate", lastPurchaseDate.ToString("yyyyMMddHHmmss"));
    }
}
