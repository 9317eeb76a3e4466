/*
 * Holds the player's own preferences (language, sound, notifications) alongside many remotely
 * tunable economy, ads, reward and promotion values, and mirrors each into ZPlayerPrefs under a
 * "settings_" key. At start-up loadSettingsFromPlayerPrefs reads the stored values back group by
 * group. At the first group with a missing key it reports the gap to Crashlytics and hands over to
 * GameManager.loadSettingsFromFile instead of reading further. Most setters write both the field
 * and its ZPlayerPrefs key, so updateValuesFromServer, which routes each incoming key to a setter,
 * persists values as it goes. The two save methods write the fields back in bulk, and getters
 * expose the 0/1 integer flags as booleans.
 */
using UnityEngine;


using System;

using System.Collections.Generic;




/// <summary>
/// Marked serializable, and the private fields below carry SerializeField, so Unity's serializer
/// includes them; platform and languagesList carry no attribute and are left out of serialized
/// data.
/// </summary>
[Serializable]

public class Settings

{

    #region Variable Declaration



    /// <summary>
    /// Set only through setPlatform and never written to ZPlayerPrefs, so it lasts only as long as
    /// this instance and is null on a fresh one until that call.
    /// </summary>
    private string platform;

    /// <summary>
    /// Neither persisted nor serialized; it is filled only by setLanguagesList and stays null until
    /// then.
    /// </summary>
    private List<string> languagesList;



    /// <summary>
    /// Language code string such as those returned by getLocaleFromSystem; the constructor and the
    /// locale fallback both also use "en".
    /// </summary>
    [SerializeField]

    private string language = "en";

    /// <summary>
    /// Persisted under settings_sound by both setSound overloads and by saveSettingsToPlayerPrefs,
    /// and read back on load.
    /// </summary>
    [SerializeField]

    private int sound = 1;

    /// <summary>
    /// Same 0/1 convention as sound; changing it through either setNotification overload also
    /// registers or unregisters with GameManager.
    /// </summary>
    [SerializeField]

    private int notification = 1;



    //General

    [SerializeField]

    private int powerUpPriceLetterHint = -1;

    /// <summary>
    /// The three price fields and the three action fields keep -1 until a load, a setter or the
    /// serializer replaces them; getPowerUpPrice and getPowerUpAction choose among them by
    /// PowerUpType.
    /// </summary>
    [SerializeField]

    private int powerUpPriceWordHint = -1;



    [SerializeField]

    private int powerUpPriceShuffle = -1;

    /// <summary>
    /// Action fields are persisted as settings_powerUpAction plus the type name, in the same
    /// pattern as the price fields.
    /// </summary>
    [SerializeField]

    private int powerUpActionLetterHint = -1;

    [SerializeField]

    private int powerUpActionWordHint = -1;



    [SerializeField]

    private int powerUpActionShuffle = -1;



    /// <summary>
    /// Starts at -1; setInitialAmountOfHardCurrency is the only path that also adjusts a player's
    /// balance from this value, while loading and the save methods only copy it.
    /// </summary>
    [SerializeField]

    private int initialAmountOfHardCurrency = -1;

    /// <summary>
    /// Returned unchanged by its getter; no range check is applied, so zero or negative values from
    /// the server are stored as sent.
    /// </summary>
    [SerializeField]

    private int staticAdsFrequency = 3;

    /// <summary>
    /// Only the caps are stored here; this class keeps no count of ads watched per day.
    /// </summary>
    [SerializeField]

    private int maxVideoAdsHardCurrencyDay = 2;

    [SerializeField]

    private int maxVideoAdsPowerUpDay = 2;

    /// <summary>
    /// Three independent enable flags in the 0/1 convention; their getters return true only for a
    /// stored value of exactly 1.
    /// </summary>
    [SerializeField]

    private int adsEnabled = 1;

    [SerializeField]

    private int staticAdsEnabled = 1;

    [SerializeField]

    private int videoAdsEnabled = 1;

    [SerializeField]

    private int minSessionsForAds = 1;

    [SerializeField]

    private int hardCurrencyAmountPerVideo = 10;

    /// <summary>
    /// The three rate-us values are loaded and saved as a group; if any of their keys is missing on
    /// load, none of them is read.
    /// </summary>
    [SerializeField]

    private int rateUsPopUpGap = 3;

    [SerializeField]

    private int rateUsPopUpMinLevels = 12;

    [SerializeField]

    private int rateUsPopUpReward = 100;

    /// <summary>
    /// Loads as one group with adsPowerUpsMinNumberOfSeconds and
    /// adsPowerUpsProbabilitiesOfAppearing, so a missing key for any of the three skips all of
    /// them.
    /// </summary>
    [SerializeField]

    private int freePowerUpsNumberOfLevels = 12;

    [SerializeField]

    private int adsPowerUpsMinNumberOfSeconds = 30;

    /// <summary>
    /// Stored as a plain int with no clamping, whatever value the server sends.
    /// </summary>
    [SerializeField]

    private int adsPowerUpsProbabilitiesOfAppearing = 100;



    //DAILY REWARD

    [SerializeField]

    private string rouletteDailyRewardMultipliers = "1;2;2;2;3";

    /// <summary>
    /// The three roulette strings are kept verbatim as semicolon-separated lists and returned
    /// unparsed by their getters; the defaults hold five, three and three entries respectively.
    /// </summary>
    [SerializeField]

    private string rouletteDailyRewardRewards = "1;2;3";

    /// <summary>
    /// Any string the server sends replaces this as-is, so a list of a different length than the
    /// others is stored without complaint.
    /// </summary>
    [SerializeField]

    private string rouletteDailyRewardProbabilities = "60;30;10";



    //PROMOTIONS

    [SerializeField]

    private int specialSaleMinGap = 60;

    /// <summary>
    /// Loaded only together with specialSaleMinGap; both keys must exist before either is read.
    /// </summary>
    [SerializeField]

    private int specialPresentMinGap = 4320;



    /// <summary>
    /// The welcome and winner gaps and the welcome session cap load as one group, separate from the
    /// three config strings that follow.
    /// </summary>
    [SerializeField]

    private int singleItemSaleWelcomeMinGap = 1440;

    [SerializeField]

    private int singleItemSaleWinnerMinGap = 1440;

    /// <summary>
    /// Returned as-is by its getter; this class compares it against no session count.
    /// </summary>
    [SerializeField]

    private int singleItemSaleMaxSessionsWelcomeSale = 4;



    /// <summary>
    /// Sale configs are strings of semicolon-separated fields, some holding underscore-joined
    /// pairs; this class stores and returns them without parsing.
    /// </summary>
    [SerializeField]

    private string singleItemSaleWelcomeConfig = "1_2;4_8;5;150;10";

    [SerializeField]

    private string singleItemSaleWinnerNotPurchaserConfig = "1_3;6_8;2;100;15";

    [SerializeField]

    private string singleItemSaleWinnerPurchaserConfig = "3_4;3_6;2;100;15";



    //HIDDEN OBJECTS

    [SerializeField]

    private int hiddenObjectStartAmount = 10;

    /// <summary>
    /// Has no initializer, so it starts at 0 while the start amount above starts at 10;
    /// hiddenObjectIncrementHardCurrencyAmount below starts at 0 the same way.
    /// </summary>
    [SerializeField]

    private int hiddenObjectIncrementAmount;

    [SerializeField]

    private int hiddenObjectStartHardCurrencyAmount = 10;

    [SerializeField]

    private int hiddenObjectIncrementHardCurrencyAmount;

    #endregion



