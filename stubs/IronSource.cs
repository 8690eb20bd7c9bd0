// Stand-in for the IronSource ads SDK (global IronSource, IronSourceEvents, …): ready ads after init, shown as `[ads] …` lines, events on the frame loop.
using System;
using UnityEngine;

public class IronSourceError
{
    readonly int code;
    readonly string description;

    public IronSourceError(int code, string description)
    {
        this.code = code;
        this.description = description;
    }

    public override string ToString()
    {
        return code + " : " + description;
    }
}

public class IronSourcePlacement
{
    readonly string placementName;
    readonly string rewardName;
    readonly int rewardAmount;

    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    {
        this.placementName = placementName;
        this.rewardName = rewardName;
        this.rewardAmount = rewardAmount;
    }

    public string getPlacementName() { return placementName; }
    public string getRewardName() { return rewardName; }
    public int getRewardAmount() { return rewardAmount; }
}

public class IronSourceBannerSize
{
    public static readonly IronSourceBannerSize BANNER = new IronSourceBannerSize("BANNER");

    readonly string description;

    IronSourceBannerSize(string description)
    {
        this.description = description;
    }

    public override string ToString()
    {
        return description;
    }
}

// The SDK's callbacks. They arrive on the frame loop, never inside the call that caused them.
public static class IronSourceEvents
{
    // No one clicks an ad here and a banner always loads, so some events are never raised.
#pragma warning disable 0414
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdClickedEvent;

    public static event Action onInterstitialAdReadyEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action onInterstitialAdShowSucceededEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
    public static event Action onInterstitialAdClickedEvent;
    public static event Action onInterstitialAdOpenedEvent;
    public static event Action onInterstitialAdClosedEvent;

    public static event Action onBannerAdLoadedEvent;
    public static event Action<IronSourceError> onBannerAdLoadFailedEvent;
    public static event Action onBannerAdClickedEvent;
    public static event Action onBannerAdScreenPresentedEvent;
    public static event Action onBannerAdScreenDismissedEvent;
    public static event Action onBannerAdLeftApplicationEvent;
#pragma warning restore 0414

    // A new game (Engine.Reset) starts with no listeners.
    static IronSourceEvents()
    {
        Engine.ResetHooks += () =>
        {
            onRewardedVideoAdOpenedEvent = null;
            onRewardedVideoAdClosedEvent = null;
            onRewardedVideoAvailabilityChangedEvent = null;
            onRewardedVideoAdStartedEvent = null;
            onRewardedVideoAdEndedEvent = null;
            onRewardedVideoAdRewardedEvent = null;
            onRewardedVideoAdShowFailedEvent = null;
            onRewardedVideoAdClickedEvent = null;
            onInterstitialAdReadyEvent = null;
            onInterstitialAdLoadFailedEvent = null;
            onInterstitialAdShowSucceededEvent = null;
            onInterstitialAdShowFailedEvent = null;
            onInterstitialAdClickedEvent = null;
            onInterstitialAdOpenedEvent = null;
            onInterstitialAdClosedEvent = null;
            onBannerAdLoadedEvent = null;
            onBannerAdLoadFailedEvent = null;
            onBannerAdClickedEvent = null;
            onBannerAdScreenPresentedEvent = null;
            onBannerAdScreenDismissedEvent = null;
            onBannerAdLeftApplicationEvent = null;
        };
    }

    internal static void RewardedVideoAvailabilityChanged(bool available) { if (onRewardedVideoAvailabilityChangedEvent != null) onRewardedVideoAvailabilityChangedEvent(available); }
    internal static void RewardedVideoAdOpened() { if (onRewardedVideoAdOpenedEvent != null) onRewardedVideoAdOpenedEvent(); }
    internal static void RewardedVideoAdStarted() { if (onRewardedVideoAdStartedEvent != null) onRewardedVideoAdStartedEvent(); }
    internal static void RewardedVideoAdRewarded(IronSourcePlacement p) { if (onRewardedVideoAdRewardedEvent != null) onRewardedVideoAdRewardedEvent(p); }
    internal static void RewardedVideoAdEnded() { if (onRewardedVideoAdEndedEvent != null) onRewardedVideoAdEndedEvent(); }
    internal static void RewardedVideoAdClosed() { if (onRewardedVideoAdClosedEvent != null) onRewardedVideoAdClosedEvent(); }
    internal static void RewardedVideoAdShowFailed(IronSourceError e) { if (onRewardedVideoAdShowFailedEvent != null) onRewardedVideoAdShowFailedEvent(e); }

