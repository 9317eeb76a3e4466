/*
 * Connects the game to Firebase and Unity RemoteSettings: it checks Firebase's native
 * dependencies, turns on analytics, fetches remote config, and routes each value by its key prefix
 * to the matching GameManager update method, and it also manages push-notification handlers and
 * topics. The constructor applies RemoteSettings values at once and again on every RemoteSettings
 * update. The init coroutine waits for the dependency check and then calls InitializeFirebase,
 * which either starts a remote-config fetch or sends a new player straight on to setup.
 * dependencyStatus gates analytics, fetching and notifications, and initialCouroutineReady is the
 * flag the coroutine polls.
 */
using System;
using System.Threading.Tasks;
using Firebase;
using Firebase.Extensions;
using Firebase.Analytics;
using Fabric.Crashlytics;
using UnityEngine;
using System.Collections.Generic;
using Firebase.RemoteConfig;
using Firebase.Messaging;
using UnityEngine.SceneManagement;
using System.Collections;

public class ServerFirebase
{
    /// <summary>
    /// Only init's wait loop reads this; the dependency-check continuation, the catch around that
    /// check, InitializeFirebase's fallback and the fetch path set it to true, and nothing sets it
    /// back to false after the constructor.
    /// </summary>
    private bool initialCouroutineReady = false;
    /// <summary>
    /// Starts as UnavailableOther and changes only when the dependency check finishes without fault
    /// or cancel. Amazon builds skip the check, so there it stays unavailable and analytics,
    /// fetching and notification registration are skipped.
    /// </summary>
    private Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;

    public delegate void OnRemoteConfigUpdated();
    /// <summary>
    /// Static, so handlers attached here are shared by all instances; it is raised after both the
    /// Firebase fetch path and the RemoteSettings path, but only while the active scene is
    /// MainMenu.
    /// </summary>
    public static event OnRemoteConfigUpdated remoteConfigUpdated;

    /// <summary>
    /// Requires GameManager.instance to exist already; the new-player "Start" event sent here pairs
    /// with the "Complete" event in continueNewPlayerUpdatedConfig.
    /// </summary>
    public ServerFirebase()
    {
        // Subscribing before the first call below means later RemoteSettings refreshes also reach
        // GameManager; this class never removes the subscription.
        RemoteSettings.Updated += handleRemoteUpdate;
        initialCouroutineReady = false;

        if (GameManager.instance.playerIsNewPlayer())
        {
            GameManager.instance.submitGoogleAnalytics(false, "Loading", "NewPlayer", "Start", 1);
        }

        // Applies whatever RemoteSettings holds at construction, so GameManager has those values
        // before init can run.
        handleRemoteUpdate();
    }

    /// <summary>
    /// Must be driven as a coroutine, for example through StartCoroutine, because it yields while
    /// waiting; once the wait ends, both branches below call InitializeFirebase.
    /// </summary>
    public IEnumerator init()
    {
        // Try to load on not Amazon version...
        if (GameManager.PLATFORM != "amazon")
        {
            // Only a synchronous throw while starting the check reaches the catch; errors inside
            // the continuation do not. The wait loop sits outside the try because C# doesn't allow
            // yield return inside a try block that has a catch.
            try
            {
                // The continuation may run off the main thread. It only writes the status and the
                // flag, and init polls that flag from the coroutine. A faulted or canceled check
                // leaves the status unavailable.
                FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
                {
                    if (!task.IsFaulted && !task.IsCanceled)
                    {
                        dependencyStatus = task.Result;
                    }

                    initialCouroutineReady = true;
                });
            }
            catch
            {
                // Releasing the flag lets the loop below end at once; the status stays
                // unavailable, so InitializeFirebase then takes its fallback branch.
                initialCouroutineReady = true;

                if (GameManager.instance.playerIsNewPlayer())
                {
                    continueNewPlayerUpdatedConfig();
                }
            }

            // We wait until the initialCouroutineReady flag has been set to true
            while (initialCouroutineReady == false)
            {
                GameManager.instance.debugEvents("Server: Coroutine yield");

                // Polls twice a second, so the coroutine notices the flag up to about half a
                // second after it is set.
                yield return new WaitForSeconds(0.5f);
            }    
        }