    /// <summary>
    /// Reassigns the same three values the field initializers already give, so a new instance
    /// starts with language "en" and sound and notifications at 1, and touches no ZPlayerPrefs.
    /// </summary>
    public Settings()

    {

        language = "en";

        sound = 1;

        notification = 1;

    }



    /// <summary>
    /// Reads stored values back into the fields in a fixed group order: language, sound,
    /// notification, power-up prices, power-up actions, ad caps, initial hard currency, ad flags,
    /// rate-us, free and ad power-ups, hidden objects, roulette, special gaps, single-sale gaps,
    /// single-sale configs. Language and notification are repaired in place when absent, but any
    /// later group with a missing key ends the method right after GameManager.loadSettingsFromFile.
    /// Example: if only settings_rateUsPopUpReward is missing, everything through the ad flags is
    /// loaded, then the method stops.
    /// </summary>
    public void loadSettingsFromPlayerPrefs()

    {

        // A missing language is filled from the device locale; setLanguage also writes it to
        // ZPlayerPrefs so the next load finds it, and the gap is still reported to Crashlytics.
        if (!ZPlayerPrefs.HasKey("settings_language"))

        {

            setLanguage(getLocaleFromSystem());

            Fabric.Crashlytics.Crashlytics.RecordCustomException("settings", "readErrorInLanguage", "readErrorInLanguage");

        }

        else

        {

            // The stored language is taken as-is, with no check against languagesList or the
            // device locale.
            language = ZPlayerPrefs.GetString("settings_language");

        }



        sound = ZPlayerPrefs.GetInt("settings_sound");

        // A missing notification key falls back to 0 through setNotification(int), which also asks
        // GameManager to unregister from notifications and persists the 0.
        if (!ZPlayerPrefs.HasKey("settings_notification"))

        {

            setNotification(0);

            Fabric.Crashlytics.Crashlytics.RecordCustomException("settings", "readErrorInNotification", "readErrorInNotification");

        }

        else

        {

            notification = ZPlayerPrefs.GetInt("settings_notification");

        }





        // From here on each group is all-or-nothing: every key in the group must exist before any
        // is read, so a group never ends up mixing stored values with defaults.
        if (!ZPlayerPrefs.HasKey("settings_powerUpPriceLetterHint") || !ZPlayerPrefs.HasKey("settings_powerUpPriceWordHint") || !ZPlayerPrefs.HasKey("settings_powerUpPriceShuffle"))

        {

            Fabric.Crashlytics.Crashlytics.RecordCustomException("settings", "readErrorInPowerUpPrice", "readErrorInPowerUpPrice");

            // Hands off to GameManager.loadSettingsFromFile and returns at once, so the remaining
            // groups keep whatever values the fields already hold unless that call changes them.
            GameManager.instance.loadSettingsFromFile();

            return;

        }

        else

        {

            // Order of reads within a group makes no difference, because all three keys were
            // checked first.
            powerUpPriceShuffle = ZPlayerPrefs.GetInt("settings_powerUpPriceShuffle");

            powerUpPriceLetterHint = ZPlayerPrefs.GetInt("settings_powerUpPriceLetterHint");

            powerUpPriceWordHint = ZPlayerPrefs.GetInt("settings_powerUpPriceWordHint");

        }



        if (!ZPlayerPrefs.HasKey("settings_powerUpActionLetterHint") || !ZPlayerPrefs.HasKey("settings_powerUpActionWordHint") || !ZPlayerPrefs.HasKey("settings_powerUpActionShuffle"))

        {

            Fabric.Crashlytics.Crashlytics.RecordCustomException("settings", "readErrorInPowerUpAction", "readErrorInPowerUpAction");

            GameManager.instance.loadSettingsFromFile();

            return;

        }

        else

        {

            powerUpActionShuffle = ZPlayerPrefs.GetInt("settings_powerUpActionShuffle");

            powerUpActionLetterHint = ZPlayerPrefs.GetInt("settings_powerUpActionLetterHint");

            powerUpActionWordHint = ZPlayerPrefs.GetInt("settings_powerUpActionWordHint");

        }



        // Static ad frequency travels in the same group as the two video-ad daily caps, so a
        // missing frequency key also skips the caps and every later group.
        if (!ZPlayerPrefs.HasKey("settings_staticAdsFrequency") || !ZPlayerPrefs.HasKey("settings_maxVideoAdsHardCurrencyDay") || !ZPlayerPrefs.HasKey("settings_maxVideoAdsPowerUpDay"))

        {

            Fabric.Crashlytics.Crashlytics.RecordCustomException("settings", "readErrorInAdsMaxPerDay", "readErrorInAdsMaxPerDay");

            GameManager.instance.loadSettingsFromFile();

            return;

        }

        else

        {

            staticAdsFrequency = ZPlayerPrefs.GetInt("settings_staticAdsFrequency");

            maxVideoAdsHardCurrencyDay = ZPlayerPrefs.GetInt("settings_maxVideoAdsHardCurrencyDay");

            maxVideoAdsPowerUpDay = ZPlayerPrefs.GetInt("settings_maxVideoAdsPowerUpDay");

        }



        // Reads the stored amount straight into the field; unlike setInitialAmountOfHardCurrency,
        // this path never adjusts the player's balance.
        if (!ZPlayerPrefs.HasKey("settings_initialAmountOfHardCurrency"))

        {

            Fabric.Crashlytics.Crashlytics.RecordCustomException("settings", "readErrorInInitialAmountOfHardCurrency", "readErrorInInitialAmountOfHardCurrency");

            GameManager.instance.loadSettingsFromFile();

            return;

        }

        else

        {

            initialAmountOfHardCurrency = ZPlayerPrefs.GetInt("settings_initialAmountOfHardCurrency");

        }



        // Five ad keys are checked together; one absent key is enough to skip all five and every
        // group after them.
        if (!ZPlayerPrefs.HasKey("settings_adsEnabled") || !ZPlayerPrefs.HasKey("settings_staticAdsEnabled") || !ZPlayerPrefs.HasKey("settings_videoAdsEnabled") || !ZPlayerPrefs.HasKey("settings_minSessionsForAds") || !ZPlayerPrefs.HasKey("settings_hardCurrencyAmountPerVideo"))

        {

            Fabric.Crashlytics.Crashlytics.RecordCustomException("settings", "readErrorInAds", "readErrorInAds");

            GameManager.instance.loadSettingsFromFile();

            return;

        }

        else

        {

            // Flags are read as raw ints; conversion to bool happens only in the getters.
            adsEnabled = ZPlayerPrefs.GetInt("settings_adsEnabled");

            staticAdsEnabled = ZPlayerPrefs.GetInt("settings_staticAdsEnabled");

            videoAdsEnabled = ZPlayerPrefs.GetInt("settings_videoAdsEnabled");

            minSessionsForAds = ZPlayerPrefs.GetInt("settings_minSessionsForAds");

            hardCurrencyAmountPerVideo = ZPlayerPrefs.GetInt("settings_hardCurrencyAmountPerVideo");

        }



        if (!ZPlayerPrefs.HasKey("settings_rateUsPopUpGap") || !ZPlayerPrefs.HasKey("settings_rateUsPopUpMinLevels") || !ZPlayerPrefs.HasKey("settings_rateUsPopUpReward"))

        {

            Fabric.Crashlytics.Crashlytics.RecordCustomException("settings", "readErrorInRateUsPopUp", "readErrorInRateUsPopUp");

            GameManager.instance.loadSettingsFromFile();

            return;

        }

        else

        {

            rateUsPopUpGap = ZPlayerPrefs.GetInt("settings_rateUsPopUpGap");

            rateUsPopUpMinLevels = ZPlayerPrefs.GetInt("settings_rateUsPopUpMinLevels");

            rateUsPopUpReward = ZPlayerPrefs.GetInt("settings_rateUsPopUpReward");

        }





        if (!ZPlayerPrefs.HasKey("settings_freePowerUpsNumberOfLevels") || !ZPlayerPrefs.HasKey("settings_adsPowerUpsMinNumberOfSeconds") || !ZPlayerPrefs.HasKey("settings_adsPowerUpsProbabilitiesOfAppearing"))

        {

            Fabric.Crashlytics.Crashlytics.RecordCustomException("settings", "readErrorInFreeAndAdsPowerUps", "readErrorInFreeAndAdsPowerUps");

            GameManager.instance.loadSettingsFromFile();

            return;

        }

        else

        {

            freePowerUpsNumberOfLevels = ZPlayerPrefs.GetInt("settings_freePowerUpsNumberOfLevels");

            adsPowerUpsMinNumberOfSeconds = ZPlayerPrefs.GetInt("settings_adsPowerUpsMinNumberOfSeconds");

            adsPowerUpsProbabilitiesOfAppearing = ZPlayerPrefs.GetInt("settings_adsPowerUpsProbabilitiesOfAppearing");

        }





        //HIDDEN OBJECTS



        if (!ZPlayerPrefs.HasKey("settings_hiddenObjectStartAmount") ||

            !ZPlayerPrefs.HasKey("settings_hiddenObjectIncrementAmount") ||

            !ZPlayerPrefs.HasKey("settings_hiddenObjectStartHardCurrencyAmount") ||

            !ZPlayerPrefs.HasKey("settings_hiddenObjectIncrementHardCurrencyAmount"))

        {

            Fabric.Crashlytics.Crashlytics.RecordCustomException("settings", "readErrorInHiddenObjectConfig", "readErrorInHiddenObjectConfig");

            GameManager.instance.loadSettingsFromFile();

            return;

        }

        else

        {

            // All four keys were confirmed present above, so each GetInt here reads a stored value
            // rather than a fallback.
            hiddenObjectStartAmount = ZPlayerPrefs.GetInt("settings_hiddenObjectStartAmount");

            hiddenObjectIncrementAmount = ZPlayerPrefs.GetInt("settings_hiddenObjectIncrementAmount");

            hiddenObjectStartHardCurrencyAmount = ZPlayerPrefs.GetInt("settings_hiddenObjectStartHardCurrencyAmount");

            hiddenObjectIncrementHardCurrencyAmount = ZPlayerPrefs.GetInt("settings_hiddenObjectIncrementHardCurrencyAmount");

        }



        //DAILY REWARD



        if (!ZPlayerPrefs.HasKey("settings_rouletteDailyRewardMultipliers") ||

            !ZPlayerPrefs.HasKey("settings_rouletteDailyRewardRewards") ||

            !ZPlayerPrefs.HasKey("settings_rouletteDailyRewardProbabilities"))

        {

            Fabric.Crashlytics.Crashlytics.RecordCustomException("settings", "readErrorInDailyRouletteConfig", "readErrorInDailyRouletteConfig");

            GameManager.instance.loadSettingsFromFile();

            return;

        }

        else

        {

            // Read with GetString, matching how both save methods and the setters write these
            // three keys.
            rouletteDailyRewardMultipliers = ZPlayerPrefs.GetString("settings_rouletteDailyRewardMultipliers");

            rouletteDailyRewardRewards = ZPlayerPrefs.GetString("settings_rouletteDailyRewardRewards");

            rouletteDailyRewardProbabilities = ZPlayerPrefs.GetString("settings_rouletteDailyRewardProbabilities");

        }



        //PROMOTIONS



        if (!ZPlayerPrefs.HasKey("settings_specialSaleMinGap") ||

            !ZPlayerPrefs.HasKey("settings_specialPresentMinGap"))

        {

            // A failure here still skips both single-item sale groups below.
            Fabric.Crashlytics.Crashlytics.RecordCustomException("settings", "readErrorInSpecialSaleConfig", "readErrorInSpecialSaleConfig");

            GameManager.instance.loadSettingsFromFile();

            return;

        }

        else

        {

            specialSaleMinGap = ZPlayerPrefs.GetInt("settings_specialSaleMinGap");

            specialPresentMinGap = ZPlayerPrefs.GetInt("settings_specialPresentMinGap");

        }



        if (!ZPlayerPrefs.HasKey("settings_singleItemSaleWelcomeMinGap") ||

            !ZPlayerPrefs.HasKey("settings_singleItemSaleWinnerMinGap") ||

            !ZPlayerPrefs.HasKey("settings_singleItemSaleMaxSessionsWelcomeSale"))

        {

            Fabric.Crashlytics.Crashlytics.RecordCustomException("settings", "readErrorInSingleSaleGaps", "readErrorInSingleSaleGaps");

            GameManager.instance.loadSettingsFromFile();

            return;

        }

        else

        {

            singleItemSaleWelcomeMinGap = ZPlayerPrefs.GetInt("settings_singleItemSaleWelcomeMinGap");

            singleItemSaleWinnerMinGap = ZPlayerPrefs.GetInt("settings_singleItemSaleWinnerMinGap");

            singleItemSaleMaxSessionsWelcomeSale = ZPlayerPrefs.GetInt("settings_singleItemSaleMaxSessionsWelcomeSale");

        }



        if (!ZPlayerPrefs.HasKey("settings_singleItemSaleWelcomeConfig") ||

            !ZPlayerPrefs.HasKey("settings_singleItemSaleWinnerNotPurchaserConfig") ||

            !ZPlayerPrefs.HasKey("settings_singleItemSaleWinnerPurchaserConfig"))

        {

            // Last group, so a failure here leaves only the three sale config strings unread.
            Fabric.Crashlytics.Crashlytics.RecordCustomException("settings", "readErrorInSingleSaleConfigs", "readErrorInSingleSaleConfigs");

            GameManager.instance.loadSettingsFromFile();

            return;

        }

        else

        {

            singleItemSaleWelcomeConfig = ZPlayerPrefs.GetString("settings_singleItemSaleWelcomeConfig");

            singleItemSaleWinnerNotPurchaserConfig = ZPlayerPrefs.GetString("settings_singleItemSaleWinnerNotPurchaserConfig");

            singleItemSaleWinnerPurchaserConfig = ZPlayerPrefs.GetString("settings_singleItemSaleWinnerPurchaserConfig");

        }

    }