    internal static void InterstitialAdReady() { if (onInterstitialAdReadyEvent != null) onInterstitialAdReadyEvent(); }
    internal static void InterstitialAdLoadFailed(IronSourceError e) { if (onInterstitialAdLoadFailedEvent != null) onInterstitialAdLoadFailedEvent(e); }
    internal static void InterstitialAdOpened() { if (onInterstitialAdOpenedEvent != null) onInterstitialAdOpenedEvent(); }
    internal static void InterstitialAdShowSucceeded() { if (onInterstitialAdShowSucceededEvent != null) onInterstitialAdShowSucceededEvent(); }
    internal static void InterstitialAdShowFailed(IronSourceError e) { if (onInterstitialAdShowFailedEvent != null) onInterstitialAdShowFailedEvent(e); }
    internal static void InterstitialAdClosed() { if (onInterstitialAdClosedEvent != null) onInterstitialAdClosedEvent(); }

    internal static void BannerAdLoaded() { if (onBannerAdLoadedEvent != null) onBannerAdLoadedEvent(); }
}

// Once init has run, a rewarded video and an interstitial are always ready. Showing one opens it in
// the next frame and closes it AdSeconds later: rewarded video opened, started, rewarded, ended,
// closed; interstitial opened, show succeeded, closed.
public class IronSource
{
    internal const float AdSeconds = 1f;
    const string RewardedPlacement = "DefaultRewardedVideo";

    static IronSource agent = new IronSource();

    // A new game (Engine.Reset) starts with a fresh SDK: not initialised, no ad showing, no banner.
    static IronSource()
    {
        Engine.ResetHooks += () => agent = new IronSource();
    }

    public static IronSource Agent
    {
        get { return agent; }
    }

    bool initialized;
    bool adShowing;
    bool bannerShown;
    string userId;

    public void setUserId(string id)
    {
        userId = id;
    }

    public void init(string appKey)
    {
        Console.Out.WriteLine("[ads] init with app key \"" + appKey + "\"");
        bool wasInitialized = initialized;
        initialized = true;
        if (!wasInitialized)
        {
            ServiceRunner.After(0f, () => IronSourceEvents.RewardedVideoAvailabilityChanged(true));
        }
    }

    public void validateIntegration()
    {
        Console.Out.WriteLine("[ads] integration valid (user " + userId + ")");
    }

    // There is no network here, so there is nothing to track.
    public void shouldTrackNetworkState(bool track)
    {
    }

    public bool isRewardedVideoAvailable()
    {
        return initialized && !adShowing;
    }

    public IronSourcePlacement getPlacementInfo(string placementName)
    {
        return new IronSourcePlacement(placementName, "Hint", 1);
    }

    public void showRewardedVideo()
    {
        if (!isRewardedVideoAvailable())
        {
            ServiceRunner.After(0f, () => IronSourceEvents.RewardedVideoAdShowFailed(new IronSourceError(509, "No ads to show")));
            return;
        }
        adShowing = true;
        Console.Out.WriteLine("[ads] rewarded video playing");
        ServiceRunner.After(0f, () =>
        {
            IronSourceEvents.RewardedVideoAdOpened();
            IronSourceEvents.RewardedVideoAdStarted();
        });
        ServiceRunner.After(AdSeconds, () =>
        {
            adShowing = false;
            Console.Out.WriteLine("[ads] rewarded video watched, reward granted");
            IronSourceEvents.RewardedVideoAdRewarded(new IronSourcePlacement(RewardedPlacement, "Hint", 1));
            IronSourceEvents.RewardedVideoAdEnded();
            IronSourceEvents.RewardedVideoAdClosed();
        });
    }

    public void loadInterstitial()
    {
        if (!initialized)
        {
            ServiceRunner.After(0f, () => IronSourceEvents.InterstitialAdLoadFailed(new IronSourceError(510, "Not initialized")));
            return;
        }
        ServiceRunner.After(0f, IronSourceEvents.InterstitialAdReady);
    }

    public bool isInterstitialReady()
    {
        return initialized && !adShowing;
    }

    public bool isInterstitialPlacementCapped(string placementName)
    {
        return false;
    }

    public void showInterstitial()
    {
        if (!isInterstitialReady())
        {
            ServiceRunner.After(0f, () => IronSourceEvents.InterstitialAdShowFailed(new IronSourceError(509, "No ads to show")));
            return;
        }
        adShowing = true;
        Console.Out.WriteLine("[ads] interstitial showing");
        ServiceRunner.After(0f, () =>
        {
            IronSourceEvents.InterstitialAdOpened();
            IronSourceEvents.InterstitialAdShowSucceeded();
        });
        ServiceRunner.After(AdSeconds, () =>
        {
            adShowing = false;
            Console.Out.WriteLine("[ads] interstitial closed");
            IronSourceEvents.InterstitialAdClosed();
        });
    }

    // The position is the game's own IronSourceBannerPosition (declared in src/, which this assembly
    // cannot see), taken as any enum.
    public void loadBanner(IronSourceBannerSize size, Enum position)
    {
        if (!bannerShown)
        {
            bannerShown = true;
            Console.Out.WriteLine("[ads] banner " + size + " shown at " + position);
        }
        ServiceRunner.After(0f, IronSourceEvents.BannerAdLoaded);
    }

    public void hideBanner()
    {
        bannerShown = false;
        Console.Out.WriteLine("[ads] banner hidden");
    }
}
