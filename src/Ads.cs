/*
 * Wraps the IronSource SDK for a Unity game, loading and showing interstitial and rewarded video
 * ads and reporting each outcome back to GameManager. init picks a per-platform app key,
 * subscribes the handlers through enable, and then starts the SDK. Interstitial load failures set
 * a retry flag that Update polls on a timer. A counter thins out interstitials so only some calls
 * to showInterstitial show one. Before a rewarded video starts, three shared flags record which
 * reward it is for; the SDK callbacks read them, pass them to GameManager and then clear them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ads : MonoBehaviour {
    /// <summary>
    /// Replaced in init by a key chosen from GameManager.PLATFORM before it is passed to
    /// IronSource.Agent.init.
    /// </summary>
    private string appId = "IRONSOURCE_APP_KEY_DEFAULT";
    /// <summary>
    /// Seconds since the last interstitial load failure or retry, advanced every frame in Update.
    /// </summary>
    private float timeForInterstitial = 0f;
    /// <summary>
    /// Set only by the load-failure handlers and cleared by the ready event, so Update sends no
    /// retries until a load has failed.
    /// </summary>
    private bool interstitialRequestNeeded = false;
    /// <summary>
    /// At most one of these three flags is true at a time. A show method sets one, and the reward,
    /// failure and safeguard paths pass all three to GameManager and then clear them.
    /// </summary>
    private bool hardCurrencyVideo = false;
    private bool powerUpVideo = false;
    private bool doubleDailyRewardVideo = false;

    /// <summary>
    /// Position in the interstitial cycle; a show happens only when it is 0, and every real attempt
    /// advances it modulo the configured frequency.
    /// </summary>
    private int staticAdsFrequencyControl = 0;

    /// <summary>
    /// False from the video's start event until its end event; the close handler reads it to tell a
    /// finished video from one that was closed early.
    /// </summary>
    private bool rewardedVideoWatched = false;

    // EXECUTE METHODS

    void OnApplicationPause(bool isPaused) {
        // Forwards Unity's pause and resume to the SDK.
        IronSource.Agent.onApplicationPause(isPaused);
    }

    private void Update() {
        timeForInterstitial += Time.deltaTime;
        // A retry happens only after more than 10 seconds since the last load failure or retry. The
        // failure handlers and each retry reset the timer, so each retry waits a full 10 seconds.
        if (interstitialRequestNeeded && (timeForInterstitial > 10f)) {
            timeForInterstitial = 0f;
            requestInterstitial();
        }
    }


    /// <summary>
    /// Runs as a coroutine and ends after one frame. In the first session the counter starts at 1,
    /// so the first interstitial is skipped; with frequency 3 the pattern is skip, skip, show
    /// instead of show, skip, skip.
    /// </summary>
    public IEnumerator init() {
        if (GameManager.instance.playerGetNumberOfSession() <= 1) {
            staticAdsFrequencyControl = 1;
        }
        else {
            staticAdsFrequencyControl = 0;
        }
        switch (GameManager.PLATFORM) {
            case "android":
                appId = "IRONSOURCE_APP_KEY_ANDROID";
                break;
            case "amazon":
                appId = "IRONSOURCE_APP_KEY_AMAZON";
                break;
            case "ios":
                appId = "IRONSOURCE_APP_KEY_IOS";
                break;
            default:
                appId = "IRONSOURCE_APP_KEY_OTHER";
                break;
        }
        // Subscribes the handlers before the SDK is initialised, so events raised during init are
        // not missed.
        enable();

        IronSource.Agent.setUserId(GameManager.instance.playerGetPlayerID());
        IronSource.Agent.init(appId, new string[] { IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL });
        IronSource.Agent.validateIntegration();
        yield return null;
    }

    /// <summary>
    /// Each call adds every handler again, so calling it twice makes each event run its handler
    /// twice.
    /// </summary>
    public void enable() {
        IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
        IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
        IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
        // The interstitial rewarded event goes to the close handler, so it also resumes the game
        // through adsInterstitialContinue.
        IronSourceEvents.onInterstitialAdRewardedEvent += InterstitialAdClosedEvent;
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdClickedEvent += RewardedVideoAdClickedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
    }

    public void disable() {

    }

    /// <summary>
    /// Returns without logging or loading if an ad is already loaded. An exception from the load
    /// call goes through the same path as an SDK load failure, so it is retried by Update.
    /// </summary>
    public void requestInterstitial() {
        if (IronSource.Agent.isInterstitialReady()) {
            return;
        }

        GameManager.instance.debugEvents("Ads: Requesting interstitial");
        GameManager.instance.submitGoogleAnalytics(false, "Ads", "Interstitial", "Request", 1);
        try{
            IronSource.Agent.loadInterstitial();
        }
        catch {
            InterstitialAdLoadFailedEvent();
        }
    }

    /// <summary>
    /// When no ad is ready, the game resumes at once and the counter does not advance. Otherwise
    /// the counter decides: with frequency 2 and counter 0 the ad is shown and the counter becomes
    /// 1, and the next call skips and resets it to 0.
    /// </summary>
    public void showInterstitial() {
        if (!IronSource.Agent.isInterstitialReady()) {
            GameManager.instance.adsInterstitialContinue();
            return;
        }
        if (staticAdsFrequencyControl == 0) {
            try{
                IronSource.Agent.showInterstitial();
            }
            catch {
                // An exception is treated like an SDK show failure, so the game still resumes.
                InterstitialAdShowFailedEvent();
            }
            staticAdsFrequencyControl = (staticAdsFrequencyControl + 1) % GameManager.instance.settingGetStaticAdsFrequency();
        }
        else {
            staticAdsFrequencyControl = (staticAdsFrequencyControl + 1) % GameManager.instance.settingGetStaticAdsFrequency();
            GameManager.instance.adsInterstitialContinue();
        }
    }

    public bool isInterstitialReady() {
        return IronSource.Agent.isInterstitialReady();
    }

    /// <summary>
    /// In DEBUG builds the reward is granted at once without showing a video. If no video is
    /// available it returns without telling GameManager.
    /// </summary>
    public void showRewardedVideoForHardCurrency() {
        if (GameManager.DEBUG) {
            GameManager.instance.adsRewardedVideoWatched(true, false, false);
            return;
        }
        else if (!IronSource.Agent.isRewardedVideoAvailable()) {
            return;
        }
        
        GameManager.instance.debugEvents("Ads: showing rewarded");
        // The flags are set before showing so the later SDK callbacks know which reward to report.
        hardCurrencyVideo = true;
        powerUpVideo = false;
        doubleDailyRewardVideo = false;
        GameManager.instance.adsRewardedVideoStarted(hardCurrencyVideo, powerUpVideo, doubleDailyRewardVideo);
        try{
            IronSource.Agent.showRewardedVideo();
        }
        catch {
            // If showing throws, GameManager gets a failure for this reward and the flags are
            // cleared.
            RewardedVideoAdShowFailedEvent();
        }
    }

    /// <summary>
    /// Same flow as the hard-currency method, but for the power-up reward.
    /// </summary>
    public void showRewardedVideoForPowerUp() {

        if (GameManager.DEBUG) {
            GameManager.instance.adsRewardedVideoWatched(false, true, false);
            return;
        }
        else if (!IronSource.Agent.isRewardedVideoAvailable()) {
            return;
        }
        
        GameManager.instance.debugEvents("Ads: showing rewarded");
        hardCurrencyVideo = false;
        powerUpVideo = true;
        doubleDailyRewardVideo = false;
        GameManager.instance.adsRewardedVideoStarted(hardCurrencyVideo, powerUpVideo, doubleDailyRewardVideo);
        try{
            IronSource.Agent.showRewardedVideo();
        }
        catch {
            RewardedVideoAdShowFailedEvent();
        }
    }

    /// <summary>
    /// Same flow again, for doubling the daily reward.
    /// </summary>
    public void showRewardedVideoForDoubleDailyReward() {

        if (GameManager.DEBUG) {
            GameManager.instance.adsRewardedVideoWatched(false, false, true);
            return;
        }
        else if (!IronSource.Agent.isRewardedVideoAvailable()) {
            return;
        }
        
        GameManager.instance.debugEvents("Ads: showing rewarded");
        hardCurrencyVideo = false;
        powerUpVideo = false;
        doubleDailyRewardVideo = true;
        GameManager.instance.adsRewardedVideoStarted(hardCurrencyVideo, powerUpVideo, doubleDailyRewardVideo);
        try{
            IronSource.Agent.showRewardedVideo();
        }
        catch {
            RewardedVideoAdShowFailedEvent();
        }
    }

    public bool isRewardedVideoReady() {
        return IronSource.Agent.isRewardedVideoAvailable();
    }


    // INTERSTITIAL CALLBACK METHODS
    private void InterstitialAdLoadFailedEvent(IronSourceError error) {
        GameManager.instance.debugEvents("Ads: Interstitial not available");
        timeForInterstitial = 0f;
        interstitialRequestNeeded = true;
    }

    private void InterstitialAdLoadFailedEvent() {
        GameManager.instance.debugEvents("Ads: Interstitial not available");
        timeForInterstitial = 0f;
        interstitialRequestNeeded = true;
    }

    private void InterstitialAdShowSucceededEvent() {
        GameManager.instance.debugEvents("Ads: Interstitial going to be shown");
        GameManager.instance.adsInterstitialWatched();
    }

    /// <summary>
    /// The error is not used; the game resumes either way.
    /// </summary>
    private void InterstitialAdShowFailedEvent(IronSourceError error) {
        GameManager.instance.debugEvents("Ads: Interstitial failed to show");
        GameManager.instance.adsInterstitialContinue();
    }

    private void InterstitialAdShowFailedEvent() {
        GameManager.instance.debugEvents("Ads: Interstitial failed to show");
        GameManager.instance.adsInterstitialContinue();
    }


    /// <summary>
    /// A click also resumes the game, without waiting for the close event.
    /// </summary>
    private void InterstitialAdClickedEvent() {
        GameManager.instance.debugEvents("Ads: Interstitial clicked");
        GameManager.instance.adsInterstitialClicked();
        GameManager.instance.adsInterstitialContinue();
    }

    private void InterstitialAdClosedEvent() {
        GameManager.instance.debugEvents("Ads: Interstitial closed");
        GameManager.instance.adsInterstitialContinue();
    }

    //Invoked when the Interstitial is Ready to shown after load function is called
    private void InterstitialAdReadyEvent() {
        GameManager.instance.debugEvents("Ads: Interstitial available");
        // Stops Update from sending further retries.
        interstitialRequestNeeded = false;
    }

    //Invoked when the Interstitial is Opened
    private void InterstitialAdOpenedEvent() {
        GameManager.instance.debugEvents("Ads: Interstitial open");
    }

    // REWARDED VIDEO CALLBACK METHODS

    private void RewardedVideoAdOpenedEvent() {
        GameManager.instance.debugEvents("Ads: Rewarded open");
    }

    private void RewardedVideoAdClosedEvent() {
        // If the close event comes before the end event, the video counts as not watched and is
        // reported as a failure with no error.
        if (!rewardedVideoWatched) {
            RewardedVideoAdShowFailedEvent(null);
        }
        GameManager.instance.debugEvents("Ads: Rewarded closed");
    }

    // Invoked when there is a change in the ad availability status.
    // @param - available - value will change to true when rewarded videos are available. 
    // You can then show the video by calling showRewardedVideo().
    // Value will change to false when no videos are available.
    private void RewardedVideoAvailabilityChangedEvent(bool available) {
        // Logged on every availability change, whether it becomes available or not.
        GameManager.instance.submitGoogleAnalytics(false, "Ads", "RewardedVideo", "Request", 1);
        if (available) {
            GameManager.instance.debugEvents("Ads: Rewarded available");
            GameManager.instance.adsSetRewardedVideoReady();
        }
        else {
            GameManager.instance.debugEvents("Ads: Rewarded not available");
        }
    }

    //Invoked when the video ad starts playing. 
    private void RewardedVideoAdStartedEvent() {
        rewardedVideoWatched = false;
        GameManager.instance.debugEvents("Ads: Rewarded starts playing");
    }

    // Invoked when the video ad finishes plating. 
    private void RewardedVideoAdEndedEvent() {
        rewardedVideoWatched = true;
        GameManager.instance.debugEvents("Ads: Rewarded end playing");
    }

    //Invoked when the user completed the video and should be rewarded. 
    //param - placement - is the placement object which contains the reward data
    private void RewardedVideoAdRewardedEvent(IronSourcePlacement placement) {
        GameManager.instance.debugEvents("Ads: Rewarded needs to give reward");
		// Reports the current flags, then clears them. If a failure arrives after this, it reports
		// all three as false.
		GameManager.instance.adsRewardedVideoWatched(hardCurrencyVideo, powerUpVideo, doubleDailyRewardVideo);
        hardCurrencyVideo = false;
        powerUpVideo = false;
        doubleDailyRewardVideo = false;
    }

    //Invoked when the RewardedVideo ad view has clicked. 
    private void RewardedVideoAdClickedEvent(IronSourcePlacement placement) {
        GameManager.instance.debugEvents("Ads: Rewarded clicked");
        GameManager.instance.adsRewardedVideoClicked();
    }

    //Invoked when the video ad fails to show or is closed before it ends.
    //param - error - contains information about the failure, may be null.
    private void RewardedVideoAdShowFailedEvent(IronSourceError error) {
        if (error != null) {
            GameManager.instance.debugEvents($"Ads: Rewarded video error {error.getDescription()}");
        }
        GameManager.instance.adsRewardedVideoFailedToWatch(hardCurrencyVideo, powerUpVideo, doubleDailyRewardVideo);
        hardCurrencyVideo = false;
        powerUpVideo = false;
        doubleDailyRewardVideo = false;
    }

    /// <summary>
    /// Used by the catch blocks in the show methods when the SDK call throws.
    /// </summary>
    private void RewardedVideoAdShowFailedEvent() {
        GameManager.instance.adsRewardedVideoFailedToWatch(hardCurrencyVideo, powerUpVideo, doubleDailyRewardVideo);
        hardCurrencyVideo = false;
        powerUpVideo = false;
        doubleDailyRewardVideo = false;
    }

    /// <summary>
    /// If a rewarded video is still pending, it is reported as failed. Otherwise an interstitial is
    /// assumed to be in progress and the game is resumed.
    /// </summary>
    public void onAdsSafeGuardActivated() {
        if (hardCurrencyVideo || powerUpVideo || doubleDailyRewardVideo) {
            GameManager.instance.adsRewardedVideoFailedToWatch(hardCurrencyVideo, powerUpVideo, doubleDailyRewardVideo);
            hardCurrencyVideo = false;
            powerUpVideo = false;
            doubleDailyRewardVideo = false;
        }
        else {
            GameManager.instance.adsInterstitialContinue();
        }
    }
}