    /// <summary>
    /// Writes every field to ZPlayerPrefs except language, which goes the other way: an existing
    /// stored language overwrites the field, and only when none exists is the device locale derived
    /// and stored. It then sends a Settings/Language analytics event and writes sound, notification
    /// and every tunable value from memory. Every key that loadSettingsFromPlayerPrefs checks gets
    /// a value written here, defaults included, even if the last load stopped early.
    /// </summary>
    public void saveSettingsToPlayerPrefs()

    {

        if (ZPlayerPrefs.HasKey("settings_language"))

        {

            language = ZPlayerPrefs.GetString("settings_language");

        }

        else

        {

            // getLocaleFromSystem sends its own Player/Language event, so a first save reports the
            // language twice, once from that call and once from the event below.
            language = getLocaleFromSystem();

            ZPlayerPrefs.SetString("settings_language", language);

        }



        // Sent on every save, whether the language was read back from storage or newly derived.
        GameManager.instance.submitGoogleAnalytics(true, "Settings", "Language", language, 1);



        // Sound and notification go straight from the fields; no register or unregister call is
        // made here, unlike setNotification.
        ZPlayerPrefs.SetInt("settings_sound", sound);

        ZPlayerPrefs.SetInt("settings_notification", notification);



        // From here down the writes are the same sequence as in
        // saveSettingsToPlayerPrefsAfterUpdate, so a new tunable field needs a line in both save
        // methods as well as a load group and a server case.
        ZPlayerPrefs.SetInt("settings_powerUpPriceShuffle", powerUpPriceShuffle);

        ZPlayerPrefs.SetInt("settings_powerUpPriceLetterHint", powerUpPriceLetterHint);

        ZPlayerPrefs.SetInt("settings_powerUpPriceWordHint", powerUpPriceWordHint);



        ZPlayerPrefs.SetInt("settings_powerUpActionShuffle", powerUpActionShuffle);

        ZPlayerPrefs.SetInt("settings_powerUpActionLetterHint", powerUpActionLetterHint);

        ZPlayerPrefs.SetInt("settings_powerUpActionWordHint", powerUpActionWordHint);



        ZPlayerPrefs.SetInt("settings_initialAmountOfHardCurrency", initialAmountOfHardCurrency);

        ZPlayerPrefs.SetInt("settings_staticAdsFrequency", staticAdsFrequency);

        ZPlayerPrefs.SetInt("settings_maxVideoAdsHardCurrencyDay", maxVideoAdsHardCurrencyDay);

        ZPlayerPrefs.SetInt("settings_maxVideoAdsPowerUpDay", maxVideoAdsPowerUpDay);

        ZPlayerPrefs.SetInt("settings_adsEnabled", adsEnabled);

        ZPlayerPrefs.SetInt("settings_staticAdsEnabled", staticAdsEnabled);

        ZPlayerPrefs.SetInt("settings_videoAdsEnabled", videoAdsEnabled);

        ZPlayerPrefs.SetInt("settings_minSessionsForAds", minSessionsForAds);

        ZPlayerPrefs.SetInt("settings_hardCurrencyAmountPerVideo", hardCurrencyAmountPerVideo);

        ZPlayerPrefs.SetInt("settings_rateUsPopUpGap", rateUsPopUpGap);

        ZPlayerPrefs.SetInt("settings_rateUsPopUpMinLevels", rateUsPopUpMinLevels);

        ZPlayerPrefs.SetInt("settings_rateUsPopUpReward", rateUsPopUpReward);

        ZPlayerPrefs.SetInt("settings_freePowerUpsNumberOfLevels", freePowerUpsNumberOfLevels);

        ZPlayerPrefs.SetInt("settings_adsPowerUpsMinNumberOfSeconds", adsPowerUpsMinNumberOfSeconds);

        ZPlayerPrefs.SetInt("settings_adsPowerUpsProbabilitiesOfAppearing", adsPowerUpsProbabilitiesOfAppearing);





        //HIDDEN OBJECTS



        ZPlayerPrefs.SetInt("settings_hiddenObjectStartAmount", hiddenObjectStartAmount);

        ZPlayerPrefs.SetInt("settings_hiddenObjectIncrementAmount", hiddenObjectIncrementAmount);

        ZPlayerPrefs.SetInt("settings_hiddenObjectStartHardCurrencyAmount", hiddenObjectStartHardCurrencyAmount);

        ZPlayerPrefs.SetInt("settings_hiddenObjectIncrementHardCurrencyAmount", hiddenObjectIncrementHardCurrencyAmount);



        //DAILY REWARD

        ZPlayerPrefs.SetString("settings_rouletteDailyRewardMultipliers", rouletteDailyRewardMultipliers);

        ZPlayerPrefs.SetString("settings_rouletteDailyRewardRewards", rouletteDailyRewardRewards);

        ZPlayerPrefs.SetString("settings_rouletteDailyRewardProbabilities", rouletteDailyRewardProbabilities);



        //PROMOTIONS



        ZPlayerPrefs.SetInt("settings_specialSaleMinGap", specialSaleMinGap);

        ZPlayerPrefs.SetInt("settings_specialPresentMinGap", specialPresentMinGap);



        ZPlayerPrefs.SetInt("settings_singleItemSaleWelcomeMinGap", singleItemSaleWelcomeMinGap);

        ZPlayerPrefs.SetInt("settings_singleItemSaleWinnerMinGap", singleItemSaleWinnerMinGap);

        ZPlayerPrefs.SetInt("settings_singleItemSaleMaxSessionsWelcomeSale", singleItemSaleMaxSessionsWelcomeSale);



        ZPlayerPrefs.SetString("settings_singleItemSaleWelcomeConfig", singleItemSaleWelcomeConfig);

        ZPlayerPrefs.SetString("settings_singleItemSaleWinnerNotPurchaserConfig", singleItemSaleWinnerNotPurchaserConfig);

        ZPlayerPrefs.SetString("settings_singleItemSaleWinnerPurchaserConfig", singleItemSaleWinnerPurchaserConfig);



    }



