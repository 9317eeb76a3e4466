/*
 * Loads every model object in Awake, first from bundled text assets and then from what the server
 * sent earlier, and sets up ads, the Firebase server object and Unity IAP. Start and Update then
 * load the first game scene exactly once: at once for a returning player, otherwise after
 * startPlayerSetupReady. The rest is a facade of small methods that forward to Settings, Player,
 * Progression, QuestController and the store item list, raise the currency and language events,
 * and reach scene controllers by tag through sceneObject, doing nothing when the current scene
 * lacks them. Awake's load order matters, because later steps read what earlier ones built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

// Singleton of scene "Start", kept across scenes: it owns the game's model objects and services and is the one
// entry point the scripts call (GameManager.instance.x).
public class GameManager : MonoBehaviour, IStoreListener {

	/// <summary>
	/// Set in Awake; scripts reach the manager through it, so a later Awake of another instance
	/// would take it over.
	/// </summary>
	public static GameManager instance;

	/// <summary>
	/// Passed to Settings in Awake.
	/// </summary>
	public const string PLATFORM = "android";
	public const bool DEBUG = false;
	public const string DEBUG_LANGUAGE = "";
	public const int DEBUG_PACK_ID = 99;
	/// <summary>
	/// Split on ';' in Awake into the list of languages handed to Settings.
	/// </summary>
	public const string LANGUAGE_LIST = "en;es";
	public const char ARCADE_IMAGE_PREFIX = 'A';

	public static readonly Color COLOR_NORMAL = new Color32(173, 227, 84, 255);
	public static readonly Color COLOR_SHUFFLE = new Color32(255, 87, 88, 255);
	public static readonly Color COLOR_RUSH = new Color32(255, 157, 72, 255);
	public static readonly Color COLOR_MANYBOARDS = new Color32(254, 124, 219, 255);
	public static readonly Color COLOR_ARCADE = new Color32(154, 115, 202, 255);
	public static readonly Color COLOR_SHOP_ADS_NORMAL = new Color32(90, 200, 250, 255);
	public static readonly Color COLOR_SHOP_ADS_SALE = new Color32(255, 87, 88, 255);
	public static readonly Color COLOR_SHOP_BACKGROUND_NORMAL = new Color32(255, 255, 255, 255);
	public static readonly Color COLOR_SHOP_BACKGROUND_SINGLE_ITEM_SALE = new Color32(255, 240, 200, 255);
	public static readonly Color COLOR_SHOP_BUTTON_SALE = new Color32(255, 87, 88, 255);
	public static readonly Color COLOR_SHOP_BUTTON_SINGLE_ITEM_SALE = new Color32(255, 157, 72, 255);
	public static readonly Color COLOR_SHOP_HARD_CURRENCY_NORMAL = new Color32(255, 205, 60, 255);
	public static readonly Color COLOR_SHOP_HARD_CURRENCY_SALE = new Color32(255, 87, 88, 255);
	public static readonly Color COLOR_SHOP_SINGLE_ITEM_SALE = new Color32(255, 157, 72, 255);

	/// <summary>
	/// Raised after settingChangeLanguage has reloaded the language data, and after each currency
	/// balance change made through this class; fired with ?.Invoke, so having no listeners is fine.
	/// </summary>
	public static event Action languageChanged;
	public static event Action hardCurrencyBalanceChanged;
	public static event Action softCurrencyBalanceChanged;

	// Prefab of the curtain shown while a scene loads or an ad plays.
	public SharedGreyCurtain greyCurtainPrefab;

	/// <summary>
	/// Model objects and services, all built in Awake before any public method can be used.
	/// </summary>
	private Settings settings;
	private Player player;
	private Progression progression;
	private List<Pack> packs;
	private QuestController questController;
	private List<StoreItem> storeItems;
	private Localization localization;
	private BoardImageController boardImageController;
	private Ads ads;
	private ServerFirebase serverFirebase;
	private Notifications notifications;
	/// <summary>
	/// Set only by OnInitialized; null means the store is not ready yet (storeIsStoreReady).
	/// </summary>
	private IStoreController storeController;
	/// <summary>
	/// The one live curtain instance: onLaunchGreyCurtain replaces it and onDestroyGreyCurtain
	/// clears it.
	/// </summary>
	private SharedGreyCurtain greyCurtain;

	/// <summary>
	/// Decided before the Player object is created below: a stored player ID means a returning
	/// player.
	/// </summary>
	private bool newPlayer;
	/// <summary>
	/// volatile, so Update on the main thread sees the flag even when startPlayerSetupReady runs on
	/// another thread.
	/// </summary>
	private volatile bool playerSetupReady;
	private bool tutorialBoardFirst;
	/// <summary>
	/// Ensures the first game scene is loaded only once, whether Start or Update loads it.
	/// </summary>
	private bool firstSceneLoaded;
	/// <summary>
	/// -1 until a level is chosen.
	/// </summary>
	private int currentLevelID = -1;
	private bool playedBoard;
	/// <summary>
	/// Adds up across levelAddTriesToGenerateLevel calls until levelResetTriesToGenerateLevel.
	/// </summary>
	private int triesToGenerateLevel;
	/// <summary>
	/// True from adsPresentInterstitial until the first adsInterstitialContinue.
	/// </summary>
	private bool interstitialPending;
	/// <summary>
	/// Session only and never saved: pictures used per pack on top of those kept in progression.
	/// </summary>
	private Dictionary<int, List<string>> imagesUsedInPack = new Dictionary<int, List<string>>();
	private Dictionary<string, string> messagePayload;
	private Dictionary<string, string> offerPayload;
	/// <summary>
	/// Replaces the last SKU character of each regular item while an offer runs; "0" is the regular
	/// items' own ending.
	/// </summary>
	private string offerVariant = "0";
	/// <summary>
	/// MinValue means no offer has been set, so storeIsOffersRunning is false.
	/// </summary>
	private DateTime offerExpiry = DateTime.MinValue;
	/// <summary>
	/// Power-up store setting from push or server data; "default" until one arrives.
	/// </summary>
	private string powerUpStore = "default";
	/// <summary>
	/// The running single-item sale, saved as "sku;yyyyMMddHHmmss" under the singleItemSale key.
	/// </summary>
	private StoreItem singleItem;
	private DateTime singleItemExpiry = DateTime.MinValue;

	// START-UP ===================================================================================
	void Awake() {
		// Set first so that everything created below can already reach the manager.
		instance = this;
		// The object and everything parented under it survive scene loads.
		DontDestroyOnLoad(gameObject);
		// Every later scene load closes the grey curtain through onSceneLoaded.
		SceneManager.sceneLoaded += onSceneLoaded;
		// Checked before Player is created and a player ID is set further down.
		newPlayer = !ZPlayerPrefs.HasKey("player_playerID");
		settings = new Settings();
		settings.setPlatform(PLATFORM);
		settings.setLanguagesList(new List<string>(LANGUAGE_LIST.Split(';')));
		settings.loadSettingsFromPlayerPrefs();
		notifications = new Notifications();
		// Packs and levels must exist before loadLanguageData, which adds the packs unlocked from
		// the start to progression; quests before initQuests; store items before the single-item
		// sale and the product list below.
		loadPacksAndLevels();
		loadQuests();
		loadStoreItems();
		loadLanguageData();
		questController.initQuests();
		player = new Player();
		player.initPlayer(newPlayer);
		if (newPlayer) {
			player.setPlayerID(Guid.NewGuid().ToString());
			// A new player's first single-item sale can start only after the welcome gap.
			player.setNextTimeForSingleItemSale(DateTime.UtcNow.AddMinutes(settings.getSingleItemSaleWelcomeMinGap()));
		}
		// Reads both the store items and the player, so it runs only after both exist.
		storeLoadSingleItemSale();
		// Ads lives on this same object, so it also survives scene loads.
		ads = gameObject.AddComponent<Ads>();
		serverFirebase = new ServerFirebase();
		// One product per store item, keyed by its SKU: items with isAds are non-consumable, the
		// rest consumable; Initialize answers later through OnInitialized or OnInitializeFailed.
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach (StoreItem item in storeItems)
			builder.AddProduct(item.getStoreSku(), item.isAds() ? ProductType.NonConsumable : ProductType.Consumable);
		UnityPurchasing.Initialize(this, builder);
	}

	// A returning player goes to the main menu at once; a new player waits for the server set-up
	// (startPlayerSetupReady) and then plays the tutorial level.
	void Start() {
		// Both coroutines run on this persistent object, so they keep going across scene loads.
		StartCoroutine(ads.init());
		StartCoroutine(startServer());
		if (!newPlayer) {
			// Set here so that Update never loads a second scene for a returning player.
			firstSceneLoaded = true;
			SceneManager.LoadScene("MainMenu");
		}
	}

	void Update() {
		// Returns at once every frame until the set-up flag is raised, and for good once the first
		// scene is loaded.
		if (!playerSetupReady || firstSceneLoaded)
			return;
		firstSceneLoaded = true;
		if (tutorialBoardFirst) {
			// The tutorial level is the first non-arcade level in pack order.
			levelSetCurrentLevelID(playerGetLevelIdForTutorial());
			SceneManager.LoadScene("Board");
		} else {
			SceneManager.LoadScene("MainMenu");
		}
	}

	private IEnumerator startServer() {
		// Waits for the server object's own init before registering for pushes, and registers only
		// when notifications are on in settings.
		yield return serverFirebase.init();
		if (settings.getNotification())
			serverFirebase.notificationsRegister();
	}

	// Called for a new player once the remote configuration is in (possibly twice).
	public void startPlayerSetupReady(bool mainMenu, bool tutorialBoard, bool other) {
		// Only tutorialBoard is read; a later call still changes tutorialBoardFirst but cannot
		// load another scene once firstSceneLoaded is set.
		tutorialBoardFirst = tutorialBoard;
		playerSetupReady = true;
	}

	/// <summary>
	/// Closes the curtain without destroying it; the instance stays in greyCurtain.
	/// </summary>
	private void onSceneLoaded(Scene scene, LoadSceneMode mode) { closeGreyCurtain(); }

	/// <summary>
	/// Splits, trims and drops blank pieces: "a ; ;b\r\n" split on ';' gives "a" and "b", so a
	/// trailing '\r' on data lines is trimmed away too.
	/// </summary>
	private List<string> entries(string text, char separator) {
		List<string> list = new List<string>();
		foreach (string s in text.Split(separator))
			if (s.Trim() != string.Empty)
				list.Add(s.Trim());
		return list;
	}

	/// <summary>
	/// One entry per non-blank line of a text asset loaded from Resources.
	/// </summary>
	private List<string> dataLines(string name) { return entries(Resources.Load<TextAsset>(name).text, '\n'); }

	/// <summary>
	/// IDs saved as a ';' list under the given key.
	/// </summary>
	private List<string> cachedIDs(string key) { return entries(ZPlayerPrefs.GetString(key), ';'); }

	// Bundled data first, then what the server sent earlier (kept in ZPlayerPrefs by the model classes).
	private void loadPacksAndLevels() {
		packs = new List<Pack>();
		foreach (string line in dataLines("Packs")) {
			Pack p = new Pack();
			p.setPack(line);
			packs.Add(p);
		}
		// A cached pack rewrites the bundled pack with the same ID, or is appended when the ID is
		// new.
		foreach (string id in cachedIDs("packList")) {
			Pack p = packGet(int.Parse(id));
			if (p == null) {
				p = new Pack();
				packs.Add(p);
			}
			p.setPack(ZPlayerPrefs.GetString("pack_" + id));
		}
		// A level's pack is its ID divided by 1000: level 3012 belongs to pack 3, which is why
		// packs are loaded first.
		foreach (string line in dataLines("Levels")) {
			Level l = new Level();
			l.setLevel(line);
			packGet(l.getLevelID() / 1000).addLevel(l);
		}
		// Cached levels replace bundled ones with the same ID; the debug list is read last, so a
		// debug level wins over a cached one with the same ID.
		foreach (string id in cachedIDs("levelList")) {
			Level l = new Level();
			l.setLevel(ZPlayerPrefs.GetString("level_" + id));
			packGet(l.getLevelID() / 1000).replaceLevel(l);
		}
		foreach (string id in cachedIDs("levelDebugList")) {
			LevelDebug l = new LevelDebug();
			l.setLevel(ZPlayerPrefs.GetString("level_" + id));
			packGet(l.getLevelID() / 1000).replaceLevel(l);
		}
	}

	private void loadQuests() {
		questController = new QuestController();
		foreach (string line in dataLines("Quests")) {
			Quest q = new Quest();
			q.setQuest(line);
			questController.addQuest(q);
		}
		foreach (string id in cachedIDs("questList")) {
			Quest q = new Quest();
			q.setQuest(ZPlayerPrefs.GetString("quest_" + id));
			// A known quest ID is written into the existing object through its string form, so the
			// object already held by the controller stays the same; unknown IDs are added.
			Quest old = questController.getListOfQuests().Find(x => x.getQuestID() == q.getQuestID());
			if (old != null)
				old.setQuest(q.questToString());
			else
				questController.addQuest(q);
		}
	}

	private void loadStoreItems() {
		storeItems = new List<StoreItem>();
		// storeAddItem merges by SKU, so a cached line overwrites the bundled item that has the
		// same SKU.
		foreach (string line in dataLines("StoreItems"))
			storeAddItem(line);
		foreach (string sku in cachedIDs("storeList"))
			storeAddItem(ZPlayerPrefs.GetString("store_" + sku));
	}

	// Localisation, board images and progression are per language.
	private void loadLanguageData() {
		string language = settings.getLanguage();
		localization = new Localization();
		// Texts come from "Localization_<language>" as a JSON array of key and value entries.
		foreach (Localization.LocalizationAux e in JsonHelper.FromJson<Localization.LocalizationAux>(Resources.Load<TextAsset>("Localization_" + language).text))
			localization.addLocalizationEntry(e.getKey(), e.getValue());
		boardImageController = new BoardImageController();
		boardImageController.loadHiddenObjectsAndBoardImages(string.Empty, language);
		progression = new Progression();
		progression.loadLevelsProgressionFromPlayerPrefs();
		progression.loadPacksProgressionFromPlayerPrefs();
		// Packs with getUnlocked() == 1 are added to the freshly loaded progression on every load.
		foreach (Pack p in packs)
			if (p.getUnlocked() == 1)
				progression.addPackToProgression(p.getPackID());
		progression.loadShapesProgressionFromPlayerPrefs();
		progression.loadQuestsProgressionFromPlayerPrefs();
	}

	public void loadSettingsFromFile() {
		// Overwrites the settings fields present in the Settings asset, then saves the result.
		JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Settings").text, settings);
		settings.saveSettingsToPlayerPrefs();
	}

	/// <summary>
	/// Null when no object has the tag or it lacks the component; callers check for null, so a call
	/// made in a scene without that controller does nothing there.
	/// </summary>
	private T sceneObject<T>(string tag) where T : Component {
		GameObject go = GameObject.FindGameObjectWithTag(tag);
		return go == null ? null : go.GetComponent<T>();
	}

	// ACHIEVEMENTS, LEADERBOARD, SOCIAL ===========================================================
	public void achievementsOnLevelComplete(bool completed, Level.LevelType type, int timeSeconds, int wordsFound, bool hiddenObjectFound, int letterHints, int wordHints, int shuffles, bool shapeUnlocked) {
		// Reported only when signed in and the level was completed; 100.0 marks the achievement as
		// fully reached.
		if (socialGameServicesReady() && completed)
			Social.ReportProgress("level_completed_" + type, 100.0, null);
	}
	public void achievementsOnPackOpen(bool opened) {
		if (socialGameServicesReady() && opened)
			Social.ReportProgress("pack_opened", 100.0, null);
	}
	public void achievementsShowAchievementsUI() {
		Social.ShowAchievementsUI();
		// Opening the achievements UI also counts towards quests.
		questController.processVisitGameCenterLink();
	}
	public void leaderboardOnLevelComplete(bool completed, int timeSeconds, int wordsFound, int powerUpsUsed, bool shapeUnlocked) {
		if (socialGameServicesReady() && completed)
			Social.ReportScore(wordsFound, "words_found", null);
	}
	public void leaderboardShowLeaderboardUI() {
		Social.ShowLeaderboardUI();
		questController.processVisitGameCenterLink();
	}
	public bool socialGameServicesReady() { return Social.localUser.authenticated; }
	public void socialLoginToSocialServices() {
		// The callback runs later; on success the signed-in user's ID is stored on the player.
		Social.localUser.Authenticate(success => {
			debugEvents("Social: signed in " + success);
			if (success)
				player.setGameCenterID(Social.localUser.id);
		});
	}
	/// <summary>
	/// The player's ID is appended to the mail subject, after a URL-encoded space.
	/// </summary>
	public void socialSendMail() { Application.OpenURL("mailto:support@example.com?subject=Support%20" + player.getPlayerID()); }

	// ADS ========================================================================================
	public void adsRequestInterstitial() { ads.requestInterstitial(); }
	public void adsPresentInterstitial() {
		// Set before choosing a path, so exactly one continuation follows whether the ad is shown
		// or skipped.
		interstitialPending = true;
		// Shown only when ads and static ads are on in settings, the player still has static ads
		// and has played at least the minimum number of sessions; otherwise the waiting flow goes
		// on at once.
		if (settings.getAdsEnabled() && settings.getStaticAdsEnabled() && player.getStaticAds() && player.getNumberOfSession() >= settings.getMinSessionsForAds())
			ads.showInterstitial();
		else
			adsInterstitialContinue();
	}
	// Ads reports the end of an interstitial up to three times; the waiting flow goes on once.
	public void adsInterstitialContinue() {
		if (!interstitialPending)
			return;
		interstitialPending = false;
		// The UI manager is looked up by tag when the continuation arrives, so only a UI manager
		// in the scene loaded at that moment is told.
		UIManager uiManager = sceneObject<UIManager>("UIManager");
		if (uiManager != null)
			uiManager.afterInterstitial();
	}
	public void adsInterstitialWatched() { player.incrementStaticAdsWatched(1); }
	public void adsInterstitialClicked() { player.incrementStaticAdsClicked(1); }
	/// <summary>
	/// Needs video ads on, today's count under the daily cap, and a loaded rewarded video.
	/// </summary>
	public bool adsIsVideoForHardCurrencyReady() { return settings.getVideoAdsEnabled() && player.getVideoAdsHardCurrencyShownToday() < settings.getMaxVideoAdsHardCurrencyDay() && ads.isRewardedVideoReady(); }
	public bool adsIsVideoForPowerUpReady() { return settings.getVideoAdsEnabled() && player.getVideoAdsPowerUpShownToday() < settings.getMaxVideoAdsPowerUpDay() && ads.isRewardedVideoReady(); }
	/// <summary>
	/// Unlike the two above, this one has no daily cap.
	/// </summary>
	public bool adsIsVideoForDoubleDailyRewardReady() { return settings.getVideoAdsEnabled() && ads.isRewardedVideoReady(); }
	public void adsPresentRewardedVideoForHardCurrency() { ads.showRewardedVideoForHardCurrency(); }
	public void adsPresentRewardedVideoForPowerUp() { ads.showRewardedVideoForPowerUp(); }
	public void adsPresentRewardedVideoForDoubleDailyReward() { ads.showRewardedVideoForDoubleDailyReward(); }
	public void adsSafeGuardActivated() { ads.onAdsSafeGuardActivated(); }
	public void adsRewardedVideoClicked() { player.incrementVideoAdsClicked(1); }
	// The curtain's continue button is the safeguard while a video plays.
	public void adsRewardedVideoStarted(bool hardCurrency, bool powerUp, bool doubleDailyReward) { onLaunchGreyCurtain(true); }
	public void adsRewardedVideoWatched(bool hardCurrency, bool powerUp, bool doubleDailyReward) {
		// The curtain opened when the video started is closed first.
		closeGreyCurtain();
		player.incrementVideoAdsWatched(1);
		questController.processVideoAdWatched();
		if (hardCurrency) {
			player.incrementVideoAdsHardCurrencyShownToday(1);
			// The amount comes from settings; the balance event fires through
			// playerAddHardCurrencyBalance, and the menu's ads button is refreshed when the menu
			// is loaded.
			playerAddHardCurrencyBalance(settings.getHardCurrencyAmountPerVideo());
			MainMenuController mmc = sceneObject<MainMenuController>("MainMenuController");
			if (mmc != null)
				mmc.checkButtonForAds();
		}
		if (powerUp) {
			player.incrementVideoAdsPowerUpShownToday(1);
			// The power-up goes to the board's puzzle controller only when a board is loaded.
			BoardControllerPuzzle bcp = sceneObject<BoardControllerPuzzle>("BoardControllerPuzzle");
			if (bcp != null)
				bcp.powerUpFromAds();
		}
	}
	public void adsRewardedVideoFailedToWatch(bool hardCurrency, bool powerUp, bool doubleDailyReward) {
		closeGreyCurtain();
		// Each failure is passed on to whatever waits for it, if present: the puzzle controller
		// for a power-up, the roulette panel, found by type, for a double reward.
		if (powerUp) {
			BoardControllerPuzzle bcp = sceneObject<BoardControllerPuzzle>("BoardControllerPuzzle");
			if (bcp != null)
				bcp.powerUpFromAdsFailed();
		}
		if (doubleDailyReward) {
			SharedDailyRoulette roulette = FindObjectOfType<SharedDailyRoulette>();
			if (roulette != null)
				roulette.doubleWithAdsFailed();
		}
	}
	public void adsSetRewardedVideoReady() {
		MainMenuController mmc = sceneObject<MainMenuController>("MainMenuController");
		if (mmc != null)
			mmc.enableButtonForAds();
	}

	// ANALYTICS AND LOGS =========================================================================
	public void debugEvents(string message) { Debug.Log("Debug: " + message); }
	/// <summary>
	/// These analytics methods only write to the log.
	/// </summary>
	public void submitGoogleAnalytics(bool flag, string category, string action, string label, long value) { Debug.Log("Analytics: " + category + " / " + action + " / " + label + " = " + value); }
	public void submitGoogleAnalyticsScreen(string screenName) { Debug.Log("Analytics screen: " + screenName); }
	public void submitFirebaseEvent(string eventName, string parameter, string value) { Debug.Log("Analytics event: " + eventName + " " + parameter + "=" + value); }
	public void submitFirebaseLevelEvent(string levelId, Level.LevelType type, bool completed, bool hiddenObjectFound, int wordsFound, int softCurrencyGiven, int timeSeconds, int letterHints, int wordHints, int shuffles) { Debug.Log("Analytics level: " + levelId + " " + type + " completed=" + completed + " words=" + wordsFound + " soft=" + softCurrencyGiven + " time=" + timeSeconds + " hints=" + letterHints + "/" + wordHints + "/" + shuffles); }
	public void submitFirebaseProperty(string name, string value) { Debug.Log("Analytics property: " + name + "=" + value); }
	public void submitFirebaseVirtualCurrencyEvent(bool earned, string currency, string source, int amount) { Debug.Log("Analytics currency: " + (earned ? "earned " : "spent ") + amount + " " + currency + " from " + source); }
	public void submitUnityAnalyticsEvent(string eventName, string parameter, string value) { Debug.Log("Unity analytics event: " + eventName + " " + parameter + "=" + value); }
	public void submitUnityAnalyticsProperty(string name, int value) { Debug.Log("Unity analytics property: " + name + "=" + value); }
	public void submitUnityAnalyticsProperty(string name, string value) { Debug.Log("Unity analytics property: " + name + "=" + value); }
	public void submitUnityAnalyticsVirtualCurrencyEvent(bool earned, string currency, string source, int amount) { Debug.Log("Unity analytics currency: " + (earned ? "earned " : "spent ") + amount + " " + currency + " from " + source); }

	// Runs the board generator n times over every level and reports "<status>,<levelID>,<images>" for each run.
	public void testLevels(int n) {
		// Arcade levels are included; each level gets n separate simulator runs.
		foreach (Level level in levelsInOrder(true))
			for (int i = 0; i < n; i++)
				debugEvents("TestLevels: " + new TestBoardGeneratorSimulator(level).initTest());
	}

	// LEVELS =====================================================================================
	private Pack packGet(int packID) { return packs.Find(p => p.getPackID() == packID); }
	/// <summary>
	/// The pack comes from the level ID divided by 1000, as in loading.
	/// </summary>
	private Level levelGet(int levelID) { return packGet(levelID / 1000).getLevel(levelID); }

	// All levels by pack position, then level position (copies; callers sort the live lists themselves).
	private List<Level> levelsInOrder(bool withArcade) {
		// Sorts copies, so the stored pack and level lists keep their own order.
		List<Pack> sortedPacks = new List<Pack>(packs);
		sortedPacks.Sort((x, y) => x.getPosition().CompareTo(y.getPosition()));
		List<Level> list = new List<Level>();
		foreach (Pack p in sortedPacks) {
			List<Level> levels = new List<Level>(p.getLevels());
			levels.Sort();
			// Levels are ordered by Level's own comparison; arcade levels are left out unless
			// withArcade is set.
			list.AddRange(levels.FindAll(l => withArcade || l.getTypeBoard() != Level.LevelType.arcade));
		}
		return list;
	}

	public int levelGetCurrentLevelID() { return currentLevelID; }
	public void levelSetCurrentLevelID(int levelID) { currentLevelID = levelID; }
	public Level levelGetCurrentLevelInformation() { return levelGet(currentLevelID); }
	public Level.LevelType levelGetLevelType(int levelID) { return levelGet(levelID).getTypeBoard(); }
	public int levelGetTimeForRush(int levelID) { return levelGet(levelID).getTimeForRush(); }
	public bool levelGetPlayedBoard() { return playedBoard; }
	public void levelSetPlayedBoard(bool played) { playedBoard = played; }
	public void levelAddTriesToGenerateLevel(int tries) { triesToGenerateLevel += tries; }
	public void levelResetTriesToGenerateLevel() { triesToGenerateLevel = 0; }
	public int levelGetTriesToGenerateLevel() { return triesToGenerateLevel; }
	public string levelGetAlphabetForLevel(int levelID) { return localization.getAlphabet(); }
	public List<BoardImage> levelGetAllImagesForArcade() { return boardImageController.getAllImagesForArcade(); }
	public BoardImage levelGetBoardImageByIDForArcade(string imageID) { return boardImageController.getBoardImageByIDForArcade(imageID); }

	public int levelGetNextLevel(int levelID) {
		List<Level> list = levelsInOrder(false);
		int i = list.FindIndex(l => l.getLevelID() == levelID);
		// Only a following level of the same pack counts: if 2005 is the last of pack 2, the next
		// entry 3001 is in another pack and -1 is returned; an unknown ID also gives -1.
		return (i != -1 && i + 1 < list.Count && list[i + 1].getLevelID() / 1000 == levelID / 1000) ? list[i + 1].getLevelID() : -1;
	}
	public int levelGetNextLevelOpeningPack(int levelID) {
		List<Level> list = levelsInOrder(false);
		// For an unknown ID FindIndex gives -1, so i starts at 0 and the loop never runs;
		// otherwise the first later level outside this pack is returned.
		for (int i = list.FindIndex(l => l.getLevelID() == levelID) + 1; i > 0 && i < list.Count; i++)
			if (list[i].getLevelID() / 1000 != levelID / 1000)
				return list[i].getLevelID();
		return -1;
	}
	// The first level not completed in the furthest unlocked pack that has one; -1 when none.
	public int levelGetMaximumAvailableLevel() {
		int levelID = -1;
		// Example: pack 1 unlocked with 1001 done and 1002 open, pack 2 unlocked with 2001 open.
		// 1002 is taken, any further open level of pack 1 is passed over, then 2001 replaces it
		// and is returned.
		foreach (Level l in levelsInOrder(false))
			if (packIsPackUnlocked(l.getLevelID() / 1000) && !progression.isLevelCompleted(l.getLevelID()) && (levelID == -1 || levelID / 1000 != l.getLevelID() / 1000))
				levelID = l.getLevelID();
		return levelID;
	}
	public int playerGetLevelIdForTutorial() { return levelsInOrder(false)[0].getLevelID(); }

	public List<BoardImageController.ImageAndHiddenObjectCandidates> levelGetImagesForALevelFromDictionary(int levelID) {
		Level level = levelGet(levelID);
		// The board side is the larger of the level's two dimensions, and the word count is the
		// level's own.
		return levelGetImagesForALevelFromDictionary(levelID, Math.Max(level.getPX(), level.getPY()), level.getNumberOfWordsToFind());
	}
	// Candidate pictures of the level's pack categories with at least numWords words of the level's difficulties
	// no longer than maxSize; arcade levels take only arcade pictures.
	public List<BoardImageController.ImageAndHiddenObjectCandidates> levelGetImagesForALevelFromDictionary(int levelID, int maxSize, int numWords) {
		Level level = levelGet(levelID);
		bool[] difficulties = new bool[5];
		// One flag per word difficulty, indexes 0 to 4.
		for (int i = 0; i < 5; i++)
			difficulties[i] = level.getWordDifficultyByIndex(i);
		List<BoardImageController.ImageAndHiddenObjectCandidates> list = new List<BoardImageController.ImageAndHiddenObjectCandidates>();
		// Categories come from the pack's ';' list; each picture is kept once, with the candidate
		// from the first category that listed it.
		foreach (string category in entries(packGet(levelID / 1000).getImageCategories(), ';')) {
			List<BoardImageController.ImageAndHiddenObjectCandidates> found = level.getTypeBoard() == Level.LevelType.arcade
				? boardImageController.getBoardImageListByCategoryAndMaxLengthForArcade(category, numWords, difficulties[0], difficulties[1], difficulties[2], difficulties[3], difficulties[4], false, maxSize)
				: boardImageController.getBoardImageListByCategoryAndMaxLength(category, numWords, difficulties[0], difficulties[1], difficulties[2], difficulties[3], difficulties[4], false, maxSize);
			foreach (BoardImageController.ImageAndHiddenObjectCandidates c in found)
				if (!list.Exists(x => x.boardImageCandidate.getImageID() == c.boardImageCandidate.getImageID()))
					list.Add(c);
		}
		return list;
	}

	// A line of 19 fields is a LevelDebug; a level of an unknown pack is skipped.
	public void levelUpdateValuesFromServer(Dictionary<string, string> values) {
		foreach (string value in values.Values) {
			// The first field is the level ID, so the pack is that divided by 1000; only the
			// values are read and the keys are ignored.
			Pack p = packGet(int.Parse(value.Split(';')[0]) / 1000);
			if (p == null)
				continue;
			if (value.Split(';').Length >= 19) {
				LevelDebug l = new LevelDebug();
				l.setLevel(value);
				p.addLevelFromServer(l);
			} else {
				Level l = new Level();
				l.setLevel(value);
				p.addLevelFromServer(l);
			}
		}
	}

	// SETTINGS AND LOCALISATION ==================================================================
	public string localeGetTextByKey(string key) { return localization.getLocalizationEntry(key); }
	public string settingGetLanguage() { return settings.getLanguage(); }
	public bool settingGetSound() { return settings.getSound(); }
	public bool settingGetNotifications() { return settings.getNotification(); }
	public int settingGetPowerUpPrice(PowerUp.PowerUpType type) { return settings.getPowerUpPrice(type); }
	public int settingGetPowerUpAction(PowerUp.PowerUpType type) { return settings.getPowerUpAction(type); }
	public int settingGetInitialAmountOfHardCurrency() { return settings.getInitialAmountOfHardCurrency(); }
	public int settingGetStaticAdsFrequency() { return settings.getStaticAdsFrequency(); }
	public int settingGetMaxVideoAdsPowerUpDay() { return settings.getMaxVideoAdsPowerUpDay(); }
	public int settingGetHardCurrencyAmountPerVideo() { return settings.getHardCurrencyAmountPerVideo(); }
	public int settingGetRateUsPopUpGap() { return settings.getRateUsPopUpGap(); }
	public int settingGetRateUsPopUpReward() { return settings.getRateUsPopUpReward(); }
	public int settingGetFreePowerUpsNumberOfLevels() { return settings.getFreePowerUpsNumberOfLevels(); }
	public int settingGetAdsPowerUpsMinNumberOfSeconds() { return settings.getAdsPowerUpsMinNumberOfSeconds(); }
	public int settingGetAdsPowerUpsProbabilitiesOfAppearing() { return settings.getAdsPowerUpsProbabilitiesOfAppearing(); }
	public int settingGetHiddenObjectStartAmount() { return settings.getHiddenObjectStartAmount(); }
	public int settingGetHiddenObjectIncrementAmount() { return settings.getHiddenObjectIncrementAmount(); }
	public int settingGetHiddenObjectStartHardCurrencyAmount() { return settings.getHiddenObjectStartHardCurrencyAmount(); }
	public int settingGetHiddenObjectIncrementHardCurrencyAmount() { return settings.getHiddenObjectIncrementHardCurrencyAmount(); }
	public string settingGetRouletteDailyRewardMultipliers() { return settings.getRouletteDailyRewardMultipliers(); }
	public string settingGetRouletteDailyRewardRewards() { return settings.getRouletteDailyRewardRewards(); }
	public string settingGetRouletteDailyRewardProbabilities() { return settings.getRouletteDailyRewardProbabilities(); }
	public void settingUpdateValuesFromServer(Dictionary<string, string> values) { settings.updateValuesFromServer(values); }
	public void settingUpdateValuesABTestFromServer(Dictionary<string, string> values) { settings.updateValuesABTestFromServer(values); }
	public void settingChangeNotifications(bool enabled) { settings.setNotification(enabled); }
	public void settingChangeSound(bool enabled) {
		settings.setSound(enabled);
		// Switching sound on or off also counts for quests.
		questController.processEnableDisableAudio();
	}
	// Push topics, texts, board pictures and progression follow the language; a saved board of the old one is not resumed.
	public void settingChangeLanguage(string languageCode) {
		// Unregistering happens before the language changes and registering after the reload, so
		// each uses the topics of its own language.
		if (settings.getNotification())
			serverFirebase.notificationsUnregister();
		settings.changeLanguage(languageCode);
		// The saved board is deleted before the new language's data is loaded.
		ZPlayerPrefs.DeleteKey("board_current_levelInformation");
		loadLanguageData();
		if (settings.getNotification())
			serverFirebase.notificationsRegister();
		questController.processChangeLanguage();
		// Raised last, so listeners read the reloaded data.
		languageChanged?.Invoke();
	}

	// MESSAGES AND NOTIFICATIONS =================================================================
	public void messageMessagePayload(Dictionary<string, string> payload) { messagePayload = new Dictionary<string, string>(payload); }
	public Dictionary<string, string> messageGetMessagePayload() { return messagePayload; }
	/// <summary>
	/// Null or empty both mean that no message is waiting.
	/// </summary>
	public bool messageIsMessagePayloadWithInfo() { return messagePayload != null && messagePayload.Count > 0; }
	public void messageClearMessagePayload() { messagePayload = null; }
	// Push data: "offer" = "<sale SKU last character>;<expiry yyyyMMddHHmmss UTC>", "offerPowerUp" = power-up discounts "a;b;c".
	// In the menu the panel is queued and shown at once.
	public void notificationsNotificationPayload(IDictionary<string, string> data) {
		// The whole payload is copied and kept even when it has neither offer key.
		offerPayload = new Dictionary<string, string>(data);
		if (data.ContainsKey("offer"))
			storeSetOffer(data["offer"]);
		if (data.ContainsKey("offerPowerUp"))
			powerUpStore = data["offerPowerUp"];
		// Outside the main menu only the stored data changes.
		MainMenuController mmc = sceneObject<MainMenuController>("MainMenuController");
		if (mmc != null) {
			mmc.onNotificationReceived();
			mmc.processQueueOfPopUps();
		}
	}
	public Dictionary<string, string> notificationsGetOfferPayload() { return offerPayload; }
	public bool notificationsIsOfferPayloadWithInfo() { return offerPayload != null && offerPayload.Count > 0; }
	public void notificationsClearOfferPayload() { offerPayload = null; }
	// Settings may switch notifications before the server object exists (first load).
	public void notificationsRegisterForNotifications() {
		if (serverFirebase != null)
			serverFirebase.notificationsRegister();
	}
	public void notificationsUnregisterForNotifications() {
		if (serverFirebase != null)
			serverFirebase.notificationsUnregister();
	}

	// GREY CURTAIN ===============================================================================
	public void onLaunchGreyCurtain(bool continueButtonActive) {
		// Only one curtain exists at a time: an older one is destroyed before the new one is made.
		if (greyCurtain != null)
			Destroy(greyCurtain.gameObject);
		greyCurtain = Instantiate(greyCurtainPrefab);
		// Survives scene loads; onSceneLoaded then closes it after each load.
		DontDestroyOnLoad(greyCurtain.gameObject);
		greyCurtain.onShowUp(continueButtonActive);
	}
	private void closeGreyCurtain() {
		// Closing leaves the instance in place; only onDestroyGreyCurtain removes it.
		if (greyCurtain != null)
			greyCurtain.onCloseDown();
	}
	public void onDestroyGreyCurtain() {
		if (greyCurtain != null)
			Destroy(greyCurtain.gameObject);
		greyCurtain = null;
	}

	// PACKS ======================================================================================
	public List<Pack> packGetPacks() { return packs; }
	/// <summary>
	/// Returns the pack's own list, not a copy.
	/// </summary>
	public List<Level> packGetLevelsOfPack(int packID) { return packGet(packID).getLevels(); }
	public int packGetPackPrice(int packID) { return packGet(packID).getPrice(); }
	public string packGetPackShapeID(int packID) { return packGet(packID).getShapeID(); }
	public int packGetHardCurrencyRewards(int packID) { return packGet(packID).getHardCurrencyRewardForCompletion(); }
	public bool packIsPackUnlocked(int packID) { return progression.isPackUnlocked(packID); }
	public bool packIsShapeUnlocked(int packID) { return progression.isShapeUnlocked(packGetPackShapeID(packID)); }
	public void packAddToListOfImagesUsedInPack(int packID, List<string> imageIDs) {
		// The list for a pack is created on first use; IDs are appended, duplicates included.
		if (!imagesUsedInPack.ContainsKey(packID))
			imagesUsedInPack[packID] = new List<string>();
		imagesUsedInPack[packID].AddRange(imageIDs);
	}
	// Pictures of the pack's finished levels (progression, per language) and of this session.
	public List<string> packGetListOfImagesUsedInPack(int packID) {
		List<string> list = new List<string>();
		// Saved pictures per finished level first, then this session's; the result may repeat an
		// ID.
		foreach (Level l in packGetLevelsOfPack(packID))
			list.AddRange(progression.getImageOfLevel(l.getLevelID()));
		if (imagesUsedInPack.ContainsKey(packID))
			list.AddRange(imagesUsedInPack[packID]);
		return list;
	}
	// Takes a level ID: true when completing that level completes its pack, which unlocks the pack's shape.
	public bool packCheckIfShapeUnlocked(int levelID) {
		int packID = levelID / 1000;
		// An already unlocked shape stops here. Otherwise the pack's stored status plus what this
		// level's result would add must reach the pack's level count: with 10 levels, 9 plus 1
		// gives 10 and the shape unlocks, 8 plus 1 does not.
		if (packIsShapeUnlocked(packID) || progression.getShapeStatusPerPack(packID) + progression.compareSoftCurrencyGivenInProgressionWithLevelResultOfLevel(levelID, true, true) < packGetLevelsOfPack(packID).Count)
			return false;
		progression.addShapeToProgression(packGetPackShapeID(packID));
		questController.processShapeUnlocked();
		return true;
	}
	public void packUpdateValuesFromServer(Dictionary<string, string> values) {
		foreach (string value in values.Values) {
			// Here the first field is the pack ID itself, not a level ID.
			Pack p = packGet(int.Parse(value.Split(';')[0]));
			if (p == null) {
				p = new Pack();
				p.setPack(value);
				packs.Add(p);
			} else {
				p.setPackFromServer(value);
			}
			// Saved both for a new pack and for an updated one.
			p.savePackToPlayerPrefs();
		}
	}

	// PLAYER =====================================================================================
	public bool playerIsNewPlayer() { return newPlayer; }
	public string playerGetPlayerID() { return player.getPlayerID(); }
	public int playerGetNumberOfSession() { return player.getNumberOfSession(); }
	public int playerGetNumberOfBoardsPlayed() { return player.getNumberOfBoardsPlayed(); }
	public void playerIncreaseNumberOfBoardsPlayed() {
		// Counts the board both in the total and in today's count.
		player.incrementNumberOfBoardsPlayed();
		player.incrementNumberOfBoardsPlayedToday();
	}
	public int playerGetHardCurrencyBalance() { return player.getHardCurrencyBalance(); }
	public int playerGetSoftCurrencyBalance() { return player.getSoftCurrencyBalance(); }
	public void playerAddHardCurrencyBalance(int amount) {
		// Balance changes made through these two methods raise the matching event.
		player.addHardCurrency(amount);
		hardCurrencyBalanceChanged?.Invoke();
	}
	public void playerAddSoftCurrencyBalance(int amount) {
		player.addSoftCurrency(amount);
		softCurrencyBalanceChanged?.Invoke();
	}
	public int playerGetNumberOfVideoAdsForPowerUpsShownToday() { return player.getVideoAdsPowerUpShownToday(); }
	public bool playerIsStaticAdsEnabled() { return player.getStaticAds(); }
	public bool playerGetSingleItemShown() { return player.getSingleItemSaleShown(); }
	public void playerSetSingleItemShown(bool shown) { player.setSingleItemSaleShown(shown); }
	public int playerGetHiddenObjectCurrentProgress() { return player.getHiddenObjectCurrentProgress(); }
	public int playerGetHiddenObjectAmountRequiredForReward() { return player.getHiddenObjectAmountRequiredForReward(); }
	public int playerGetHiddenObjectRewardAmount() { return player.getHiddenObjectRewardAmount(); }
	public void playerResetHiddenObjectCurrentProgress() { player.resetHiddenObjectCurrentProgress(); }
	public void playerRaiseHiddenObjectAmountRequiredForReward() { player.raiseHiddenObjectAmountRequiredForReward(); }
	public void playerRaiseHiddenObjectRewardAmount() { player.raiseHiddenObjectRewardAmount(); }
	public int playerGetRouletteDailyDay() { return player.getRouletteDailyDay(); }
	public void playerSetRouletteDailyDay(int day) { player.setRouletteDailyDay(day); }
	public DateTime playerGetRouletteDailyLastDay() { return player.getRouletteDailyLastDay(); }
	public void playerSetRouletteDailyLastDay(DateTime day) {
		player.setRouletteDailyLastDay(day);
		questController.processRouletteUsed();
	}
	/// <summary>
	/// Ready when the last spin's date is before today's date, e.g. after a spin yesterday at any
	/// hour.
	/// </summary>
	public bool playerIsRouletteDailyReady() { return player.getRouletteDailyLastDay().Date < DateTime.Today; }
	/// <summary>
	/// Needs all three: not completed before, enough boards played, and the next allowed time
	/// reached.
	/// </summary>
	public bool playerReadyToPresentRateUsPopUp() { return !player.getRateUsPopUpCompleted() && player.getNumberOfBoardsPlayed() >= settings.getRateUsPopUpMinLevels() && DateTime.UtcNow >= player.getNextTimeForRateUsPopUp().Value; }
	public void playerSetRateUsPopUpCompleted(bool completed) { player.setRateUsPopUpCompleted(completed); }
	public void playerSetNextTimeForRateUsPopUp(DateTime when) { player.setNextTimeForRateUsPopUp(when); }
	public bool playerIsTutorialMainMenuCompleted() { return player.getTutorialMainMenu(); }
	public bool playerIsTutorialMainMenuQuestsCompleted() { return player.getTutorialMainMenuQuests(); }
	public bool playerIsTutorialMainMenuAdsCompleted() { return player.getTutorialMainMenuAds(); }
	public bool playerIsTutorialMainMenuQuickPlayCompleted() { return player.getTutorialMainMenuQuickPlay(); }
	public bool playerIsTutorialBoardArcadeCompleted() { return player.getTutorialBoardArcade(); }
	public bool playerIsTutorialBoardDoubleLettersCompleted() { return player.getTutorialBoardDoubleLetters(); }
	public bool playerIsTutorialBoardHolesCompleted() { return player.getTutorialBoardHoles(); }
	public bool playerIsTutorialBoardManyBoardsCompleted() { return player.getTutorialBoardManyBoards(); }
	public bool playerIsTutorialBoardMovingShapesCompleted() { return player.getTutorialBoardMovingShapes(); }
	/// <summary>
	/// All three normal-board tutorial steps must be done.
	/// </summary>
	public bool playerIsTutorialBoardNormalCompleted() { return player.getTutorialBoardNormal1() && player.getTutorialBoardNormal2() && player.getTutorialBoardNormal3(); }
	public bool playerIsTutorialBoardPowerUpsCompleted() { return player.getTutorialBoardPowerUps(); }
	public bool playerIsTutorialBoardRushCompleted() { return player.getTutorialBoardRush(); }
	public bool playerIsTutorialBoardShuffleCompleted() { return player.getTutorialBoardShuffle(); }
	public bool playerIsTutorialBoardStaplersCompleted() { return player.getTutorialBoardStaplers(); }
	public void playerSetTutorialMainMenuCompleted() { player.setTutorialMainMenuCompleted(); }
	public void playerSetTutorialMainMenuQuestsCompleted() { player.setTutorialMainMenuQuestsCompleted(); }
	public void playerSetTutorialMainMenuAdsCompleted() { player.setTutorialMainMenuAdsCompleted(); }
	public void playerSetTutorialMainMenuQuickPlayCompleted() { player.setTutorialMainMenuQuickPlay(); }
	public void playerSetTutorialBoardArcadeCompleted() { player.setTutorialBoardArcade(); }
	public void playerSetTutorialBoardDoubleLettersCompleted() { player.setTutorialBoardDoubleLetters(); }
	public void playerSetTutorialBoardHolesCompleted() { player.setTutorialBoardHoles(); }
	public void playerSetTutorialBoardManyBoardsCompleted() { player.setTutorialBoardManyBoards(); }
	public void playerSetTutorialBoardMovingShapesCompleted() { player.setTutorialBoardMovingShapes(); }
	public void playerSetTutorialBoardNormal1Completed() { player.setTutorialBoardNormal1(); }
	public void playerSetTutorialBoardNormal2Completed() { player.setTutorialBoardNormal2(); }
	public void playerSetTutorialBoardNormal3Completed() { player.setTutorialBoardNormal3(); }
	public void playerSetTutorialBoardPowerUpsCompleted() { player.setTutorialBoardPowerUps(); }
	public void playerSetTutorialBoardRushCompleted() { player.setTutorialBoardRush(); }
	public void playerSetTutorialBoardShuffleCompleted() { player.setTutorialBoardShuffle(); }
	public void playerSetTutorialBoardStaplersCompleted() { player.setTutorialBoardStaplers(); }

	// PROGRESSION ================================================================================
	// The first completion of a level pays its soft currency; a newly found hidden object counts towards the hidden-object reward.
	public void progressionAddLevelResult(int levelID, int timeSeconds, string imagesUsed, bool levelCompleted, bool hiddenObjectFound) {
		// Both lookups read progression before this result is added to it, so they compare against
		// earlier results of the level.
		int softCurrency = progression.compareSoftCurrencyGivenInProgressionWithLevelResultOfLevel(levelID, levelCompleted, hiddenObjectFound);
		if (hiddenObjectFound && !progression.isLevelHiddenObjectFound(levelID))
			player.incrementHiddenObjectCurrentProgress(1);
		progression.addLevelToProgression(levelID, timeSeconds, imagesUsed, levelCompleted, hiddenObjectFound);
		// Credited through playerAddSoftCurrencyBalance so the balance event fires; zero credits
		// nothing.
		if (softCurrency > 0)
			playerAddSoftCurrencyBalance(softCurrency);
	}
	public int progressionCompareSoftCurrencyGivenInProgressionWithLevelResultOfLevel(int levelID, bool levelCompleted, bool hiddenObjectFound) { return progression.compareSoftCurrencyGivenInProgressionWithLevelResultOfLevel(levelID, levelCompleted, hiddenObjectFound); }
	public bool progressionIsLevelCompleted(int levelID) { return progression.isLevelCompleted(levelID); }
	public bool progressionIsHiddenObjectFoundInLevel(int levelID) { return progression.isLevelHiddenObjectFound(levelID); }
	/// <summary>
	/// Fraction of the pack done, e.g. status 3 out of 12 levels gives 0.25.
	/// </summary>
	public float progressionGetFillAmountPerPack(int packID) { return (float)progression.getShapeStatusPerPack(packID) / packGetLevelsOfPack(packID).Count; }
	public int progressionGetNumberOfShapes() { return progression.getNumberOfShapes(); }
	public int progressionGetNumberOfPacksUnlockedCurrentLanguage() { return progression.getNumberOfPacks(); }
	// Packs that start locked and have been unlocked (bought with soft currency).
	private List<Pack> packsBought() { return packs.FindAll(p => p.getUnlocked() == 0 && progression.isPackUnlocked(p.getPackID())); }
	public int progressionGetTotalNumberOfPacksUnlocked() { return packsBought().Count; }
	/// <summary>
	/// Adds up the current prices of the bought packs.
	/// </summary>
	public int progressionGetTotalNumberOfSoftCurrencySpent() {
		int spent = 0;
		foreach (Pack p in packsBought())
			spent += p.getPrice();
		return spent;
	}
	public int progressionGetTotalNumberOfSoftCurrencyAwarded() {
		int awarded = 0;
		// Sum of every pack's shape status.
		foreach (Pack p in packs)
			awarded += progression.getShapeStatusPerPack(p.getPackID());
		return awarded;
	}
	// QuestController passes the absolute progress while Progression adds what it gets, so the difference is passed.
	public void progressionAddQuestToProgression(int questID, int progress, bool completed, bool rewardClaimed) { progression.addQuestToProgression(questID, progress - progression.getProgressOfQuest(questID), completed, rewardClaimed); }
	public int progressionGetProgressOfQuest(int questID) { return progression.getProgressOfQuest(questID); }
	public DateTime progressionGetLastUnlockDateOfAQuest() { return progression.getLastUnlockDateOfAQuest(); }
	public int progressionGetLastUnlockIDOfAQuest() { return progression.getLastUnlockIDOfAQuest(); }
	public List<string> progressionGetListOfQuestWithClaimedReward() { return progression.getListOfQuestWithClaimedReward(); }
	public List<string> progressionGetListOfQuestWithProgressionAndNotClaimedReward() { return progression.getListOfQuestWithProgressionAndNotClaimedReward(); }
	public void progressionResetProgresseionOfUnlockedQuest() { progression.resetProgresseionOfUnlockedQuest(); }

	// QUESTS =====================================================================================
	public List<Quest> questGetListOfQuests() { return questController.getListOfQuests(); }
	public List<Quest> questGetListUnlockedQuests() { return questController.getListOfUnlockedQuests(); }
	public List<Quest> questGetListCompletedQuests() { return questController.getListOfCompletedQuests(); }
	public void questOnLevelComplete(Level.LevelType type, bool completed, bool hiddenObjectFound, int wordsFound, int softCurrencyAwarded) { questController.processLevelResult(type, completed, hiddenObjectFound, wordsFound, softCurrencyAwarded); }
	public void questOnShareOnSocialNetworks() { questController.processShareOnSocialNetworks(); }
	public void questOnVisitFacebookPage() { questController.processVisitFacebookPage(); }
	public void questOnVisitTwitterPage() { questController.processVisitTwitterPage(); }
	public void questOnVisitHelp() { questController.processVisitToHelp(); }
	public void questOnVisitInstagramPage() { questController.processVisitInstagramPage(); }
	public void questsOnQuestCompleted(Quest quest) {
		// The main menu gets the quest if it is loaded, otherwise the board; in any other scene
		// the notice goes nowhere.
		MainMenuController mmc = sceneObject<MainMenuController>("MainMenuController");
		BoardController board = sceneObject<BoardController>("Board");
		if (mmc != null)
			mmc.addQuestCompleted(quest);
		else if (board != null)
			board.addQuestCompleted(quest);
	}
	// Credits the reward "kind_amount;kind_amount" (softCurrency / hardCurrency).
	public void questsOnQuestClaimed(int questID) {
		// "softCurrency_50;hardCurrency_5" credits 50 soft and 5 hard currency, each raising its
		// event; other kinds are ignored.
		foreach (string reward in entries(questController.onRewardClaimed(questID), ';')) {
			string[] kindAndAmount = reward.Split('_');
			if (kindAndAmount[0] == "hardCurrency")
				playerAddHardCurrencyBalance(int.Parse(kindAndAmount[1]));
			else if (kindAndAmount[0] == "softCurrency")
				playerAddSoftCurrencyBalance(int.Parse(kindAndAmount[1]));
		}
		MainMenuController mmc = sceneObject<MainMenuController>("MainMenuController");
		if (mmc != null)
			mmc.questOnRewardClaimed();
	}
	public void questUpdateValuesFromServer(Dictionary<string, string> values) {
		// Each value is one quest line; addQuestFromServer does the merging.
		foreach (string value in values.Values) {
			Quest q = new Quest();
			q.setQuest(value);
			questController.addQuestFromServer(q);
		}
	}

	// STORE ======================================================================================
	// The sale panel passes the SKU without "worchy_".
	private StoreItem storeGetItem(string sku) { return storeItems.Find(i => i.getStoreSku() == sku || i.getStoreSku().Replace("worchy_", string.Empty) == sku); }
	private StoreItem storeAddItem(string data) {
		// The first field is the SKU: an item with it is updated in place, otherwise a new item is
		// added and then filled.
		StoreItem item = storeGetItem(data.Split(';')[0]);
		if (item == null) {
			item = new StoreItem();
			storeItems.Add(item);
		}
		item.setItem(data);
		return item;
	}
	private void storeSetOffer(string data) {
		// The variant comes first, then the expiry as yyyyMMddHHmmss, compared against UTC.
		offerVariant = data.Split(';')[0];
		offerExpiry = DateTime.ParseExact(data.Split(';')[1], "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
	}
	public bool storeIsStoreReady() { return storeController != null; }
	public string storeGetPowerUpStore() { return powerUpStore; }
	public string storeGetPriceBySku(string sku) { return storeGetItem(sku).getPrice(); }
	public int storeGetHardCurrencyBySku(string sku) { return storeGetItem(sku).getHardCurrency(); }
	/// <summary>
	/// An unset expiry (MinValue) never counts as running.
	/// </summary>
	public bool storeIsOffersRunning() { return offerExpiry > DateTime.UtcNow; }
	public DateTime storeGetOfferExridityDate() { return offerExpiry; }
	public bool storeIsSingleItemOfferRunning() { return singleItem != null && singleItemExpiry > DateTime.UtcNow; }
	public DateTime storeGetSingleItemOfferExridityDate() { return singleItemExpiry; }
	public StoreItem storeGetSingleItemStoreItem() { return singleItem; }
	// The regular items ("...0"); while an offer runs, each is replaced by its variant of the offer when there is one.
	public List<StoreItem> storeGetActiveStoreItemsList() {
		List<StoreItem> list = new List<StoreItem>();
		foreach (StoreItem item in storeItems) {
			if (!item.isDefault())
				continue;
			// The last SKU character is swapped for the offer variant: a regular SKU ending in "0"
			// with variant "2" looks up the same SKU ending in "2"; if no such item exists, the
			// regular one stays.
			StoreItem sale = storeIsOffersRunning() ? storeGetItem(item.getStoreSku().Remove(item.getStoreSku().Length - 1) + offerVariant) : null;
			list.Add(sale != null ? sale : item);
		}
		return list;
	}
	// Item lines (7 fields) from store_/storeItem_ keys; store_offer = "<variant>;<expiry>", store_powerUpStore = "a;b;c".
	public void storeUpdateValuesFromServer(Dictionary<string, string> values) {
		foreach (KeyValuePair<string, string> kv in values) {
			// Any value with at least 7 fields is taken as an item line whatever its key, and is
			// saved; shorter values are used only under the two keys below.
			if (kv.Value.Split(';').Length >= 7)
				storeAddItem(kv.Value).saveStoreItemToPlayerPrefs();
			else if (kv.Key == "store_offer")
				storeSetOffer(kv.Value);
			else if (kv.Key == "store_powerUpStore")
				powerUpStore = kv.Value;
		}
	}
	private void storeLoadSingleItemSale() {
		if (ZPlayerPrefs.HasKey("singleItemSale")) {
			// Restores the saved sale; storeResetStore then ends it if its time has passed.
			string[] sale = ZPlayerPrefs.GetString("singleItemSale").Split(';');
			singleItem = storeGetItem(sale[0]);
			singleItemExpiry = DateTime.ParseExact(sale[1], "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
		}
		storeResetStore();
	}
	// Ends a single-item sale that ran out and starts the next one when its time has come.
	public void storeResetStore() {
		// A sale whose end has passed is dropped with its saved key; on a first run there is no
		// key, so this is skipped even though the expiry is MinValue.
		if (singleItemExpiry <= DateTime.UtcNow && ZPlayerPrefs.HasKey("singleItemSale")) {
			singleItem = null;
			ZPlayerPrefs.DeleteKey("singleItemSale");
		}
		// No new sale while one runs or before the next allowed time.
		if (singleItem != null || DateTime.UtcNow < player.getNextTimeForSingleItemSale())
			return;
		// Config "<coin packs a_b>;<hours c_d>;...": welcome while few sessions, then by whether the player has paid.
		string config = player.getNumberOfPurchases() > 0 ? settings.getSingleItemSaleWinnerPurchaserConfig()
			: player.getNumberOfSession() <= settings.getSingleItemSaleMaxSessionsWelcomeSale() ? settings.getSingleItemSaleWelcomeConfig()
			: settings.getSingleItemSaleWinnerNotPurchaserConfig();
		// The first pair is an inclusive range for the number in each SKU, the second an inclusive
		// range of durations in hours.
		string[] coinPacks = config.Split(';')[0].Split('_');
		string[] hours = config.Split(';')[1].Split('_');
		List<StoreItem> candidates = storeItems.FindAll(i => {
			if (i.isDefault() || i.isAds())
				return false;
			// The SKU is read without the "worchy_" prefix, and its fifth '_' piece is parsed as a
			// number.
			int n = int.Parse(i.getStoreSku().Replace("worchy_", string.Empty).Split('_')[4]);
			return n >= int.Parse(coinPacks[0]) && n <= int.Parse(coinPacks[1]);
		});
		// With no matching item there is no sale and the next time stays as it was, so the next
		// call tries again.
		if (candidates.Count == 0)
			return;
		singleItem = candidates[UnityEngine.Random.Range(0, candidates.Count)];
		// Random.Range on ints excludes its upper bound, hence the +1: "2_4" gives 2, 3 or 4
		// hours.
		singleItemExpiry = DateTime.UtcNow.AddHours(UnityEngine.Random.Range(int.Parse(hours[0]), int.Parse(hours[1]) + 1));
		ZPlayerPrefs.SetString("singleItemSale", singleItem.getStoreSku() + ";" + singleItemExpiry.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
		// The next sale can start only after the winner gap that follows this sale's end.
		player.setNextTimeForSingleItemSale(singleItemExpiry.AddMinutes(settings.getSingleItemSaleWinnerMinGap()));
	}

	// TRANSACTIONS ===============================================================================
	public bool transactionPerformPackPurchase(int packID) {
		Pack p = packGet(packID);
		// For an unknown pack or too little soft currency nothing changes and false is returned.
		if (p == null || player.getSoftCurrencyBalance() < p.getPrice())
			return false;
		player.removeSoftCurrency(p.getPrice());
		progression.addPackToProgression(packID);
		player.incrementNumberOfPacksUnlocked();
		softCurrencyBalanceChanged?.Invoke();
		// The label uses the "00" format, so pack 7 is reported as "07".
		submitGoogleAnalytics(false, "Pack", "Purchase", packID.ToString("00"), p.getPrice());
		questController.processPackUnlocked();
		return true;
	}
	public void transactionPerformPowerUpPurchase(PowerUp.PowerUpType type, int price) {
		// Deducts the given price, counts one power-up use, raises the event and reports the
		// power-up type to quests.
		player.removeHardCurrency(price);
		player.incrementNumberOfPowerUpsUsed();
		hardCurrencyBalanceChanged?.Invoke();
		questController.processPowerUp(type, 1);
	}
	// Real money: the billing answers through OnPurchaseFailed or ProcessPurchase.
	public void transactionPerformStoreItemPurchase(string sku) {
		StoreItem item = storeGetItem(sku);
		// The registered SKU is sent, so a SKU without the prefix is turned into the product ID;
		// an unknown SKU is sent as given.
		storeController.InitiatePurchase(item == null ? sku : item.getStoreSku());
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions) { storeController = controller; }
	public void OnInitializeFailed(InitializationFailureReason error) { debugEvents("Store: not available " + error); }
	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason) { debugEvents("Store: purchase of " + product.definition.id + " failed: " + reason); }
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {
		// The product ID is the SKU registered in Awake.
		StoreItem item = storeGetItem(e.purchasedProduct.definition.id);
		// An item with isAds switches off static ads; any other item credits its hard currency.
		if (item.isAds()) {
			player.setAvoidStaticAds();
		} else {
			playerAddHardCurrencyBalance(item.getHardCurrency());
		}
		player.incrementNumberOfPurchases();
		submitFirebaseVirtualCurrencyEvent(true, "hardCurrency", "store " + item.getStoreSku(), item.getHardCurrency());
		// Buying the running single-item sale ends it and schedules the next one after the winner
		// gap.
		if (item == singleItem) {
			singleItem = null;
			ZPlayerPrefs.DeleteKey("singleItemSale");
			player.setNextTimeForSingleItemSale(DateTime.UtcNow.AddMinutes(settings.getSingleItemSaleWinnerMinGap()));
		}
		questController.processPurchasedSomething();
		MainMenuController mmc = sceneObject<MainMenuController>("MainMenuController");
		BoardController board = sceneObject<BoardController>("Board");
		// Open shop views are refreshed: the menu's when its shop panel is visible, the board's
		// when a shop pop-up exists.
		if (mmc != null && mmc.contentPanelShop.isVisible)
			mmc.updateShopList();
		if (board != null && FindObjectOfType<BoardShopPopUp>() != null)
			board.updateShopBoard();
		// Complete tells Unity IAP that the purchase is fully handled.
		return PurchaseProcessingResult.Complete;
	}
}
