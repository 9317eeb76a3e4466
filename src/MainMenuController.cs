/*
 * Drives the main menu screen: it shows currency balances, builds one of four lists (packs, levels
 * of one pack, quests, shop items) inside DoozyUI panels, and runs a countdown for store offers.
 * Start and the handlers wired in OnEnable add string keys to queueOfPopUpsToShow, and
 * addQuestCompleted adds to questCompletedList. processQueueOfPopUps takes one item per call,
 * completed quests first, and each popup's close handler calls it again to move on. Once both
 * queues are empty it falls through to PopulateScrollList, which builds the list. Nothing is taken
 * from the queues while a tutorial plays, and contentPanelToShow records which list to restore
 * afterwards.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using TMPro;

public class MainMenuController : MonoBehaviour {

    // Top bar prefabs
    public TextMeshProUGUI hardCurrencyBalance;
    /// <summary>
    /// Filled from the player's balance in updateMainMenuBalances and softCurrencyBalanceUpdate.
    /// </summary>
    public TextMeshProUGUI softCurrencyBalance;
    /// <summary>
    /// Shows progressionGetNumberOfShapes, refreshed on start and on every language change.
    /// </summary>
    public TextMeshProUGUI lettersBalance;

    // Bottom bar prefabs
    public Image selectionButtonStory;
    /// <summary>
    /// The three bottom-bar icons swap between blue and white sprites so that only the section
    /// being opened is drawn blue.
    /// </summary>
    public Image selectionButtonQuest;
    public Image selectionButtonShop;

    // Content panels buttons
    public GameObject packButton, quickPackButton, levelButton, backButton, questButton, shopButton, questInfoButton, questNotificationIcon;
    /// <summary>
    /// Shows the count of unlocked quests next to questNotificationIcon; set in Start and in
    /// questOnRewardClaimed.
    /// </summary>
    public TextMeshProUGUI questNotificationAmount;
    public GameObject offerPanel;
    public TextMeshProUGUI offerCountdown;
    /// <summary>
    /// True while the offer countdown is running; Update only touches the countdown when this is
    /// set.
    /// </summary>
    bool offers;
    /// <summary>
    /// offersExpirityTime is the remaining seconds taken when setOffersActive ran, and
    /// auxTimerForOffers is the time elapsed since then, so the remaining time is their difference.
    /// </summary>
    float offersExpirityTime, auxTimerForOffers;

    // Ads and CrossPromotion
    public GameObject adsButton;

    // Animation delays
    float packStartAnimationDelay = 0.2f, levelStartAnimationDelay = 0.2f, questStartAnimationDelay = 0.2f, shopStartAnimationDelay = 0.2f;

    // Containers and panels
    public DoozyUI.UIElement contentPanelPack, contentPanelLevel, contentPanelQuest, contentPanelShop;
    /// <summary>
    /// Grids that receive the instantiated buttons; each has an Empty method that destroys all of
    /// its children before it is filled again.
    /// </summary>
    public GameObject contentPanelPackGrid, contentPanelLevelGrid, contentPanelQuestGrid, contentPanelShopGrid;
    public GameObject exitPanelPrefab;
    /// <summary>
    /// Non-null while the exit popup exists; exitPopUpLaunch uses it to avoid opening a second one.
    /// </summary>
    GameObject exitPanel;
    public GameObject questCompletedPanelPrefab;
    /// <summary>
    /// The single quest-completed popup currently on screen, replaced each time another completed
    /// quest is shown.
    /// </summary>
    GameObject questCompletedPanel;
    // List of quests completed to show when the player returns
    List<Quest> questCompletedList;
    /// <summary>
    /// The quest most recently shown in the completed popup, returned by getQuestShared.
    /// </summary>
    Quest questToShare;
    /// <summary>
    /// One of "pack", "level", "quest" or "shop"; the click handlers set it, and
    /// onMainMenuFromTutorial reads it to rebuild the list the player was on.
    /// </summary>
    string contentPanelToShow = "pack";
    /// <summary>
    /// Both panels are configured first and then queued as "notificationPanel" or "messagePanel";
    /// while either is visible, processQueueOfPopUps holds back the rest of the queue.
    /// </summary>
    public DoozyUI.UIElement messagePanel, notificationPanel;

    // Animations
    public Animator hardCurrencyBalanceAnimation;
    /// <summary>
    /// Start and end values of the animated hard-currency counter, driven from Update.
    /// </summary>
    int initialHardCurrencyBalance, finalHardCurrencyBalance;
    /// <summary>
    /// Time.time when the counter animation began; a value of zero means no animation is running.
    /// </summary>
    float initialTimeOfHardCurrencyBalanceUpdate;
    public Animator softCurrencyBalanceAnim;
    /// <summary>
    /// Shown by playSoftCurrencyBalanceAnimation and hidden again by
    /// notEnoughSoftCurrencyPopUpClose.
    /// </summary>
    public DoozyUI.UIElement noEnoughSoftCurrencyPopUp;

    // Queue
    List<string> queueOfPopUpsToShow;

    // Manage tutorials
    public TutorialController tutorial;

    // Manage help
    public GameObject helpPanelPrefab;
    /// <summary>
    /// Holds the help popup opened by any of the three onHelpOpen methods; each close handler
    /// destroys it.
    /// </summary>
    GameObject helpPanel = null;

    // Manage dailyReward
    public GameObject dailyRewardPrefab;
    /// <summary>
    /// Non-null while the daily reward popup is open, which processQueueOfPopUps treats as busy.
    /// </summary>
    GameObject dailyRewardPanel;

    // Single Item Sale Icon
    public GameObject singleItemSaleIcon;
    public GameObject singleItemSalePrefab;
    /// <summary>
    /// Set in the "singleItemSale" queue case and destroyed by onSingleItemSaleClose.
    /// </summary>
    GameObject singleItemSalePanel;

    /// <summary>
    /// Subscribes to language, balance, remote-config and tutorial-completed events; each one is
    /// removed again in OnDisable.
    /// </summary>
    void OnEnable()
    {
        GameManager.languageChanged += changeLanguage;
        GameManager.hardCurrencyBalanceChanged += hardCurrencyBalanceUpdate;
        GameManager.softCurrencyBalanceChanged += softCurrencyBalanceUpdate;
        ServerFirebase.remoteConfigUpdated += remoteConfigUpdated;
        TutorialController.OnTutorialCompleted += onMainMenuFromTutorial;
    }

    /// <summary>
    /// Mirrors OnEnable so that a disabled menu receives no events.
    /// </summary>
    void OnDisable()
    {
        GameManager.languageChanged -= changeLanguage;
        GameManager.hardCurrencyBalanceChanged -= hardCurrencyBalanceUpdate;
        GameManager.softCurrencyBalanceChanged -= softCurrencyBalanceUpdate;
        ServerFirebase.remoteConfigUpdated -= remoteConfigUpdated;
        TutorialController.OnTutorialCompleted -= onMainMenuFromTutorial;
    }

    /// <summary>
    /// Repeats the removals made in OnDisable; removing a handler that is not attached leaves a C#
    /// event unchanged, so running both is harmless.
    /// </summary>
    void OnDestroy()
    {
        GameManager.languageChanged -= changeLanguage;
        GameManager.hardCurrencyBalanceChanged -= hardCurrencyBalanceUpdate;
        GameManager.softCurrencyBalanceChanged -= softCurrencyBalanceUpdate;
        ServerFirebase.remoteConfigUpdated -= remoteConfigUpdated;
        TutorialController.OnTutorialCompleted -= onMainMenuFromTutorial;
    }

    // Use this for initialization
    void Start () {
        // Reports the screen view before anything is shown.
        GameManager.instance.submitGoogleAnalyticsScreen("MainMenu");
        updateMainMenuBalances();

        // Null tells processQueueOfPopUps that no quest popup exists yet to hide or destroy.
        questCompletedPanel = null;
        noEnoughSoftCurrencyPopUp.Hide(false);

        // Both queues must exist before anything below calls processQueueOfPopUps, since
        // enableButtonForAds and onSingleItemSaleLaunch can call it during Start.
        questCompletedList = new List<Quest>();
        queueOfPopUpsToShow = new List<string>();
        // The notification and message panels start hidden, because processQueueOfPopUps waits
        // whenever either is visible.
        notificationPanel.Hide(false);
        messagePanel.Hide(false);

        // Offer    
        offerPanel.SetActive(false);
        // Stays false unless setOffersActive accepts a future expiry date.
        offers = false;

        // Content panel to show
        contentPanelToShow = "pack";

        // Tutorials
        tutorial.init();

        // Initial panel
        selectionButtonStory.sprite = Resources.Load<Sprite>("Sprites/Icons/img_menu2_pics_blue");

        // Single Item Sale
        singleItemSaleIcon.SetActive(false);
        // A running single-item offer takes precedence over general offers for the countdown, and
        // only that case shows the sale icon.
        if (GameManager.instance.storeIsSingleItemOfferRunning())
        {
            setOffersActive(GameManager.instance.storeGetSingleItemOfferExridityDate());
            singleItemSaleIcon.SetActive(true);
        }
        else if (GameManager.instance.storeIsOffersRunning())
        {
            setOffersActive(GameManager.instance.storeGetOfferExridityDate());
        }

        // Quests
        questNotificationIcon.SetActive(false);
        // The quest badge appears only after the main-menu tutorial is completed and at least one
        // quest is unlocked.
        if (GameManager.instance.playerIsTutorialMainMenuCompleted())
        {
            int unlockedQuestCount = GameManager.instance.questGetListUnlockedQuests().Count;
            if (unlockedQuestCount > 0)
            {
                questNotificationIcon.SetActive(true);
                questNotificationAmount.text = unlockedQuestCount.ToString();
            }
        }

        // Set the Main Menu based on the current situation
        if (!GameManager.instance.playerIsTutorialMainMenuQuickPlayCompleted())
        {
            contentPanelToShow = "pack";
            // Queued first, so the quick-play tutorial is the first popup taken from the queue
            // when nothing else blocks it.
            queueOfPopUpsToShow.Add("tutorialQuickPlay");
        }
        // Queued after any tutorial entry, so the daily reward only opens once the tutorial has
        // finished and the queue is processed again.
        if (GameManager.instance.playerIsRouletteDailyReady())
        {
            queueOfPopUpsToShow.Add("dailyRewardPanel");
        }

        // Set Button to ask for Ads
        if (!GameManager.instance.adsIsVideoForHardCurrencyReady())
        {
            // Without a ready video the button stays hidden; otherwise enableButtonForAds may
            // queue the ads tutorial and process the queue right away.
            adsButton.SetActive(false);
        }
        else
        {
            enableButtonForAds();
        }

        // Special offers
        if (GameManager.instance.storeIsSingleItemOfferRunning() && !GameManager.instance.playerGetSingleItemShown() && GameManager.instance.storeIsStoreReady())
        {
            // Queues and processes the sale popup immediately when it has not been shown yet and
            // the store is ready.
            onSingleItemSaleLaunch();
        }

        // Notifications
        if (GameManager.instance.notificationsIsOfferPayloadWithInfo() && !tutorial.transform.gameObject.activeSelf)
        {
            // Offer notifications are skipped while the tutorial object is active, and the payload
            // stays in place for a later onNotificationReceived.
            setNotification(GameManager.instance.notificationsGetOfferPayload());
        }
        if (GameManager.instance.messageIsMessagePayloadWithInfo() && !GameManager.instance.playerIsNewPlayer() && !tutorial.transform.gameObject.activeSelf)
        {
            // Only a payload with exactly one entry becomes a message popup; any other count is
            // dropped, and the payload is cleared in every case.
            Dictionary<string, string> dict = GameManager.instance.messageGetMessagePayload();
            if (dict.Count == 1)
            {
                foreach (var key in dict.Keys)
                {
                    messagePanel.GetComponent<MainMenuMessagePanel>().setUp(dict[key]);
                    queueOfPopUpsToShow.Add("messagePanel");
                }
            }
            GameManager.instance.messageClearMessagePayload();
        }

        // Show quest that are completed
        processQueueOfPopUps();

    }

    // Update is called once per frame
    void Update()
    {
        // Offer
        if (offers)
        {
            // Example: with offersExpirityTime 3725 and nothing elapsed yet, the remaining time is
            // 3725 s, giving hours 1, minutes (3725 % 3600) / 60 = 2 and seconds 125 % 60 = 5, so
            // "1:02:05"; at 125 s it shows "02:05".
            auxTimerForOffers += Time.deltaTime;
            int hours = (int)(offersExpirityTime - auxTimerForOffers) / 3600;
            int minutes = ((int)(offersExpirityTime - auxTimerForOffers) % 3600) / 60;
            int seconds = ((int)(offersExpirityTime - auxTimerForOffers) % 3600) % 60;
            if (hours == 0)
            {
                offerCountdown.text = minutes.ToString("00") + ":" + seconds.ToString("00");
            }
            else
            {
                offerCountdown.text = hours.ToString() + ":" + minutes.ToString("00") + ":" + seconds.ToString("00");
            }

            // Check if the offer has expired
            if (offersExpirityTime - auxTimerForOffers < 0)
            {

                GameManager.instance.storeResetStore();

                singleItemSaleIcon.SetActive(false);
                if (GameManager.instance.storeIsSingleItemOfferRunning())
                {
                    setOffersActive(GameManager.instance.storeGetSingleItemOfferExridityDate());
                    singleItemSaleIcon.SetActive(true);
                }
                else if (GameManager.instance.storeIsOffersRunning())
                {
                    setOffersActive(GameManager.instance.storeGetOfferExridityDate());
                }
                else
                {
                    offers = false;
                    offerPanel.SetActive(false);
                }

                // setOffersActive has already zeroed the timer and written text with an hours
                // field; this rewrites it in the same short or long format as the per-frame
                // display.
                if (offers)
                {
                    auxTimerForOffers = 0.0f;
                    hours = (int)(offersExpirityTime - auxTimerForOffers) / 3600;
                    minutes = ((int)(offersExpirityTime - auxTimerForOffers) % 3600) / 60;
                    seconds = ((int)(offersExpirityTime - auxTimerForOffers) % 3600) % 60;
                    if (hours == 0)
                    {
                        offerCountdown.text = minutes.ToString("00") + ":" + seconds.ToString("00");
                    }
                    else
                    {
                        offerCountdown.text = hours.ToString() + ":" + minutes.ToString("00") + ":" + seconds.ToString("00");
                    }
                }

            }           
        }

        // If an update of the hard currency balance happens, take care of it!
        if (initialTimeOfHardCurrencyBalanceUpdate > 0.0f)
        {
            int currentHardCurrency = (int)Mathf.Lerp(1f * initialHardCurrencyBalance, 1f * finalHardCurrencyBalance, (Time.time - initialTimeOfHardCurrencyBalanceUpdate) / 3.0f);
            hardCurrencyBalance.text = currentHardCurrency.ToString();
            // The loop ends only when the counter reaches the target, which holds because
            // hardCurrencyBalanceUpdate starts it only for increases.
            if (currentHardCurrency >= finalHardCurrencyBalance)
            {
                hardCurrencyBalance.text = finalHardCurrencyBalance.ToString();
                initialTimeOfHardCurrencyBalanceUpdate = 0.0f;
            }
        }

    }

    /// <summary>
    /// Picks the list shown when the queues are empty: the pack list if no board has been played,
    /// otherwise the level list of the current level's pack.
    /// </summary>
    void PopulateScrollList()
    {

        // Nothing is built while a tutorial plays; onMainMenuFromTutorial rebuilds the list when
        // the tutorial ends.
        if (!tutorial.isTutorialPlaying())
        {

            if (!GameManager.instance.levelGetPlayedBoard())
            {

                // Start with the pack list
                contentPanelLevel.Hide(false);
                contentPanelQuest.Hide(false);
                contentPanelShop.Hide(false);
                PopulatePackList();

            }
            else
            {

                // Read GameManager.instance.levelGetCurrentLevelID() and show the level list inside this level
                contentPanelPack.Hide(false);
                contentPanelQuest.Hide(false);
                contentPanelShop.Hide(false);
                // Integer division by 1000 gives the pack ID, so level 3012 opens pack 3.
                clickOnPackButton(GameManager.instance.levelGetCurrentLevelID() / 1000);

            }

        }

    }

    /// <summary>
    /// Clears the grid, puts a quick-play button first, then adds one button per pack sorted by
    /// ascending position, and shows the pack panel.
    /// </summary>
    void PopulatePackList()
    {

        EmptyContentPanelPack();

        // It must be always in the front -> Resume or New game based on the memory
        if (ZPlayerPrefs.HasKey("board_current_levelInformation"))
        {
            // A saved board state makes the quick button resume that level; the value stored under
            // the key is parsed as a level ID.
            GameObject tmp = Instantiate(quickPackButton) as GameObject;
            PackButton quickPackButtonCS = tmp.GetComponentInChildren<PackButton>();
            try
            {
                // If the stored value does not parse, the failure is reported, the saved board key
                // is deleted and the MainMenu scene is loaded again.
                quickPackButtonCS.setUp(int.Parse(ZPlayerPrefs.GetString("board_current_levelInformation")), 0.0f, true);
            }
            catch (System.Exception e)
            {
                // This shouldn't happen
                GameManager.instance.submitGoogleAnalytics(false, "error", "MainMenuController", "quickPlayFromMemory", 1);
                Fabric.Crashlytics.Crashlytics.RecordCustomException("mainMenu", "quickPlayFromMemory", e.Message);
                // Reset board
                ZPlayerPrefs.DeleteKey("board_current_levelInformation");
                SceneManager.LoadScene("MainMenu");
            }
            tmp.transform.SetParent(contentPanelPackGrid.GetComponent<Transform>(), false);
        }
        else if (GameManager.instance.playerGetNumberOfBoardsPlayed() > 0)
        {
            // Without a saved board, players who have played before get a quick button for the
            // highest available level; -1 means no level is available and no button is added.
            int levelIDToPlay = GameManager.instance.levelGetMaximumAvailableLevel();
            if (levelIDToPlay != -1)
            {
                GameObject tmp = Instantiate(quickPackButton) as GameObject;
                PackButton quickPackButtonCS = tmp.GetComponentInChildren<PackButton>();
                quickPackButtonCS.setUp(levelIDToPlay, 0.0f, true);
                tmp.transform.SetParent(contentPanelPackGrid.GetComponent<Transform>(), false);
            }
        }

        // Retrieve packs
        List<Pack> packs = GameManager.instance.packGetPacks();
        packs.Sort((Pack x, Pack y) => { return x.getPosition().CompareTo(y.getPosition()); });

        for (int i = 0; i < packs.Count; i++)
        {
            GameObject tmp = Instantiate(packButton) as GameObject;
            PackButton packButtonCS = tmp.GetComponentInChildren<PackButton>();
            // Example: the delay is (i + 1) × 0.2, so pack 0 waits 0.2 s and pack 9 waits 2.0 s;
            // every pack from the eleventh on also waits 2.0 s.
            if (i < 10) // Fade
            {
                packButtonCS.setUp(packs[i].getPackID(), (i + 1) * this.packStartAnimationDelay, false);
            }
            else
            {
                packButtonCS.setUp(packs[i].getPackID(), 10 * this.packStartAnimationDelay, false);
            }
            tmp.transform.SetParent(contentPanelPackGrid.GetComponent<Transform>(), false);
        }

        contentPanelPack.Show(false);
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the children can be iterated and destroyed
    /// in the same loop.
    /// </summary>
    void EmptyContentPanelPack()
    {
        foreach (Transform element in contentPanelPackGrid.transform)
        {
            Destroy(element.gameObject);
        }
    }

    /// <summary>
    /// Builds the level list for one pack: a back button carrying packID, then every level of the
    /// pack in ascending position order.
    /// </summary>
    void PopulateLevelList(int packID)
    {

        EmptyContentPanelLevel();

        GameObject back = Instantiate(backButton) as GameObject;
        LevelButton backCS = back.GetComponentInChildren<LevelButton>();
        backCS.setUp(null, 0.0f, false, packID);
        back.transform.SetParent(contentPanelLevelGrid.GetComponent<Transform>(), false);

        // Retrieve levels
        List<Level> levels = GameManager.instance.packGetLevelsOfPack(packID);
        levels.Sort((Level x, Level y) => { return x.getPosition().CompareTo(y.getPosition()); });

        // isNextPlayableState turns on at the first incomplete level and stays on;
        // wasNextPlayableSet marks that this first incomplete level has been given its button.
        bool isNextPlayableState = false;
        bool wasNextPlayableSet = false;
        int i = 1; // Animation delay counter
        foreach (Level level in levels)
        {
            if (!isNextPlayableState && !GameManager.instance.progressionIsLevelCompleted(level.getLevelID()))
            {
                isNextPlayableState = true;
            }
            GameObject tmp = Instantiate(levelButton) as GameObject;
            LevelButton levelButtonCS = tmp.GetComponentInChildren<LevelButton>();
            // Example: completed, completed, incomplete, incomplete gives the flags false, false,
            // false, true; every level after the first incomplete one gets true, whether or not it
            // is completed.
            if (isNextPlayableState)
            {
                if (!wasNextPlayableSet)
                {
                    levelButtonCS.setUp(level, i * this.levelStartAnimationDelay, false, 0);
                    wasNextPlayableSet = true;
                }
                else
                {
                    levelButtonCS.setUp(level, i * this.levelStartAnimationDelay, true, 0);
                }
            }
            else
            {
                levelButtonCS.setUp(level, i * this.levelStartAnimationDelay, false, 0);
            }
            // The counter starts at 1 and stops at 10, so delays run 0.2 s to 2.0 s and stay at
            // 2.0 s.
            if (i < 10) // Fade
            {
                i++;
            }
            tmp.transform.SetParent(contentPanelLevelGrid.GetComponent<Transform>(), false);
        }

        contentPanelLevel.Show(false);

    }

    /// <summary>
    /// Called from the level panel's exit animation and from the click handlers that leave the
    /// level list.
    /// </summary>
    void EmptyContentPanelLevel()
    {
        foreach (Transform element in contentPanelLevelGrid.transform)
        {
            Destroy(element.gameObject);
        }
    }

    /// <summary>
    /// Builds the quest list: an info button first, then unlocked quests, then completed quests
    /// flagged true, and shows the quest panel.
    /// </summary>
    void PopulateQuestList()
    {

        EmptyContentPanelQuest();

        GameObject questInformation = Instantiate(questInfoButton) as GameObject;
        QuestButton questInformationCS = questInformation.GetComponentInChildren<QuestButton>();
        questInformationCS.setUp(null, 0.0f, false);
        questInformation.transform.SetParent(contentPanelQuestGrid.GetComponent<Transform>(), false);

        // Retrieve quests not completed
        List<Quest> quests = GameManager.instance.questGetListUnlockedQuests();
        int position = 1;
        foreach (Quest quest in quests)
        {
            GameObject tmp = Instantiate(questButton) as GameObject;
            QuestButton questButtonCS = tmp.GetComponentInChildren<QuestButton>();
            questButtonCS.setUp(quest, position * this.questStartAnimationDelay, false);
            tmp.transform.SetParent(contentPanelQuestGrid.GetComponent<Transform>(), false);
            // The position stops growing at 10, so later quests share the 2.0 s delay.
            if (position < 10) // Fade
            {
                position++;
            }
        }

        // Retrieve quests completed
        List<Quest> questsCompleted = GameManager.instance.questGetListCompletedQuests();
        foreach (Quest quest in questsCompleted)
        {
            GameObject tmp = Instantiate(questButton) as GameObject;
            QuestButton questButtonCS = tmp.GetComponentInChildren<QuestButton>();
            // Completed quests reuse the last position without incrementing it, so they all share
            // one delay.
            questButtonCS.setUp(quest, position * this.questStartAnimationDelay, true);
            tmp.transform.SetParent(contentPanelQuestGrid.GetComponent<Transform>(), false);
        }

        contentPanelQuest.Show(false);
    }

    void EmptyContentPanelQuest()
    {
        foreach (Transform element in contentPanelQuestGrid.transform)
        {
            Destroy(element.gameObject);
        }
    }

    /// <summary>
    /// Builds the shop list: a running single-item offer comes first and is flagged true, then the
    /// active store items, skipping ad items when static ads are disabled.
    /// </summary>
    void PopulateShopList()
    {

        EmptyContentPanelShop();

        List<StoreItem> storeItems = GameManager.instance.storeGetActiveStoreItemsList();
        // Starts at 0, so the first shop button appears with no delay; unlike the other lists,
        // this counter has no cap.
        int i = 0; // Animation delay counter
        if (GameManager.instance.storeIsSingleItemOfferRunning())
        {
            StoreItem storeItem = GameManager.instance.storeGetSingleItemStoreItem();
            if (storeItem != null)
            {
                GameObject tmp = Instantiate(shopButton) as GameObject;
                StoreItemButton storeItemButtonCS = tmp.GetComponentInChildren<StoreItemButton>();
                storeItemButtonCS.setUp(storeItem, i * shopStartAnimationDelay, true);
                tmp.transform.SetParent(contentPanelShopGrid.GetComponent<Transform>(), false);
                i++;
            }
        }
        foreach (StoreItem storeItem in storeItems)
        {
            if (storeItem.isAds() && !GameManager.instance.playerIsStaticAdsEnabled())
            {
                continue;
            }
            GameObject tmp = Instantiate(shopButton) as GameObject;
            StoreItemButton storeItemButtonCS = tmp.GetComponentInChildren<StoreItemButton>();
            storeItemButtonCS.setUp(storeItem, i * shopStartAnimationDelay, false);
            tmp.transform.SetParent(contentPanelShopGrid.GetComponent<Transform>(), false);
            i++;
        }

        contentPanelShop.Show(false);

    }

    void EmptyContentPanelShop()
    {
        foreach (Transform element in contentPanelShopGrid.transform)
        {
            Destroy(element.gameObject);
        }
    }

    /// <summary>
    /// Public entry point to rebuild the shop list; PopulateShopList empties the grid again itself.
    /// </summary>
    public void updateShopList()
    {

        this.EmptyContentPanelShop();
        this.PopulateShopList();

    }

    /// <summary>
    /// Marks "level" as the current list and replaces the pack panel with that pack's levels.
    /// </summary>
    public void clickOnPackButton(int packId)
    {
        contentPanelToShow = "level";
        contentPanelPack.Hide(false);
        PopulateLevelList(packId);
    }

    /// <summary>
    /// Rebuilds the pack list and reports the pack opening to achievements.
    /// </summary>
    public void clickOnPackButtonAndPurchase(int packId)
    {
        EmptyContentPanelPack();
        PopulatePackList();
        GameManager.instance.achievementsOnPackOpen(true);
    }

    /// <summary>
    /// Returns from a pack's levels to the pack list.
    /// </summary>
    public void clickOnBackLevelButton()
    {
        contentPanelToShow = "pack";
        contentPanelLevel.Hide(false);
        PopulatePackList();
    }

    /// <summary>
    /// Clears and hides the level list, then moves to the shop.
    /// </summary>
    public void notEnoughCoins()
    {
        EmptyContentPanelLevel();
        contentPanelLevel.Hide(false);
        clickOnShop();
    }

    /// <summary>
    /// contentPanelToShow is set before the visibility check, so a repeated click still records the
    /// section.
    /// </summary>
    public void clickOnStory()
    {

        contentPanelToShow = "pack";

        if (contentPanelPack.isVisible)
        {
            return; // We are inside, do nothing
        }

        selectionButtonStory.sprite = Resources.Load<Sprite>("Sprites/Icons/img_menu2_pics_blue");
        // The story icon is drawn blue here, and the other icons are made white only if their
        // panel was visible.
        if (contentPanelQuest.isVisible) selectionButtonQuest.sprite = Resources.Load<Sprite>("Sprites/Icons/img_menu2_quests_white");
        if (contentPanelShop.isVisible) selectionButtonShop.sprite = Resources.Load<Sprite>("Sprites/Icons/img_menu2_shop_white");

        contentPanelPack.Hide(false);
        contentPanelLevel.Hide(false);
        contentPanelQuest.Hide(false);
        contentPanelShop.Hide(false);

        PopulatePackList();

    }

    /// <summary>
    /// Until the quests tutorial is completed, opening quests queues that tutorial instead of
    /// building the list.
    /// </summary>
    public void clickOnQuest()
    {

        contentPanelToShow = "quest";

        if (contentPanelQuest.isVisible)
        {
            // A second click while the quest list is visible does nothing more.
            return; // User doesn't want to do anything (clicks twice without effect)
        }

        selectionButtonQuest.sprite = Resources.Load<Sprite>("Sprites/Icons/img_menu2_quests_blue");
        if (contentPanelPack.isVisible || contentPanelLevel.isVisible) selectionButtonStory.sprite = Resources.Load<Sprite>("Sprites/Icons/img_menu2_pics_white");
        if (contentPanelShop.isVisible) selectionButtonShop.sprite = Resources.Load<Sprite>("Sprites/Icons/img_menu2_shop_white");

        contentPanelPack.Hide(false);
        contentPanelLevel.Hide(false);
        contentPanelQuest.Hide(false);
        contentPanelShop.Hide(false);
        if (!GameManager.instance.playerIsTutorialMainMenuQuestsCompleted())
        {
            queueOfPopUpsToShow.Add("tutorialQuests");
            processQueueOfPopUps();
        }
        else
        {
            PopulateQuestList();
        }

    }

    /// <summary>
    /// All panels are hidden first so that only the shop list is built and shown.
    /// </summary>
    public void clickOnShop()
    {

        contentPanelToShow = "shop";

        if (contentPanelShop.isVisible)
        {
            return; // We are there, do nothing
        }

        selectionButtonShop.sprite = Resources.Load<Sprite>("Sprites/Icons/img_menu2_shop_blue");
        if (contentPanelQuest.isVisible) selectionButtonQuest.sprite = Resources.Load<Sprite>("Sprites/Icons/img_menu2_quests_white");
        // The story icon covers both the pack and level panels, so either being visible turns it
        // white.
        if (contentPanelPack.isVisible || contentPanelLevel.isVisible) selectionButtonStory.sprite = Resources.Load<Sprite>("Sprites/Icons/img_menu2_pics_white");

        contentPanelPack.Hide(false);
        contentPanelLevel.Hide(false);
        contentPanelQuest.Hide(false);
        contentPanelShop.Hide(false);

        PopulateShopList();

    }

    /// <summary>
    /// Only shows the not-enough-soft-currency popup.
    /// </summary>
    public void playSoftCurrencyBalanceAnimation()
    {
        noEnoughSoftCurrencyPopUp.Show(false);
    }

    /// <summary>
    /// The four Out-animation callbacks clear their grid once the panel has finished hiding.
    /// </summary>
    public void onPackOutAnimationFinished()
    {

        EmptyContentPanelPack();

    }

    public void onLevelOutAnimationFinished()
    {

        EmptyContentPanelLevel();

    }

    public void onQuestOutAnimationFinished()
    {

        EmptyContentPanelQuest();

    }

    public void onShopOutAnimationFinished()
    {

        EmptyContentPanelShop();

    }

    /// <summary>
    /// Turns the letters and soft-currency labels back on if they are inactive, then writes all
    /// three balances.
    /// </summary>
    public void updateMainMenuBalances()
    {

        if (!lettersBalance.IsActive()) lettersBalance.transform.gameObject.SetActive(true);
        if (!softCurrencyBalance.IsActive()) softCurrencyBalance.transform.gameObject.SetActive(true);

        hardCurrencyBalance.text = GameManager.instance.playerGetHardCurrencyBalance().ToString();
        softCurrencyBalance.text = GameManager.instance.playerGetSoftCurrencyBalance().ToString();
        lettersBalance.text = GameManager.instance.progressionGetNumberOfShapes().ToString();

    }

    /// <summary>
    /// Reads the shown number as the start, so an increase animates from whatever the label
    /// displays at that moment; a decrease or no change is written at once.
    /// </summary>
    void hardCurrencyBalanceUpdate()
    {
        // int.Parse throws if the label does not hold an integer.
        initialHardCurrencyBalance = int.Parse(hardCurrencyBalance.text);
        finalHardCurrencyBalance = GameManager.instance.playerGetHardCurrencyBalance();
        if (finalHardCurrencyBalance > initialHardCurrencyBalance)
        {
            initialTimeOfHardCurrencyBalanceUpdate = Time.time;
            hardCurrencyBalanceAnimation.Play("coins_balance-main_menu");
        }
        else
        {
            hardCurrencyBalance.text = finalHardCurrencyBalance.ToString();
        }
    }

    /// <summary>
    /// Soft currency is written directly with no animation.
    /// </summary>
    void softCurrencyBalanceUpdate()
    {

        softCurrencyBalance.text = GameManager.instance.playerGetSoftCurrencyBalance().ToString();

    }

    /// <summary>
    /// The first time ads become available, the ads tutorial is queued and processed; after that
    /// tutorial is completed, the button is shown only while a video is ready.
    /// </summary>
    public void enableButtonForAds()
    {
        if (!GameManager.instance.playerIsTutorialMainMenuAdsCompleted())
        {
            queueOfPopUpsToShow.Add("tutorialAds");
            processQueueOfPopUps();
        }
        else if (GameManager.instance.adsIsVideoForHardCurrencyReady())
        {
            adsButton.SetActive(true);
        }
    }

    /// <summary>
    /// Shows or hides the ads button to match whether a video is ready now.
    /// </summary>
    public void checkButtonForAds()
    {
        if (GameManager.instance.adsIsVideoForHardCurrencyReady())
        {
            adsButton.SetActive(true);
        }
        else
        {
            adsButton.SetActive(false);
        }
    }

    public void disableButtonForAds()
    {
        adsButton.SetActive(false);
    }

    /// <summary>
    /// An expiry date already in the past leaves every offer field unchanged.
    /// </summary>
    public void setOffersActive(System.DateTime expirityDate)
    {
        if (expirityDate < System.DateTime.UtcNow)
        {
            return;
        }
        offerPanel.SetActive(true);
        // Only the remaining seconds are stored. Update adds frame time to auxTimerForOffers and
        // subtracts it from this value, so auxTimerForOffers is zeroed with each new expiry.
        offersExpirityTime = (float)(expirityDate - System.DateTime.UtcNow).TotalSeconds;
        auxTimerForOffers = 0.0f;
        // Example: 7384 s remaining gives 2 h, (7384 % 3600) / 60 = 3 min and 4 s, written
        // "2:03:04"; this first write always includes the hours field.
        int hours = (int)offersExpirityTime / 3600;
        int minutes = ((int)offersExpirityTime % 3600) / 60;
        int seconds = ((int)offersExpirityTime % 3600) % 60;
        offerCountdown.text = hours.ToString() + ":" + minutes.ToString("00") + ":" + seconds.ToString("00");
        offers = true;
    }

    /// <summary>
    /// Shows the offer panel with the countdown text hidden, with no timer set.
    /// </summary>
    public void setOffersActiveFromNotification()
    {
        offerPanel.SetActive(true);
        offerCountdown.gameObject.SetActive(false);
    }

    /// <summary>
    /// Handles a notification arriving while the menu is open, using the same tutorial check as
    /// Start.
    /// </summary>
    public void onNotificationReceived()
    {
        if (GameManager.instance.notificationsIsOfferPayloadWithInfo() && !tutorial.transform.gameObject.activeSelf)
        {
            setNotification(GameManager.instance.notificationsGetOfferPayload());
        }
    }

    /// <summary>
    /// The same panel object is set up for every recognized key, so with several keys it holds the
    /// last key's values while one queue entry is added per key; unknown keys are ignored and the
    /// payload is cleared at the end.
    /// </summary>
    public void setNotification(Dictionary<string, string> payload)
    {
        foreach (var key in payload.Keys)
        {
            switch (key)
            {
                case "softCurrency":
                    notificationPanel.GetComponent<MainMenuNotificationPanel>().setUp(key, payload[key]);
                    queueOfPopUpsToShow.Add("notificationPanel");
                    break;
                case "hardCurrency":
                    notificationPanel.GetComponent<MainMenuNotificationPanel>().setUp(key, payload[key]);
                    queueOfPopUpsToShow.Add("notificationPanel");
                    break;
                case "offer":
                    notificationPanel.GetComponent<MainMenuNotificationPanel>().setUp(key, payload[key]);
                    queueOfPopUpsToShow.Add("notificationPanel");
                    // An offer notification also restarts the countdown from the store's current
                    // expiry, showing the sale icon only for a single-item offer.
                    singleItemSaleIcon.SetActive(false);
                    if (GameManager.instance.storeIsSingleItemOfferRunning())
                    {
                        singleItemSaleIcon.SetActive(true);
                        setOffersActive(GameManager.instance.storeGetSingleItemOfferExridityDate());
                    }
                    else
                    {
                        setOffersActive(GameManager.instance.storeGetOfferExridityDate());
                    }
                    break;
                case "offerPowerUp":
                    notificationPanel.GetComponent<MainMenuNotificationPanel>().setUp(key, payload[key]);
                    queueOfPopUpsToShow.Add("notificationPanel");
                    break;
                default:
                    break;
            }
        }
        GameManager.instance.notificationsClearOfferPayload();
    }

    /// <summary>
    /// Closing the notification or message panel hides it and moves the queue on to its next entry.
    /// </summary>
    public void notificationPanelClose()
    {
        notificationPanel.Hide(false);
        processQueueOfPopUps();
    }

    public void messagePanelClose()
    {
        messagePanel.Hide(false);
        processQueueOfPopUps();
    }

    /// <summary>
    /// Handles fresh remote config: it redoes the offer setup from Start, then turns a pending
    /// message payload into a queued message popup.
    /// </summary>
    public void remoteConfigUpdated()
    {
        // Single Item Sale
        singleItemSaleIcon.SetActive(false);
        if (GameManager.instance.storeIsSingleItemOfferRunning())
        {
            singleItemSaleIcon.SetActive(true);
            setOffersActive(GameManager.instance.storeGetSingleItemOfferExridityDate());
        }
        else if (GameManager.instance.storeIsOffersRunning())
        {
            setOffersActive(GameManager.instance.storeGetOfferExridityDate());
        }

        if (GameManager.instance.messageIsMessagePayloadWithInfo() && !GameManager.instance.playerIsNewPlayer())
        {
            // Messages are taken only when the tutorial object is absent or inactive; otherwise
            // the payload is kept for a later update.
            if (tutorial.gameObject == null || !tutorial.transform.gameObject.activeSelf)
            {
                Dictionary<string, string> dict = GameManager.instance.messageGetMessagePayload();
                // A payload with more than one entry is cleared and dropped without showing
                // anything.
                if (dict.Count > 1)
                {
                    GameManager.instance.messageClearMessagePayload();
                    return;
                }
                foreach (var key in dict.Keys)
                {
                    messagePanel.GetComponent<MainMenuMessagePanel>().setUp(dict[key]);
                    queueOfPopUpsToShow.Add("messagePanel");
                }
                GameManager.instance.messageClearMessagePayload();
                processQueueOfPopUps();
            }
        }
    }

    /// <summary>
    /// Nulling the field clears the daily-reward busy state before the queue is processed again.
    /// </summary>
    public void onDailyRewardClosed()
    {

        Destroy(dailyRewardPanel);
        dailyRewardPanel = null;
        processQueueOfPopUps();

    }

    /// <summary>
    /// Records the popup opening, then queues the sale panel and processes the queue.
    /// </summary>
    public void onSingleItemSaleLaunch()
    {
        GameManager.instance.submitGoogleAnalytics(false, "SingleItemSale", "Open", "MainMenu", 1);
        queueOfPopUpsToShow.Add("singleItemSale");
        processQueueOfPopUps();
    }

    /// <summary>
    /// Destroys the sale panel and moves the queue on.
    /// </summary>
    public void onSingleItemSaleClose()
    {
        Destroy(singleItemSalePanel);
        processQueueOfPopUps();
    }

    /// <summary>
    /// Shows at most one item per call; each close handler calls back here, and once both queues
    /// are empty the content list is built.
    /// </summary>
    public void processQueueOfPopUps()
    {
        if (tutorial.isTutorialPlaying())
        {
            return;
        }

        // Any quest popup already on screen is hidden before the next item is handled.
        if (questCompletedPanel != null)
        {
            questCompletedPanel.GetComponent<DoozyUI.UIElement>().Hide(false);
        }

        // Completed quests are taken in the order added and come before every string entry, one
        // per call.
        if (questCompletedList.Count > 0)
        {

            // Retrieve last quest to show
            questToShare = questCompletedList[0];
            questCompletedList.RemoveAt(0);

            if (questCompletedPanel != null)
            {
                Destroy(questCompletedPanel);
            }

            // Instance the panel (hide too, by default) and set the parent
            questCompletedPanel = Instantiate(questCompletedPanelPrefab) as GameObject;
            questCompletedPanel.transform.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform, false);

            // Set the quest in it
            questCompletedPanel.GetComponent<QuestCompletedPopUp>().setUp(questToShare);

            // The new panel is hidden with true and then shown with false, so the show starts from
            // its hidden state.
            questCompletedPanel.GetComponent<DoozyUI.UIElement>().Hide(true);

            // Achievement Sound
            if (GameManager.instance.settingGetSound())
            {
                SoundManager.SM.playAchievementSound();
            }

            questCompletedPanel.GetComponent<DoozyUI.UIElement>().Show(false);

            return;

        }

        if (queueOfPopUpsToShow.Count > 0)
        {

            // The message, notification and daily-reward panels block the queue; the entry stays
            // at the front until their close handler calls again.
            if (notificationPanel.isVisible || messagePanel.isVisible || dailyRewardPanel != null)
            {
                return; // Wait until the notification/message goes away
            }

            // Entries leave the queue in the order they were added; a key with no case is removed
            // without showing anything.
            string elementToShow = queueOfPopUpsToShow[0];
            queueOfPopUpsToShow.RemoveAt(0);

            switch (elementToShow)
            {
                case "notificationPanel":
                    notificationPanel.Show(false);
                    break;
                case "messagePanel":
                    messagePanel.Show(false);
                    break;
                case "dailyRewardPanel":
                    // Instance the panel (hide too, by default) and set the parent
                    dailyRewardPanel = Instantiate(dailyRewardPrefab) as GameObject;
                    dailyRewardPanel.transform.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform, false);

                    // Set the roulette in it
                    dailyRewardPanel.GetComponent<SharedDailyRoulette>().setUp();

                    // Shown the same way as the quest popup: hidden with true, then shown with
                    // false.
                    dailyRewardPanel.GetComponent<DoozyUI.UIElement>().Hide(true);
                    dailyRewardPanel.GetComponent<DoozyUI.UIElement>().Show(false);
                    break;

                case "tutorialQuests":
                    // Launch tutorial
                    if (tutorial != null)
                    {
                        // Each tutorial case hides the ads button and activates the tutorial
                        // object before starting its sequence.
                        adsButton.SetActive(false);
                        tutorial.transform.gameObject.SetActive(true);
                        tutorial.playMainMenuQuestsTutorial();
                    }
                    break;

                case "tutorialQuickPlay":
                    // Launch tutorial
                    if (tutorial != null)
                    {
                        adsButton.SetActive(false);
                        tutorial.transform.gameObject.SetActive(true);
                        tutorial.playMainMenuQuickPlayTutorial();
                    }
                    break;

                case "tutorialAds":
                    // Launch tutorial
                    if (tutorial != null)
                    {
                        adsButton.SetActive(false);
                        tutorial.transform.gameObject.SetActive(true);
                        tutorial.playMainMenuAdsTutorial();
                    }
                    break;

                case "singleItemSale":
                    // Instance the panel and set the parent
                    singleItemSalePanel = Instantiate(singleItemSalePrefab) as GameObject;
                    singleItemSalePanel.transform.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform, false);

                    // Set the sale in it
                    singleItemSalePanel.GetComponent<SharedSpecialSalePanel>().setUp();

                    // Marks the sale as shown so that Start does not launch it again.
                    GameManager.instance.playerSetSingleItemShown(true);
                    break;
            }

            return;
        }

        // Reached only when no tutorial plays and both queues are empty.
        PopulateScrollList();
    }

    /// <summary>
    /// Runs when a tutorial finishes: pending popups come first; otherwise the ads button is
    /// refreshed and the recorded list is rebuilt.
    /// </summary>
    public void onMainMenuFromTutorial()
    {
        if (queueOfPopUpsToShow.Count > 0 || questCompletedList.Count > 0)
        {
            this.processQueueOfPopUps();
        }
        else
        {
            // Set Button to ask for Ads
            if (GameManager.instance.adsIsVideoForHardCurrencyReady() && queueOfPopUpsToShow.Count == 0)
            {
                enableButtonForAds();
            }
            // Let's open the screen we had open -> Focus
            if (contentPanelToShow == "quest")
            {
                contentPanelPack.Hide(false);
                contentPanelLevel.Hide(false);
                contentPanelShop.Hide(false);
                PopulateQuestList();
            }
            else if (contentPanelToShow == "pack" || contentPanelToShow == "shop")
            {
                EmptyContentPanelPack();
                contentPanelLevel.Hide(false);
                contentPanelQuest.Hide(false);
                contentPanelShop.Hide(false);
                PopulatePackList();
            }
            else // contentPanelToShow == "level"
            {
                contentPanelPack.Hide(false);
                EmptyContentPanelLevel();
                contentPanelQuest.Hide(false);
                contentPanelShop.Hide(false);
                // Reopens the current level's pack using the level-ID-to-pack division used in
                // PopulateScrollList.
                clickOnPackButton(GameManager.instance.levelGetCurrentLevelID() / 1000);
            }
        }
    }

    /// <summary>
    /// Queues a completed quest and tries to show it straight away; it waits if a tutorial is
    /// playing.
    /// </summary>
    public void addQuestCompleted(Quest questParam)
    {
        questCompletedList.Add(questParam);
        this.processQueueOfPopUps();
    }

    /// <summary>
    /// Refreshes the quest badge after a reward is claimed and hides it when no unlocked quests
    /// remain.
    /// </summary>
    public void questOnRewardClaimed()
    {
        int unlockedQuestCount = GameManager.instance.questGetListUnlockedQuests().Count;
        if (unlockedQuestCount > 0)
        {
            questNotificationIcon.SetActive(true);
            questNotificationAmount.text = unlockedQuestCount.ToString();
        }
        else
        {
            questNotificationIcon.SetActive(false);
        }
    }

    public Quest getQuestShared()
    {
        return questToShare;
    }

    /// <summary>
    /// Ignored while an exit popup is already open; otherwise it is created on the Canvas and
    /// animated in.
    /// </summary>
    public void exitPopUpLaunch()
    {
        if (exitPanel != null) return;
        // Instance the panel (hide too, by default) and set the parent
        exitPanel = Instantiate(exitPanelPrefab) as GameObject;
        exitPanel.transform.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform, false);

        exitPanel.GetComponent<DoozyUI.UIElement>().Hide(true);
        exitPanel.GetComponent<DoozyUI.UIElement>().Show(false);
    }

    /// <summary>
    /// Clearing the field lets exitPopUpLaunch open the popup again later.
    /// </summary>
    public void exitPopUpClose()
    {
        Destroy(exitPanel);
        exitPanel = null;
    }

    public void notEnoughSoftCurrencyPopUpClose()
    {
        noEnoughSoftCurrencyPopUp.Hide(false);
    }

    /// <summary>
    /// Refreshes the letters count, then rebuilds the first visible list so its text is redrawn; a
    /// visible level list returns to the pack list through clickOnStory.
    /// </summary>
    public void changeLanguage()
    {
        lettersBalance.text = GameManager.instance.progressionGetNumberOfShapes().ToString();
        if (contentPanelPack.isVisible)
        {
            EmptyContentPanelPack();
            PopulatePackList();
            return;
        }
        if (contentPanelLevel.isVisible)
        {
            EmptyContentPanelLevel();
            clickOnStory();
            return;
        }
        if (contentPanelQuest.isVisible)
        {
            EmptyContentPanelQuest();
            PopulateQuestList();
            return;
        }
        if (contentPanelShop.isVisible)
        {
            EmptyContentPanelShop();
            PopulateShopList();
            return;
        }
    }

    /// <summary>
    /// The three onHelpOpen methods differ only in the topic string passed to HelpViewPopUp along
    /// with this controller.
    /// </summary>
    public void onHelpOpenQuest()
    {
        helpPanel = Instantiate(helpPanelPrefab) as GameObject;
        helpPanel.transform.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform, false);
        helpPanel.GetComponent<HelpViewPopUp>().setUp("quest", this);
    }
    public void onHelpOpenShape()
    {
        helpPanel = Instantiate(helpPanelPrefab) as GameObject;
        helpPanel.transform.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform, false);
        helpPanel.GetComponent<HelpViewPopUp>().setUp("shape", this);
    }
    public void onHelpOpenSoftCurrency()
    {
        helpPanel = Instantiate(helpPanelPrefab) as GameObject;
        helpPanel.transform.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform, false);
        helpPanel.GetComponent<HelpViewPopUp>().setUp("softCurrency", this);
    }
    /// <summary>
    /// Every help close handler destroys the popup and asks the object tagged "UIManager" to
    /// restore its screen.
    /// </summary>
    public void onHelpClosedQuest()
    {
        Destroy(helpPanel);
        helpPanel = null;
        GameObject uiManagerGameObject = GameObject.FindGameObjectWithTag("UIManager") as GameObject;
        UIManager uiManager = (UIManager)uiManagerGameObject.GetComponent(typeof(UIManager));
        uiManager.setScreenFromHelp();
    }
    public void onHelpClosedShape()
    {
        Destroy(helpPanel);
        helpPanel = null;
        GameObject uiManagerGameObject = GameObject.FindGameObjectWithTag("UIManager") as GameObject;
        UIManager uiManager = (UIManager)uiManagerGameObject.GetComponent(typeof(UIManager));
        uiManager.setScreenFromHelp();
    }
    public void onHelpClosedSoftCurrency()
    {
        Destroy(helpPanel);
        helpPanel = null;
        GameObject uiManagerGameObject = GameObject.FindGameObjectWithTag("UIManager") as GameObject;
        UIManager uiManager = (UIManager)uiManagerGameObject.GetComponent(typeof(UIManager));
        uiManager.setScreenFromHelp();
    }
    public void onHelpClosedFromBack()
    {
        Destroy(helpPanel);
        helpPanel = null;
        GameObject uiManagerGameObject = GameObject.FindGameObjectWithTag("UIManager") as GameObject;
        UIManager uiManager = (UIManager)uiManagerGameObject.GetComponent(typeof(UIManager));
        uiManager.setScreenFromHelp();
    }
}