    /// <summary>
    /// Handles the player's own choices in the reverse direction from saveSettingsToPlayerPrefs:
    /// language, sound and notification are read from ZPlayerPrefs into the fields rather than
    /// written, while every tunable value is written out from memory. It sends no analytics and
    /// never consults the device locale, so it depends on settings_language already being stored.
    /// </summary>
    public void saveSettingsToPlayerPrefsAfterUpdate()

    {

        language = ZPlayerPrefs.GetString("settings_language");



        sound = ZPlayerPrefs.GetInt("settings_sound");

        notification = ZPlayerPrefs.GetInt("settings_notification");





        // Mirrors the tunable-value writes in saveSettingsToPlayerPrefs, key for key.
        ZPlayerPrefs.SetInt("settings_powerUpPriceShuffle", powerUpPriceShuffle);

        ZPlayerPrefs.SetInt("settings_powerUpPriceLetterHint", powerUpPriceLetterHint);

        ZPlayerPrefs.SetInt("settings_powerUpPriceWordHint", powerUpPriceWordHint);



        ZPlayerPrefs.SetInt("settings_powerUpActionShuffle", powerUpActionShuffle);

        ZPlayerPrefs.SetInt("settings_powerUpActionLetterHint", powerUpActionLetterHint);

        ZPlayerPrefs.SetInt("settings_powerUpActionWordHint", powerUpActionWordHint);



        ZPlayerPrefs.SetInt("settings_initialAmountOfHardCurrency", initialAmountOfHardCurrency);

        ZPlayerPrefs.SetInt("settings_staticAdsFrequency", staticAdsFrequency);

        ZPlayerPrefs.SetInt("settings_maxVideoAdsHardCurrencyDay", maxVideoAdsHardCurrencyDay);

        ZPlayerPrefs.SetInt("settings_maxVideoAdsPowerUpDay", maxVideoAdsPowerUpDay);

        ZPlayerPrefs.SetInt("settings_adsEnabled", adsEnabled);

        ZPlayerPrefs.SetInt("settings_staticAdsEnabled", staticAdsEnabled);

        ZPlayerPrefs.SetInt("settings_videoAdsEnabled", videoAdsEnabled);

        ZPlayerPrefs.SetInt("settings_minSessionsForAds", minSessionsForAds);

        ZPlayerPrefs.SetInt("settings_hardCurrencyAmountPerVideo", hardCurrencyAmountPerVideo);

        ZPlayerPrefs.SetInt("settings_rateUsPopUpGap", rateUsPopUpGap);

        ZPlayerPrefs.SetInt("settings_rateUsPopUpMinLevels", rateUsPopUpMinLevels);

        ZPlayerPrefs.SetInt("settings_rateUsPopUpReward", rateUsPopUpReward);

        ZPlayerPrefs.SetInt("settings_freePowerUpsNumberOfLevels", freePowerUpsNumberOfLevels);

        ZPlayerPrefs.SetInt("settings_adsPowerUpsMinNumberOfSeconds", adsPowerUpsMinNumberOfSeconds);

        ZPlayerPrefs.SetInt("settings_adsPowerUpsProbabilitiesOfAppearing", adsPowerUpsProbabilitiesOfAppearing);



        //HIDDEN OBJECTS

        ZPlayerPrefs.SetInt("settings_hiddenObjectStartAmount", hiddenObjectStartAmount);

        ZPlayerPrefs.SetInt("settings_hiddenObjectIncrementAmount", hiddenObjectIncrementAmount);

        ZPlayerPrefs.SetInt("settings_hiddenObjectStartHardCurrencyAmount", hiddenObjectStartHardCurrencyAmount);

        ZPlayerPrefs.SetInt("settings_hiddenObjectIncrementHardCurrencyAmount", hiddenObjectIncrementHardCurrencyAmount);



        //DAILY REWARD

        ZPlayerPrefs.SetString("settings_rouletteDailyRewardMultipliers", rouletteDailyRewardMultipliers);

        ZPlayerPrefs.SetString("settings_rouletteDailyRewardRewards", rouletteDailyRewardRewards);

        ZPlayerPrefs.SetString("settings_rouletteDailyRewardProbabilities", rouletteDailyRewardProbabilities);



        //PROMOTIONS



        ZPlayerPrefs.SetInt("settings_specialSaleMinGap", specialSaleMinGap);

        ZPlayerPrefs.SetInt("settings_specialPresentMinGap", specialPresentMinGap);



        ZPlayerPrefs.SetInt("settings_singleItemSaleWelcomeMinGap", singleItemSaleWelcomeMinGap);

        ZPlayerPrefs.SetInt("settings_singleItemSaleWinnerMinGap", singleItemSaleWinnerMinGap);

        ZPlayerPrefs.SetInt("settings_singleItemSaleMaxSessionsWelcomeSale", singleItemSaleMaxSessionsWelcomeSale);



        ZPlayerPrefs.SetString("settings_singleItemSaleWelcomeConfig", singleItemSaleWelcomeConfig);

        ZPlayerPrefs.SetString("settings_singleItemSaleWinnerNotPurchaserConfig", singleItemSaleWinnerNotPurchaserConfig);

        ZPlayerPrefs.SetString("settings_singleItemSaleWinnerPurchaserConfig", singleItemSaleWinnerPurchaserConfig);

    }