        // Now determine what to do next base on platform availability
        if (dependencyStatus != Firebase.DependencyStatus.Available)
        {
            if (GameManager.instance.playerIsNewPlayer())
            {
                GameManager.instance.submitGoogleAnalytics(false, "Platform", GameManager.PLATFORM, "Firebase not available", 1);
            }

            GameManager.instance.debugEvents("Server: Dependency unavailable for this platform");

            // InitializeFirebase repeats the status check itself; these two branches differ only
            // in the analytics event and the debug log.
            InitializeFirebase();
        }
        else
        {
            if (GameManager.instance.playerIsNewPlayer())
            {
                GameManager.instance.submitGoogleAnalytics(false, "Platform", GameManager.PLATFORM, "Firebase available", 1);
            }

            GameManager.instance.debugEvents("Server: No problem with dependencies");

            InitializeFirebase();
        }
    }

    /// <summary>
    /// Attaches the handlers only when the notification setting is on. C# events keep duplicates,
    /// so calling both this and notificationsRegister leaves each handler attached twice, and each
    /// removal detaches just one copy.
    /// </summary>
    public void enable()
    {
        if (GameManager.instance.settingGetNotifications())
        {
            FirebaseMessaging.MessageReceived += notificationsOnMessageReceived;
            FirebaseMessaging.TokenReceived += notificationsOnTokenReceived;
        }
    }

    /// <summary>
    /// The setting is read again at call time, so if it was switched off after enable ran, the
    /// handlers stay attached.
    /// </summary>
    public void disable()
    {
        if (GameManager.instance.settingGetNotifications())
        {
            FirebaseMessaging.MessageReceived -= notificationsOnMessageReceived;
            FirebaseMessaging.TokenReceived -= notificationsOnTokenReceived;
        }
    }

    /// <summary>
    /// When available, turns on analytics collection, tags it with the player ID and starts the
    /// asynchronous fetch, whose callback later hands a new player on to setup. Otherwise remote
    /// config is skipped and a new player goes to setup at once.
    /// </summary>
    private void InitializeFirebase()
	{
		if (dependencyStatus == Firebase.DependencyStatus.Available)
		{
            FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);

            FirebaseAnalytics.SetUserId(GameManager.instance.playerGetPlayerID());

            remoteConfigFetchData();
		}
		else
		{
            initialCouroutineReady = true;

            if (GameManager.instance.playerIsNewPlayer())
            {
                continueNewPlayerUpdatedConfig();
            }
        }
    }

    public bool isFirebaseAvailable()
    {
        return dependencyStatus == Firebase.DependencyStatus.Available;
    }

    public void remoteConfigFetchData()
    {
        GameManager.instance.debugEvents("Server: Fetching data...");

        // A zero cache expiration asks for fresh values on each call instead of reusing a cached
        // fetch. ContinueWithOnMainThread runs the callback on Unity's main thread, so it can call
        // into GameManager and the scene APIs.
        FirebaseRemoteConfig.FetchAsync(System.TimeSpan.Zero).ContinueWithOnMainThread(remoteConfigFetchComplete);
    }

    // This will be invoked when the FetchAsync has completed
    public void remoteConfigFetchComplete(Task fetchTask)
    {
        // Set before any branch, so every outcome leaves the flag released. Canceled and faulted
        // fetches return early, so activation and routing run only for a task that completed
        // normally.
        initialCouroutineReady = true;

        if (fetchTask.IsCanceled)
        {
            GameManager.instance.debugEvents("Server: Fetch canceled.");

            if (GameManager.instance.playerIsNewPlayer())
            {
                continueNewPlayerUpdatedConfig();
            }

            return;
        }
        else if (fetchTask.IsFaulted)
        {
            GameManager.instance.debugEvents("Server: Fetch encountered an error.");

            if (GameManager.instance.playerIsNewPlayer())
            {
                continueNewPlayerUpdatedConfig();
            }

            return;
        }
        else if (fetchTask.IsCompleted)
        {
            GameManager.instance.debugEvents("Server: Fetch completed successfully!");
        }

        // A completed task is not enough: LastFetchStatus decides whether values are activated,
        // and every status other than Success only hands a new player on to setup.
        var info = FirebaseRemoteConfig.Info;
        switch (info.LastFetchStatus)
        {
            case LastFetchStatus.Success:
                // Fetched values take effect only once activated, so this must come before
                // remoteConfigProcessFetch, which reads them through GetValue.
                FirebaseRemoteConfig.ActivateFetched();

                remoteConfigProcessFetch();

                GameManager.instance.debugEvents("Server: Remote data loaded and ready.");
                break;
            case LastFetchStatus.Failure:
                // Only Error and Throttled are logged; any other reason falls through silently to
                // the new-player step below.
                switch (info.LastFetchFailureReason)
                {
                    case FetchFailureReason.Error:
                        GameManager.instance.debugEvents("Server: Fetch failed for unknown reason");
                        break;
                    case FetchFailureReason.Throttled:
                        GameManager.instance.debugEvents("Server: Fetch throttled until");
                        break;
                }

                if (GameManager.instance.playerIsNewPlayer())
                {
                    continueNewPlayerUpdatedConfig();
                }

                break;
            case LastFetchStatus.Pending:
                GameManager.instance.debugEvents("Server: Latest Fetch call still pending.");

                if (GameManager.instance.playerIsNewPlayer())
                {
                    continueNewPlayerUpdatedConfig();
                }

                break;
            default:
                if (GameManager.instance.playerIsNewPlayer())
                {
                    continueNewPlayerUpdatedConfig();
                }

                break;
        }
    }

    /// <summary>
    /// Routes activated Firebase values by key prefix one group at a time, sending each group to
    /// its GameManager method only if it holds at least one non-empty value. Test_ keys go to
    /// analytics, version_ keys to ZPlayerPrefs, and newPlayer_ keys are read only for a new
    /// player. It ends by handing a new player on to setup unless the newPlayer_ group already did,
    /// then raises remoteConfigUpdated on the main menu.
    /// </summary>
    private void remoteConfigProcessFetch()
    {
        // One dictionary is cleared and refilled for every group, so a GameManager method that
        // keeps the reference it receives would see its contents replaced by the next group.
        Dictionary<string, string> newValues = new Dictionary<string, string>();

        IEnumerable<string> keys = FirebaseRemoteConfig.GetKeysByPrefix("Test_");
        // Test_ values aren't collected: each non-empty one is sent at once as an ABTest analytics
        // event and set as a Firebase user property under the same key.
        foreach (string key in keys)
        {
            if (FirebaseRemoteConfig.GetValue(key).StringValue != string.Empty)
            {                    
                GameManager.instance.submitGoogleAnalytics(false, "ABTest", key, FirebaseRemoteConfig.GetValue(key).StringValue, 1);
                GameManager.instance.submitFirebaseProperty(key, FirebaseRemoteConfig.GetValue(key).StringValue);
            }
        }

        newValues.Clear();
        keys = FirebaseRemoteConfig.GetKeysByPrefix("abtest_");
        foreach (string key in keys)
        {
            if (FirebaseRemoteConfig.GetValue(key).StringValue != string.Empty)
            {
                newValues.Add(key, FirebaseRemoteConfig.GetValue(key).StringValue);
            }
        }

        if (newValues.Count > 0)
        {
            GameManager.instance.settingUpdateValuesABTestFromServer(newValues);
        }

        // A zero value is never stored, so remote config can change a saved version but can't set
        // it back to 0.
        keys = FirebaseRemoteConfig.GetKeysByPrefix("version_");
        foreach (string key in keys)
        {
            // Only the second underscore-separated part picks the target, so "version_pack" and
            // "version_pack_2" both write the saved "version_pack" value, and a key such as
            // "version_shop" matches no case and is ignored.
            string[] idParts = key.Split('_');
            if (idParts.Length < 2)
            {
                if (GameManager.instance.playerIsNewPlayer())
                {
                    continueNewPlayerUpdatedConfig();
                }

                return;
            }

            switch (idParts[1])
            {
                case "pack":
                    if (FirebaseRemoteConfig.GetValue(key).LongValue != 0)
                    {
                        ZPlayerPrefs.SetInt("version_" + "pack", (int)FirebaseRemoteConfig.GetValue(key).LongValue);
                    }
                    break;
                case "level":
                    if (FirebaseRemoteConfig.GetValue(key).LongValue != 0)
                    {
                        ZPlayerPrefs.SetInt("version_" + "level", (int)FirebaseRemoteConfig.GetValue(key).LongValue);
                    }
                    break;
                case "quest":
                    if (FirebaseRemoteConfig.GetValue(key).LongValue != 0)
                    {
                        ZPlayerPrefs.SetInt("version_" + "quest", (int)FirebaseRemoteConfig.GetValue(key).LongValue);
                    }
                    break;
                case "storeItem":
                    if (FirebaseRemoteConfig.GetValue(key).LongValue != 0)
                    {
                        ZPlayerPrefs.SetInt("version_" + "storeItem", (int)FirebaseRemoteConfig.GetValue(key).LongValue);
                    }
                    break;
            }
        }

        newValues.Clear();
        keys = FirebaseRemoteConfig.GetKeysByPrefix("settings_");
        foreach (string key in keys)
        {
            if (FirebaseRemoteConfig.GetValue(key).StringValue != string.Empty)
            {
                newValues.Add(key, FirebaseRemoteConfig.GetValue(key).StringValue);
            }
        }

        if (newValues.Count > 0)
        {
            GameManager.instance.settingUpdateValuesFromServer(newValues);
        }

        newValues.Clear();
        // "store_" doesn't match storeItem_ keys, whose sixth character is "I"; both groups still
        // reach storeUpdateValuesFromServer, as two separate calls.
        keys = FirebaseRemoteConfig.GetKeysByPrefix("store_");
        foreach (string key in keys)
        {
            if (FirebaseRemoteConfig.GetValue(key).StringValue != string.Empty)
            {
                newValues.Add(key, FirebaseRemoteConfig.GetValue(key).StringValue);
            }
        }

        if (newValues.Count > 0)
        {
            GameManager.instance.storeUpdateValuesFromServer(newValues);
        }

        newValues.Clear();
        keys = FirebaseRemoteConfig.GetKeysByPrefix("pack_");
        foreach (string key in keys)
        {
            if (FirebaseRemoteConfig.GetValue(key).StringValue != string.Empty)
            {
                newValues.Add(key, FirebaseRemoteConfig.GetValue(key).StringValue);
            }
        }

        if (newValues.Count > 0)
        {
            GameManager.instance.packUpdateValuesFromServer(newValues);
        }

        newValues.Clear();
        keys = FirebaseRemoteConfig.GetKeysByPrefix("level_");
        foreach (string key in keys)
        {
            if (FirebaseRemoteConfig.GetValue(key).StringValue != string.Empty)
            {
                newValues.Add(key, FirebaseRemoteConfig.GetValue(key).StringValue);
            }
        }

        if (newValues.Count > 0)
        {
            GameManager.instance.levelUpdateValuesFromServer(newValues);
        }

        newValues.Clear();
        keys = FirebaseRemoteConfig.GetKeysByPrefix("quest_");
        foreach (string key in keys)
        {
            if (FirebaseRemoteConfig.GetValue(key).StringValue != string.Empty)
            {
                newValues.Add(key, FirebaseRemoteConfig.GetValue(key).StringValue);
            }
        }

        if (newValues.Count > 0)
        {
            GameManager.instance.questUpdateValuesFromServer(newValues);
        }

        newValues.Clear();
        keys = FirebaseRemoteConfig.GetKeysByPrefix("storeItem_");
        foreach (string key in keys)
        {
            if (FirebaseRemoteConfig.GetValue(key).StringValue != string.Empty)
            {
                newValues.Add(key, FirebaseRemoteConfig.GetValue(key).StringValue);
            }
        }

        if (newValues.Count > 0)
        {
            GameManager.instance.storeUpdateValuesFromServer(newValues);
        }

        newValues.Clear();
        // This prefix has no trailing underscore, so "general_message" itself and longer keys such
        // as "general_message_en" are all gathered into one payload.
        keys = FirebaseRemoteConfig.GetKeysByPrefix("general_message");
        foreach (string key in keys)
        {
            if (FirebaseRemoteConfig.GetValue(key).StringValue != string.Empty)
            {
                newValues.Add(key, FirebaseRemoteConfig.GetValue(key).StringValue);
            }
        }

        if (newValues.Count > 0)
        {
            GameManager.instance.messageMessagePayload(newValues);
        }

        bool newPlayerConfigured = false;
        if (GameManager.instance.playerIsNewPlayer())
        {
            newValues.Clear();
            // Each newPlayer_ value is itself a "key=value" assignment aimed at another prefix
            // group, parsed by remoteConfigNewPlayerConfiguration.
            keys = FirebaseRemoteConfig.GetKeysByPrefix("newPlayer_");
            foreach (string key in keys)
            {
                if (FirebaseRemoteConfig.GetValue(key).StringValue != string.Empty)
                {
                    newValues.Add(key, FirebaseRemoteConfig.GetValue(key).StringValue);
                }
            }

            if (newValues.Count > 0)
            {
                remoteConfigNewPlayerConfiguration(newValues);
                newPlayerConfigured = true;
            }
        }

        newValues.Clear();
        // Debug keys lose their "debug_" text and are sent as level values, so "debug_level_3"
        // arrives as "level_3"; Replace removes every occurrence of "debug_", not just the leading
        // one.
        keys = FirebaseRemoteConfig.GetKeysByPrefix("debug_");
        foreach (string key in keys)
        {
            if (FirebaseRemoteConfig.GetValue(key).StringValue != string.Empty)
            {
                newValues.Add(key.Replace("debug_", string.Empty), FirebaseRemoteConfig.GetValue(key).StringValue);
            }
        }

        if (newValues.Count > 0)
        {
            GameManager.instance.levelUpdateValuesFromServer(newValues);
        }

        initialCouroutineReady = true;

        // The new-player configuration above has already started player setup.
        if (GameManager.instance.playerIsNewPlayer() && !newPlayerConfigured)
        {
            continueNewPlayerUpdatedConfig();
        }

        try
        {
            // Invoking an event with no subscribers throws; that and any exception from a
            // subscriber or the scene lookup are caught and reported to Crashlytics instead of
            // ending the callback.
            if (SceneManager.GetActiveScene().name == "MainMenu")
            {
                remoteConfigUpdated();
            }
        }
        catch
        {
            Crashlytics.RecordCustomException("server", "errorRemoteConfigUpdated", "errorRemoteConfigUpdated");
        }
    }

    /// <summary>
    /// Turns newPlayer_ assignments into per-prefix groups, sends them through the same GameManager
    /// methods the regular routing uses, then hands the player on to setup. It has no abtest_,
    /// version_, general_message or debug_ group, so assignments to those prefixes are dropped.
    /// </summary>
    private void remoteConfigNewPlayerConfiguration(Dictionary<string, string> newValues)
    {
        Dictionary<string, string> newValuesSettings = new Dictionary<string, string>();
        Dictionary<string, string> newValuesStore = new Dictionary<string, string>();
        Dictionary<string, string> newValuesStoreItems = new Dictionary<string, string>();
        Dictionary<string, string> newValuesPack = new Dictionary<string, string>();
        Dictionary<string, string> newValuesLevel = new Dictionary<string, string>();
        Dictionary<string, string> newValuesQuest = new Dictionary<string, string>();

        foreach (string configKey in newValues.Keys)
        {
            // The value is split at every "=", so "settings_sound=0" gives target "settings_sound"
            // and value "0", while "a=b=c" keeps only "b"; the config key itself only serves to
            // look the value up.
            string[] pair = newValues[configKey].Split('=');
            if (pair.Length < 2)
            {
                continue;
            }

            // These checks aren't exclusive, but no target can match two of the prefixes. Two
            // entries naming the same target make Dictionary.Add throw, so targets must be unique
            // across all newPlayer_ values.
            if (pair[0].StartsWith("settings_"))
            {
                newValuesSettings.Add(pair[0], pair[1]);
            }
            if (pair[0].StartsWith("store_"))
            {
                newValuesStore.Add(pair[0], pair[1]);
            }
            if (pair[0].StartsWith("pack_"))
            {
                newValuesPack.Add(pair[0], pair[1]);
            }
            if (pair[0].StartsWith("level_"))
            {
                newValuesLevel.Add(pair[0], pair[1]);
            }
            if (pair[0].StartsWith("quest_"))
            {
                newValuesQuest.Add(pair[0], pair[1]);
            }
            if (pair[0].StartsWith("storeItem_"))
            {
                newValuesStoreItems.Add(pair[0], pair[1]);
            }
        }

        if (newValuesSettings.Count > 0)
        {
            GameManager.instance.settingUpdateValuesFromServer(newValuesSettings);
        }
        if (newValuesStore.Count > 0)
        {
            GameManager.instance.storeUpdateValuesFromServer(newValuesStore);
        }
        if (newValuesPack.Count > 0)
        {
            GameManager.instance.packUpdateValuesFromServer(newValuesPack);
        }
        if (newValuesLevel.Count > 0)
        {
            GameManager.instance.levelUpdateValuesFromServer(newValuesLevel);
        }
        if (newValuesQuest.Count > 0)
        {
            GameManager.instance.questUpdateValuesFromServer(newValuesQuest);
        }
        if (newValuesStoreItems.Count > 0)
        {
            GameManager.instance.storeUpdateValuesFromServer(newValuesStoreItems);
        }

        GameManager.instance.submitGoogleAnalytics(true, "NewPlayer", "Test", "Init", 1);

        continueNewPlayerUpdatedConfig();
    }

    /// <summary>
    /// The shared end of each new-player path: logs the "Complete" loading event and starts player
    /// setup. It has no guard of its own, so every call repeats both steps.
    /// </summary>
    private void continueNewPlayerUpdatedConfig()
    {
        GameManager.instance.submitGoogleAnalytics(false, "Loading", "NewPlayer", "Complete", 1);

        GameManager.instance.startPlayerSetupReady(false, true, false);
    }

    /// <summary>
    /// The RemoteSettings counterpart of remoteConfigProcessFetch, run at construction and on every
    /// RemoteSettings.Updated. It checks each key against every prefix in one pass, fills one
    /// dictionary per group, and sends the non-empty groups to GameManager only after the pass. It
    /// has no newPlayer_ or debug_ group.
    /// </summary>
    public void handleRemoteUpdate()
    {
        // Keys are copied into a list before iterating, and each group gets a fresh dictionary per
        // call, unlike the shared dictionary of the Firebase path.
        List<string> keys = new List<string>(RemoteSettings.GetKeys());
        Dictionary<string, string> newValuesABtest = new Dictionary<string, string>();
        Dictionary<string, string> newValuesSettings = new Dictionary<string, string>();
        Dictionary<string, string> newValuesStore = new Dictionary<string, string>();
        Dictionary<string, string> newValuesPack = new Dictionary<string, string>();
        Dictionary<string, string> newValuesLevel = new Dictionary<string, string>();
        Dictionary<string, string> newValuesQuest = new Dictionary<string, string>();
        Dictionary<string, string> newValuesStoreItems = new Dictionary<string, string>();
        Dictionary<string, string> newValuesMessage = new Dictionary<string, string>();

        foreach (string key in keys)
        {
            if (key.StartsWith("Test_"))
            {
                string value = RemoteSettings.GetString(key);

                if (value != string.Empty)
                {
                    GameManager.instance.submitGoogleAnalytics(false, "ABTest", key, value, 1);
                    GameManager.instance.submitFirebaseProperty(key, value);
                }
            }
            if (key.StartsWith("abtest_"))
            {
                string value = RemoteSettings.GetString(key);

                if (value != string.Empty)
                {
                    newValuesABtest.Add(key, value);
                }
            }
            if (key.StartsWith("version_"))
            {
                string value = RemoteSettings.GetString(key);

                if (value != string.Empty)
                {
                    // Same routing as the Firebase path, but the value arrives as a string:
                    // int.Parse throws on anything that isn't a plain integer, and a value of 0 is
                    // not stored.
                    string[] idParts = key.Split('_');
                    if (idParts.Length < 2)
                    {
                        if (GameManager.instance.playerIsNewPlayer())
                        {
                            continueNewPlayerUpdatedConfig();
                        }

                        continue;
                    }

                    switch (idParts[1])
                    {
                        case "pack":
                            if (int.Parse(value) != 0)
                            {
                                ZPlayerPrefs.SetInt("version_" + "pack", int.Parse(value));
                            }
                            break;
                        case "level":
                            if (int.Parse(value) != 0)
                            {
                                ZPlayerPrefs.SetInt("version_" + "level", int.Parse(value));
                            }
                            break;
                        case "quest":
                            if (int.Parse(value) != 0)
                            {
                                ZPlayerPrefs.SetInt("version_" + "quest", int.Parse(value));
                            }
                            break;
                        case "storeItem":
                            if (int.Parse(value) != 0)
                            {
                                ZPlayerPrefs.SetInt("version_" + "storeItem", int.Parse(value));
                            }
                            break;
                    }
                }
            }
            if (key.StartsWith("settings_"))
            {
                string value = RemoteSettings.GetString(key);

                if (value != string.Empty)
                {
                    newValuesSettings.Add(key, value);
                }
            }
            if (key.StartsWith("store_"))
            {
                string value = RemoteSettings.GetString(key);

                if (value != string.Empty)
                {
                    newValuesStore.Add(key, value);
                }
            }
            if (key.StartsWith("pack_"))
            {
                string value = RemoteSettings.GetString(key);

                if (value != string.Empty)
                {
                    newValuesPack.Add(key, value);
                }
            }
            if (key.StartsWith("level_"))
            {
                string value = RemoteSettings.GetString(key);

                if (value != string.Empty)
                {
                    newValuesLevel.Add(key, value);
                }
            }
            if (key.StartsWith("quest_"))
            {
                string value = RemoteSettings.GetString(key);

                if (value != string.Empty)
                {
                    newValuesQuest.Add(key, value);
                }
            }
            if (key.StartsWith("storeItem_"))
            {
                string value = RemoteSettings.GetString(key);

                if (value != string.Empty)
                {
                    newValuesStoreItems.Add(key, value);
                }
            }
            if (key.StartsWith("general_message"))
            {
                string value = RemoteSettings.GetString(key);

                if (value != string.Empty)
                {
                    newValuesMessage.Add(key, value);
                }
            }
        }

        // Groups go out in a fixed order: abtest_, settings_, store_, pack_, level_, quest_,
        // storeItem_, then general_message.
        if (newValuesABtest.Count > 0)
        {
            GameManager.instance.settingUpdateValuesABTestFromServer(newValuesABtest);
        }
        if (newValuesSettings.Count > 0)
        {
            GameManager.instance.settingUpdateValuesFromServer(newValuesSettings);
        }
        if (newValuesStore.Count > 0)
        {
            GameManager.instance.storeUpdateValuesFromServer(newValuesStore);
        }
        if (newValuesPack.Count > 0)
        {
            GameManager.instance.packUpdateValuesFromServer(newValuesPack);
        }
        if (newValuesLevel.Count > 0)
        {
            GameManager.instance.levelUpdateValuesFromServer(newValuesLevel);
        }
        if (newValuesQuest.Count > 0)
        {
            GameManager.instance.questUpdateValuesFromServer(newValuesQuest);
        }
        if (newValuesStoreItems.Count > 0)
        {
            GameManager.instance.storeUpdateValuesFromServer(newValuesStoreItems);
        }
        if (newValuesMessage.Count > 0)
        {
            GameManager.instance.messageMessagePayload(newValuesMessage);
        }

        try
        {
            // The constructor also calls this method, so the event can fire during construction
            // when the active scene is MainMenu.
            if (SceneManager.GetActiveScene().name == "MainMenu")
            {
                remoteConfigUpdated();
            }
        }
        catch
        {
            Crashlytics.RecordCustomException("server", "errorRemoteConfigUpdated", "errorRemoteConfigUpdated");
        }
    }

    /// <summary>
    /// Does nothing unless Firebase is available. It attaches the handlers and subscribes to a
    /// topic built from platform and current language, plus the shared all-platform topic; the
    /// subscribe tasks are not awaited.
    /// </summary>
    public void notificationsRegister()
    {
        if (dependencyStatus != Firebase.DependencyStatus.Available)
        {
            return;
        }

        FirebaseMessaging.MessageReceived += notificationsOnMessageReceived;
        FirebaseMessaging.TokenReceived += notificationsOnTokenReceived;

        string language = GameManager.instance.settingGetLanguage();

        switch (GameManager.PLATFORM)
        {
            case "amazon":
                // For platform "ios" and language "en" this subscribes to "notifications_ios_en"
                // and, below, "notifications_all_en"; a platform outside these three cases gets
                // only the all-platform topic.
                FirebaseMessaging.SubscribeAsync("notifications_amazon_" + language);
                break;
            case "ios":
                FirebaseMessaging.SubscribeAsync("notifications_ios_" + language);
                break;
            case "android":
                FirebaseMessaging.SubscribeAsync("notifications_android_" + language);
                break;
        }

        FirebaseMessaging.SubscribeAsync("notifications_all_" + language);
    }

    /// <summary>
    /// Builds the topic names from the language read now, so if the language changed since
    /// registering, the old topics stay subscribed and the current ones are unsubscribed instead.
    /// </summary>
    public void notificationsUnregister()
    {
        if (dependencyStatus != Firebase.DependencyStatus.Available)
        {
            return;
        }

        FirebaseMessaging.MessageReceived -= notificationsOnMessageReceived;
        FirebaseMessaging.TokenReceived -= notificationsOnTokenReceived;

        string language = GameManager.instance.settingGetLanguage();

        switch (GameManager.PLATFORM)
        {
            case "amazon":
                FirebaseMessaging.UnsubscribeAsync("notifications_amazon_" + language);
                break;
            case "ios":
                FirebaseMessaging.UnsubscribeAsync("notifications_ios_" + language);
                break;
            case "android":
                FirebaseMessaging.UnsubscribeAsync("notifications_android_" + language);
                break;
        }

        FirebaseMessaging.UnsubscribeAsync("notifications_all_" + language);
    }

    public void notificationsOnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        // Only messages carrying data reach GameManager; a message whose data dictionary is empty
        // is dropped here.
        if (e.Message.Data.Count > 0)
        {
            GameManager.instance.notificationsNotificationPayload(e.Message.Data);
        }
    }

    /// <summary>
    /// The token is only written to the debug log; nothing here stores or sends it.
    /// </summary>
    public void notificationsOnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        GameManager.instance.debugEvents("Received Registration Token: " + token.Token);
    }
}
