// Stand-in for the IronSource ads SDK: no network; a rewarded video is always ready and an interstitial is ready
// once loaded. Showing one raises its events at once, in the SDK's order.
using System;

public class IronSourceError
{
    string description;
    public IronSourceError(string description) { this.description = description; }
    public string getDescription() { return description; }
}

public class IronSourcePlacement { }

public class IronSourceAdUnits
{
    public static string REWARDED_VIDEO { get { return "rewardedvideo"; } }
    public static string INTERSTITIAL { get { return "interstitial"; } }
}

public class IronSourceEvents
{
    public static Action onInterstitialAdReadyEvent, onInterstitialAdShowSucceededEvent, onInterstitialAdClickedEvent,
        onInterstitialAdOpenedEvent, onInterstitialAdClosedEvent, onInterstitialAdRewardedEvent,
        onRewardedVideoAdOpenedEvent, onRewardedVideoAdClosedEvent, onRewardedVideoAdStartedEvent, onRewardedVideoAdEndedEvent;
    public static Action<IronSourceError> onInterstitialAdLoadFailedEvent, onInterstitialAdShowFailedEvent, onRewardedVideoAdShowFailedEvent;
    public static Action<IronSourcePlacement> onRewardedVideoAdClickedEvent, onRewardedVideoAdRewardedEvent;
    public static Action<bool> onRewardedVideoAvailabilityChangedEvent;

    // For a host "restart": forget every handler, as a new process would.
    public static void Reset()
    {
        onInterstitialAdReadyEvent = onInterstitialAdShowSucceededEvent = onInterstitialAdClickedEvent = onInterstitialAdOpenedEvent =
            onInterstitialAdClosedEvent = onInterstitialAdRewardedEvent = onRewardedVideoAdOpenedEvent = onRewardedVideoAdClosedEvent =
            onRewardedVideoAdStartedEvent = onRewardedVideoAdEndedEvent = null;
        onInterstitialAdLoadFailedEvent = onInterstitialAdShowFailedEvent = onRewardedVideoAdShowFailedEvent = null;
        onRewardedVideoAdClickedEvent = onRewardedVideoAdRewardedEvent = null;
        onRewardedVideoAvailabilityChangedEvent = null;
        IronSource.Reset();
    }
}

public class IronSource
{
    static IronSource agent = new IronSource();
    public static IronSource Agent { get { return agent; } }

    bool interstitialLoaded;

    internal static void Reset() { agent = new IronSource(); }

    public void onApplicationPause(bool pause) { }
    public void setUserId(string userId) { }
    /// <summary>
    /// Does nothing, and nothing here raises onRewardedVideoAvailabilityChangedEvent, whereas the
    /// SDK starts loading ads after init and raises that event as rewarded video availability
    /// changes.
    /// </summary>
    public void init(string appKey, params string[] adUnits) { }
    public void validateIntegration() { }

    public void loadInterstitial()
    {
        interstitialLoaded = true;
        IronSourceEvents.onInterstitialAdReadyEvent?.Invoke();
    }

    public bool isInterstitialReady() { return interstitialLoaded; }

    public void showInterstitial()
    {
        if (!interstitialLoaded) {
            IronSourceEvents.onInterstitialAdShowFailedEvent?.Invoke(new IronSourceError("No ads to show"));
            return;
        }
        interstitialLoaded = false;
        UnityEngine.Debug.Log("IronSource: interstitial shown");
        IronSourceEvents.onInterstitialAdOpenedEvent?.Invoke();
        IronSourceEvents.onInterstitialAdShowSucceededEvent?.Invoke();
        IronSourceEvents.onInterstitialAdClosedEvent?.Invoke();
    }

    public bool isRewardedVideoAvailable() { return true; }

    public void showRewardedVideo()
    {
        UnityEngine.Debug.Log("IronSource: rewarded video shown");
        IronSourceEvents.onRewardedVideoAdOpenedEvent?.Invoke();
        IronSourceEvents.onRewardedVideoAdStartedEvent?.Invoke();
        IronSourceEvents.onRewardedVideoAdEndedEvent?.Invoke();
        IronSourceEvents.onRewardedVideoAdRewardedEvent?.Invoke(new IronSourcePlacement());
        IronSourceEvents.onRewardedVideoAdClosedEvent?.Invoke();
    }
}