    #region Getters



    public string getLanguage()

    {

        return language;

    }



    /// <summary>
    /// Only a stored 1 counts as on; 0, 2 or -1 all return false.
    /// </summary>
    public bool getSound()

    {

        return sound == 1;

    }



    public bool getNotification()

    {

        return notification == 1;

    }



    /// <summary>
    /// Selects one of the three price fields by type; any other PowerUpType value reaches the
    /// default and yields 0, not the -1 the fields start with. Example: before any load, shuffle
    /// returns -1 while an unlisted type returns 0.
    /// </summary>
    public int getPowerUpPrice(PowerUp.PowerUpType typeAux)

    {

        switch (typeAux)

        {

            case PowerUp.PowerUpType.shuffle:

                return powerUpPriceShuffle;

            case PowerUp.PowerUpType.letterHint:

                return powerUpPriceLetterHint;

            case PowerUp.PowerUpType.wordHint:

                return powerUpPriceWordHint;

            default:

                return 0;

        }

    }



    /// <summary>
    /// Same selection as getPowerUpPrice, over the action fields, with the same 0 result for
    /// unlisted types.
    /// </summary>
    public int getPowerUpAction(PowerUp.PowerUpType typeAux)

    {

        switch (typeAux)

        {

            case PowerUp.PowerUpType.shuffle:

                return powerUpActionShuffle;

            case PowerUp.PowerUpType.letterHint:

                return powerUpActionLetterHint;

            case PowerUp.PowerUpType.wordHint:

                return powerUpActionWordHint;

            default:

                return 0;

        }

    }



    public int getInitialAmountOfHardCurrency()

    {

        return initialAmountOfHardCurrency;

    }



    public string getPlatform()

    {

        return platform;

    }



    /// <summary>
    /// Hands back the same list object that setLanguagesList stored, so a caller that modifies it
    /// changes this instance's list too.
    /// </summary>
    public List<string> getListOfLanguages()

    {

        return languagesList;

    }



    public int getStaticAdsFrequency()

    {

        return staticAdsFrequency;

    }



    public int getMaxVideoAdsHardCurrencyDay()

    {

        return maxVideoAdsHardCurrencyDay;

    }



    public int getMaxVideoAdsPowerUpDay()

    {

        return maxVideoAdsPowerUpDay;

    }



    /// <summary>
    /// This class never combines the master flag with the static and video flags; each getter
    /// reports its own field.
    /// </summary>
    public bool getAdsEnabled()

    {

        return adsEnabled == 1;

    }



    public bool getStaticAdsEnabled()

    {

        return staticAdsEnabled == 1;

    }



    public bool getVideoAdsEnabled()

    {

        return videoAdsEnabled == 1;

    }



    public int getMinSessionsForAds()

    {

        return minSessionsForAds;

    }



    public int getHardCurrencyAmountPerVideo()

    {

        return hardCurrencyAmountPerVideo;

    }



    public int getRateUsPopUpGap()

    {

        return rateUsPopUpGap;

    }



    public int getRateUsPopUpMinLevels()

    {

        return rateUsPopUpMinLevels;

    }



    public int getRateUsPopUpReward()

    {

        return rateUsPopUpReward;

    }



    public int getFreePowerUpsNumberOfLevels()

    {

        return freePowerUpsNumberOfLevels;

    }



    public int getAdsPowerUpsMinNumberOfSeconds()

    {

        return adsPowerUpsMinNumberOfSeconds;

    }



    public int getAdsPowerUpsProbabilitiesOfAppearing()

    {

        return adsPowerUpsProbabilitiesOfAppearing;

    }



    //HIDDEN OBJECTS



    public int getHiddenObjectStartAmount()

    {

        return hiddenObjectStartAmount;

    }



    public int getHiddenObjectIncrementAmount()

    {

        return hiddenObjectIncrementAmount;

    }



    public int getHiddenObjectStartHardCurrencyAmount()

    {

        return hiddenObjectStartHardCurrencyAmount;

    }



    public int getHiddenObjectIncrementHardCurrencyAmount()

    {

        return hiddenObjectIncrementHardCurrencyAmount;

    }



    //DAILY REWARD



    public string getRouletteDailyRewardMultipliers()

    {

        // Returned as the raw semicolon-separated string, exactly as last stored.
        return rouletteDailyRewardMultipliers;

    }



    public string getRouletteDailyRewardRewards()

    {

        return rouletteDailyRewardRewards;

    }



    public string getRouletteDailyRewardProbabilities()

    {

        return rouletteDailyRewardProbabilities;

    }



    //PROMOTIONS



    public int getSpecialSaleMinGap()

    {

        return specialSaleMinGap;

    }



    public int getSpecialPresentMinGap()

    {

        return specialPresentMinGap;

    }





    public int getSingleItemSaleWelcomeMinGap()

    {

        return singleItemSaleWelcomeMinGap;

    }



    public int getSingleItemSaleWinnerMinGap()

    {

        return singleItemSaleWinnerMinGap;

    }



    public int getSingleItemSaleMaxSessionsWelcomeSale()

    {

        return singleItemSaleMaxSessionsWelcomeSale;

    }



    public string getSingleItemSaleWelcomeConfig()

    {

        return singleItemSaleWelcomeConfig;

    }



    public string getSingleItemSaleWinnerNotPurchaserConfig()

    {

        return singleItemSaleWinnerNotPurchaserConfig;

    }



    public string getSingleItemSaleWinnerPurchaserConfig()

    {

        return singleItemSaleWinnerPurchaserConfig;

    }

    #endregion



    #region Setters



    /// <summary>
    /// Updates the field and the settings_language key together, so later calls to
    /// saveSettingsToPlayerPrefs read this value back instead of the locale.
    /// </summary>
    public void setLanguage(string a)

    {

        language = a;

        ZPlayerPrefs.SetString("settings_language", a);

    }



    /// <summary>
    /// Stores the integer unchanged, so passing 2 persists 2 and getSound then reports false.
    /// </summary>
    public void setSound(int a)

    {

        sound = a;

        ZPlayerPrefs.SetInt("settings_sound", a);

    }



    /// <summary>
    /// Normalises the bool to 0 or 1 before storing, keeping getSound consistent with the argument.
    /// </summary>
    public void setSound(bool a)

    {

        if (a)

        {

            sound = 1;

        }

        else

        {

            sound = 0;

        }

        ZPlayerPrefs.SetInt("settings_sound", sound);

    }



    /// <summary>
    /// Same 0/1 normalisation as setNotification(bool) but without the GameManager register or
    /// unregister call, so only the stored flag changes.
    /// </summary>
    public void setNotificationAfterUpdate(bool a)

    {

        if (a)

        {

            notification = 1;

        }

        else

        {

            notification = 0;

        }

        ZPlayerPrefs.SetInt("settings_notification", notification);

    }



    /// <summary>
    /// Only exactly 1 registers; every other value, including 2, unregisters, yet the raw value is
    /// stored, and getNotification then reports false for it, matching the unregister.
    /// </summary>
    public void setNotification(int a)

    {

        notification = a;

        // The GameManager call comes before persisting, so if it throws, the field already holds
        // the new value while ZPlayerPrefs keeps the old one.
        if (a == 1)

            GameManager.instance.notificationsRegisterForNotifications();

        else

            GameManager.instance.notificationsUnregisterForNotifications();

        ZPlayerPrefs.SetInt("settings_notification", a);

    }



    /// <summary>
    /// Forces notification to 0 or 1, makes the matching GameManager call, then persists the flag.
    /// </summary>
    public void setNotification(bool a)

    {

        if (a)

        {

            notification = 1;

            GameManager.instance.notificationsRegisterForNotifications();

        }

        else

        {

            notification = 0;

            GameManager.instance.notificationsUnregisterForNotifications();

        }

        ZPlayerPrefs.SetInt("settings_notification", notification);

    }



    /// <summary>
    /// Writes the chosen price field and its ZPlayerPrefs key; a PowerUpType outside the three
    /// handled cases matches no case and changes nothing.
    /// </summary>
    public void setPowerUpPrice(PowerUp.PowerUpType typeAux, int priceAux)

    {

        switch (typeAux)

        {

            case PowerUp.PowerUpType.shuffle:

                powerUpPriceShuffle = priceAux;

                ZPlayerPrefs.SetInt("settings_powerUpPriceShuffle", priceAux);

                break;

            case PowerUp.PowerUpType.letterHint:

                powerUpPriceLetterHint = priceAux;

                ZPlayerPrefs.SetInt("settings_powerUpPriceLetterHint", priceAux);

                break;

            case PowerUp.PowerUpType.wordHint:

                powerUpPriceWordHint = priceAux;

                ZPlayerPrefs.SetInt("settings_powerUpPriceWordHint", priceAux);

                break;

        }

    }



    /// <summary>
    /// Same routing as setPowerUpPrice for the action fields; an unhandled type leaves field and
    /// storage untouched.
    /// </summary>
    public void setPowerUpAction(PowerUp.PowerUpType typeAux, int actionAux)

    {

        switch (typeAux)

        {

            case PowerUp.PowerUpType.shuffle:

                powerUpActionShuffle = actionAux;

                ZPlayerPrefs.SetInt("settings_powerUpActionShuffle", actionAux);

                break;

            case PowerUp.PowerUpType.letterHint:

                powerUpActionLetterHint = actionAux;

                ZPlayerPrefs.SetInt("settings_powerUpActionLetterHint", actionAux);

                break;

            case PowerUp.PowerUpType.wordHint:

                powerUpActionWordHint = actionAux;

                ZPlayerPrefs.SetInt("settings_powerUpActionWordHint", actionAux);

                break;

        }

    }



    public void setLanguagesList(List<string> langListAux)

    {

        languagesList = langListAux;

    }



    public void setPlatform(string plat)

    {

        platform = plat;

    }



    /// <summary>
    /// Stores the new amount, then tops up a new player's balance to it by the difference. Example:
    /// amount 50, balance 20, new player gives missingAmount 30, which is added; with balance 60
    /// the difference is -10 and nothing is added, and a player who is not new never gets a top-up.
    /// Lowering the amount never removes currency.
    /// </summary>
    public void setInitialAmountOfHardCurrency(int a)

    {

        initialAmountOfHardCurrency = a;

        ZPlayerPrefs.SetInt("settings_initialAmountOfHardCurrency", a);

        // Computed before the new-player check, so the balance is queried even when the player is
        // not new.
        int missingAmount = initialAmountOfHardCurrency - GameManager.instance.playerGetHardCurrencyBalance();

        if (GameManager.instance.playerIsNewPlayer() && missingAmount > 0)

        {

            GameManager.instance.playerAddHardCurrencyBalance(missingAmount);

        }

    }



    /// <summary>
    /// Like the other plain setters below, stores the argument without range checks and persists it
    /// at once.
    /// </summary>
    public void setStaticAdsFrequency(int a)

    {

        staticAdsFrequency = a;

        ZPlayerPrefs.SetInt("settings_staticAdsFrequency", a);

    }



    public void setMaxVideoAdsHardCurrencyDay(int a)

    {

        maxVideoAdsHardCurrencyDay = a;

        ZPlayerPrefs.SetInt("settings_maxVideoAdsHardCurrencyDay", a);

    }



    public void setMaxVideoAdsPowerUpDay(int a)

    {

        maxVideoAdsPowerUpDay = a;

        ZPlayerPrefs.SetInt("settings_maxVideoAdsPowerUpDay", a);

    }



    /// <summary>
    /// Stores the raw int; getAdsEnabled treats only 1 as enabled, and the same holds for the
    /// static and video flags below.
    /// </summary>
    public void setAdsEnabled(int a)

    {

        adsEnabled = a;

        ZPlayerPrefs.SetInt("settings_adsEnabled", a);

    }

    public void setStaticAdsEnabled(int a)

    {

        staticAdsEnabled = a;

        ZPlayerPrefs.SetInt("settings_staticAdsEnabled", a);

    }

    public void setVideoAdsEnabled(int a)

    {

        videoAdsEnabled = a;

        ZPlayerPrefs.SetInt("settings_videoAdsEnabled", a);

    }



    public void setMinSessionsForAds(int a)

    {

        minSessionsForAds = a;

        ZPlayerPrefs.SetInt("settings_minSessionsForAds", a);

    }



    public void setHardCurrencyAmountPerVideo(int a)

    {

        hardCurrencyAmountPerVideo = a;

        ZPlayerPrefs.SetInt("settings_hardCurrencyAmountPerVideo", a);

    }



    public void setRateUsPopUpGap(int a)

    {

        rateUsPopUpGap = a;

        ZPlayerPrefs.SetInt("settings_rateUsPopUpGap", a);

    }



    public void setRateUsPopUpMinLevels(int a)

    {

        rateUsPopUpMinLevels = a;

        ZPlayerPrefs.SetInt("settings_rateUsPopUpMinLevels", a);

    }



    public void setRateUsPopUpReward(int a)

    {

        rateUsPopUpReward = a;

        ZPlayerPrefs.SetInt("settings_rateUsPopUpReward", a);

    }



    public void setFreePowerUpsNumberOfLevels(int a)

    {

        freePowerUpsNumberOfLevels = a;

        ZPlayerPrefs.SetInt("settings_freePowerUpsNumberOfLevels", a);

    }



    public void setAdsPowerUpsMinNumberOfSeconds(int a)

    {

        adsPowerUpsMinNumberOfSeconds = a;

        ZPlayerPrefs.SetInt("settings_adsPowerUpsMinNumberOfSeconds", adsPowerUpsMinNumberOfSeconds);

    }



    public void setAdsPowerUpsProbabilitiesOfAppearing(int a)

    {

        adsPowerUpsProbabilitiesOfAppearing = a;

        ZPlayerPrefs.SetInt("settings_adsPowerUpsProbabilitiesOfAppearing", adsPowerUpsProbabilitiesOfAppearing);

    }



    //HIDDEN OBJECTS



    public void setHiddenObjectStartAmount(int a)

    {

        hiddenObjectStartAmount = a;

        ZPlayerPrefs.SetInt("settings_hiddenObjectStartAmount", hiddenObjectStartAmount);

    }



    public void setHiddenObjectIncrementAmount(int a)

    {

        hiddenObjectIncrementAmount = a;

        ZPlayerPrefs.SetInt("settings_hiddenObjectIncrementAmount", hiddenObjectIncrementAmount);

    }



    public void setHiddenObjectStartHardCurrencyAmount(int a)

    {

        hiddenObjectStartHardCurrencyAmount = a;

        ZPlayerPrefs.SetInt("settings_hiddenObjectStartHardCurrencyAmount", hiddenObjectStartHardCurrencyAmount);

    }



    public void setHiddenObjectIncrementHardCurrencyAmount(int a)

    {

        hiddenObjectIncrementHardCurrencyAmount = a;

        ZPlayerPrefs.SetInt("settings_hiddenObjectIncrementHardCurrencyAmount", hiddenObjectIncrementHardCurrencyAmount);

    }



    //DAILY REWARD



    public void setRouletteDailyRewardMultipliers(string a)

    {

        // Accepts any string; nothing here checks that it still splits into the same number of
        // entries as the other roulette lists.
        rouletteDailyRewardMultipliers = a;

        ZPlayerPrefs.SetString("settings_rouletteDailyRewardMultipliers", a);

    }



    public void setRouletteDailyRewardRewards(string a)

    {

        rouletteDailyRewardRewards = a;

        ZPlayerPrefs.SetString("settings_rouletteDailyRewardRewards", a);

    }



    public void setRouletteDailyRewardProbabilities(string a)

    {

        rouletteDailyRewardProbabilities = a;

        ZPlayerPrefs.SetString("settings_rouletteDailyRewardProbabilities", a);

    }



    //PROMOTIONS



    public void setSpecialSaleMinGap(int a)

    {

        specialSaleMinGap = a;

        ZPlayerPrefs.SetInt("settings_specialSaleMinGap", specialSaleMinGap);

    }



    public void setSpecialPresentMinGap(int a)

    {

        specialPresentMinGap = a;

        ZPlayerPrefs.SetInt("settings_specialPresentMinGap", specialPresentMinGap);

    }





    public void setSingleItemSaleWelcomeMinGap(int a)

    {

        singleItemSaleWelcomeMinGap = a;

        ZPlayerPrefs.SetInt("settings_singleItemSaleWelcomeMinGap", singleItemSaleWelcomeMinGap);

    }



    public void setSingleItemSaleWinnerMinGap(int a)

    {

        singleItemSaleWinnerMinGap = a;

        ZPlayerPrefs.SetInt("settings_singleItemSaleWinnerMinGap", singleItemSaleWinnerMinGap);

    }



    public void setSingleItemSaleMaxSessionsWelcomeSale(int a)

    {

        singleItemSaleMaxSessionsWelcomeSale = a;

        ZPlayerPrefs.SetInt("settings_singleItemSaleMaxSessionsWelcomeSale", singleItemSaleMaxSessionsWelcomeSale);

    }



    /// <summary>
    /// Sale config strings are stored whole; nothing here checks their field layout.
    /// </summary>
    public void setSingleItemSaleWelcomeConfig(string a)

    {

        singleItemSaleWelcomeConfig = a;

        ZPlayerPrefs.SetString("settings_singleItemSaleWelcomeConfig", singleItemSaleWelcomeConfig);

    }



    public void setSingleItemSaleWinnerNotPurchaserConfig(string a)

    {

        singleItemSaleWinnerNotPurchaserConfig = a;

        ZPlayerPrefs.SetString("settings_singleItemSaleWinnerNotPurchaserConfig", singleItemSaleWinnerNotPurchaserConfig);

    }



    public void setSingleItemSaleWinnerPurchaserConfig(string a)

    {

        singleItemSaleWinnerPurchaserConfig = a;

        ZPlayerPrefs.SetString("settings_singleItemSaleWinnerPurchaserConfig", singleItemSaleWinnerPurchaserConfig);

    }

    #endregion



    /// <summary>
    /// Routes each incoming key to the setter for the field of the same ZPlayerPrefs name, so each
    /// accepted value is applied and persisted immediately. Keys with no matching case are ignored.
    /// Integer values go through int.Parse, which throws on text that is not a whole number or
    /// falls outside int range; the exception leaves the loop, so keys handled earlier stay applied
    /// and saved while later ones are skipped.
    /// </summary>
    public void updateValuesFromServer(Dictionary<string, string> newValues)

    {



        foreach (string key in newValues.Keys)

        {



            switch (key)

            {

                case "settings_powerUpPriceShuffle":

                    // Power-up keys select a PowerUpType for the shared setter rather than calling
                    // a dedicated method.
                    setPowerUpPrice(PowerUp.PowerUpType.shuffle, int.Parse(newValues[key]));

                    break;

                case "settings_powerUpPriceLetterHint":

                    setPowerUpPrice(PowerUp.PowerUpType.letterHint, int.Parse(newValues[key]));

                    break;

                case "settings_powerUpPriceWordHint":

                    setPowerUpPrice(PowerUp.PowerUpType.wordHint, int.Parse(newValues[key]));

                    break;

                case "settings_powerUpActionShuffle":

                    setPowerUpAction(PowerUp.PowerUpType.shuffle, int.Parse(newValues[key]));

                    break;

                case "settings_powerUpActionLetterHint":

                    setPowerUpAction(PowerUp.PowerUpType.letterHint, int.Parse(newValues[key]));

                    break;

                case "settings_powerUpActionWordHint":

                    setPowerUpAction(PowerUp.PowerUpType.wordHint, int.Parse(newValues[key]));

                    break;

                case "settings_initialAmountOfHardCurrency":

                    // Goes through setInitialAmountOfHardCurrency, so a server value can also top
                    // up a new player's balance, not just store the number.
                    setInitialAmountOfHardCurrency(int.Parse(newValues[key]));

                    break;

                case "settings_staticAdsFrequency":

                    setStaticAdsFrequency(int.Parse(newValues[key]));

                    break;

                case "settings_maxVideoAdsHardCurrencyDay":

                    setMaxVideoAdsHardCurrencyDay(int.Parse(newValues[key]));

                    break;

                case "settings_maxVideoAdsPowerUpDay":

                    setMaxVideoAdsPowerUpDay(int.Parse(newValues[key]));

                    break;

                case "settings_adsEnabled":

                    setAdsEnabled(int.Parse(newValues[key]));

                    break;

                case "settings_staticAdsEnabled":

                    setStaticAdsEnabled(int.Parse(newValues[key]));

                    break;

                case "settings_videoAdsEnabled":

                    setVideoAdsEnabled(int.Parse(newValues[key]));

                    break;

                case "settings_minSessionsForAds":

                    setMinSessionsForAds(int.Parse(newValues[key]));

                    break;

                case "settings_hardCurrencyAmountPerVideo":

                    setHardCurrencyAmountPerVideo(int.Parse(newValues[key]));

                    break;

                case "settings_rateUsPopUpGap":

                    setRateUsPopUpGap(int.Parse(newValues[key]));

                    break;

                case "settings_rateUsPopUpMinLevels":

                    setRateUsPopUpMinLevels(int.Parse(newValues[key]));

                    break;

                case "settings_rateUsPopUpReward":

                    setRateUsPopUpReward(int.Parse(newValues[key]));

                    break;

                case "settings_freePowerUpsNumberOfLevels":

                    setFreePowerUpsNumberOfLevels(int.Parse(newValues[key]));

                    break;

                case "settings_adsPowerUpsMinNumberOfSeconds":

                    setAdsPowerUpsMinNumberOfSeconds(int.Parse(newValues[key]));

                    break;

                case "settings_adsPowerUpsProbabilitiesOfAppearing":

                    setAdsPowerUpsProbabilitiesOfAppearing(int.Parse(newValues[key]));

                    break;

                //HIDDEN OBJECTS

                case "settings_hiddenObjectStartAmount":

                    setHiddenObjectStartAmount(int.Parse(newValues[key]));

                    break;

                case "settings_hiddenObjectIncrementAmount":

                    setHiddenObjectIncrementAmount(int.Parse(newValues[key]));

                    break;

                case "settings_hiddenObjectStartHardCurrencyAmount":

                    setHiddenObjectStartHardCurrencyAmount(int.Parse(newValues[key]));

                    break;

                case "settings_hiddenObjectIncrementHardCurrencyAmount":

                    setHiddenObjectIncrementHardCurrencyAmount(int.Parse(newValues[key]));

                    break;

                //DAILY REWARD

                case "settings_rouletteDailyRewardMultipliers":

                    // String values are passed on exactly as received, with no format check.
                    setRouletteDailyRewardMultipliers(newValues[key]);

                    break;

                case "settings_rouletteDailyRewardRewards":

                    setRouletteDailyRewardRewards(newValues[key]);

                    break;

                case "settings_rouletteDailyRewardProbabilities":

                    setRouletteDailyRewardProbabilities(newValues[key]);

                    break;

                //PROMOTIONS

                case "settings_setSpecialSaleMinGap":

                    setSpecialSaleMinGap(int.Parse(newValues[key]));

                    break;

                case "settings_specialPresentMinGap":

                    setSpecialPresentMinGap(int.Parse(newValues[key]));

                    break;

                case "settings_singleItemSaleWelcomeMinGap":

                    setSingleItemSaleWelcomeMinGap(int.Parse(newValues[key]));

                    break;

                case "settings_singleItemSaleWinnerMinGap":

                    setSingleItemSaleWinnerMinGap(int.Parse(newValues[key]));

                    break;

                case "settings_singleItemSaleMaxSessionsWelcomeSale":

                    setSingleItemSaleMaxSessionsWelcomeSale(int.Parse(newValues[key]));

                    break;

                case "settings_singleItemSaleWelcomeConfig":

                    setSingleItemSaleWelcomeConfig(newValues[key]);

                    break;

                case "settings_singleItemSaleWinnerNotPurchaserConfig":

                    setSingleItemSaleWinnerNotPurchaserConfig(newValues[key]);

                    break;

                case "settings_singleItemSaleWinnerPurchaserConfig":

                    setSingleItemSaleWinnerPurchaserConfig(newValues[key]);

                    break;

            }

        }

    }



    /// <summary>
    /// Persists only the abtest_name key, under the same name, and ignores every other key; none of
    /// this class's fields change.
    /// </summary>
    public void updateValuesABTestFromServer(Dictionary<string, string> newValues)

    {

        foreach (string key in newValues.Keys)

        {

            switch (key)

            {

                // Written directly to ZPlayerPrefs rather than to a field, so no getter here
                // exposes it.
                case "abtest_name":

                    ZPlayerPrefs.SetString("abtest_name", newValues[key]);

                    break;

            }

        }

    }



    /// <summary>
    /// Maps Unity's Application.systemLanguage to a short language code and sends one
    /// Player/Language analytics event for the chosen code before returning it. When
    /// GameManager.DEBUG is set and DEBUG_LANGUAGE is not empty, that value is returned instead,
    /// with no event. Languages not listed get "en".
    /// </summary>
    private string getLocaleFromSystem()

    {

        // Both conditions must hold; with either one false, the real system language is used.
        if (GameManager.DEBUG && GameManager.DEBUG_LANGUAGE != string.Empty)

            return GameManager.DEBUG_LANGUAGE;



        switch (Application.systemLanguage)

        {



            case SystemLanguage.English:

                GameManager.instance.submitGoogleAnalytics(false, "Player", "Language", "en", 1);

                return "en";

	            case SystemLanguage.German:

                GameManager.instance.submitGoogleAnalytics(false, "Player", "Language", "de", 1);

                return "de";

            case SystemLanguage.French:

                GameManager.instance.submitGoogleAnalytics(false, "Player", "Language", "fr", 1);

                return "fr";

            case SystemLanguage.Portuguese:

                GameManager.instance.submitGoogleAnalytics(false, "Player", "Language", "pt", 1);

                return "pt";

            case SystemLanguage.Italian:

                GameManager.instance.submitGoogleAnalytics(false, "Player", "Language", "it", 1);

                return "it";

	            // Spanish, Catalan and Basque share one branch and all yield "es".
	            case SystemLanguage.Spanish:

	           case SystemLanguage.Catalan:

		            case SystemLanguage.Basque:

                GameManager.instance.submitGoogleAnalytics(false, "Player", "Language", "es", 1);

                return "es";

            case SystemLanguage.Dutch:

                GameManager.instance.submitGoogleAnalytics(false, "Player", "Language", "nl", 1);

                return "nl";

		            case SystemLanguage.Swedish:

                GameManager.instance.submitGoogleAnalytics(false, "Player", "Language", "se", 1);

                return "se";

            case SystemLanguage.Indonesian:

                GameManager.instance.submitGoogleAnalytics(false, "Player", "Language", "id", 1);

                return "id";

            case SystemLanguage.Polish:

                GameManager.instance.submitGoogleAnalytics(false, "Player", "Language", "pl", 1);

                return "pl";



            // Any system language not listed above, including SystemLanguage.Unknown, takes this
            // branch and is treated as English.
            default:

                GameManager.instance.submitGoogleAnalytics(false, "Player", "Language", "en", 1);

                return "en";



        }

    }



    /// <summary>
    /// Thin wrapper over setLanguage with no validation, so any string passed in becomes the stored
    /// language.
    /// </summary>
    public void changeLanguage(string newLanguage)

    {

        setLanguage(newLanguage);

    }



}
