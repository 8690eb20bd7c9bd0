/*
 * Wraps IronSource banner handling in a lazily created singleton whose constructor subscribes to
 * the SDK's banner events, so the handlers are in place before the first load. Init requests a
 * standard-size banner at the bottom of the screen, a failed load requests another at once, and
 * onHideBanner hides the banner.
 */
using UnityEngine;
using UnityEngine.UI;
public class BannerAds
{
    static BannerAds instance = null;
    int num;
    public static BannerAds Instance
    {
        get
        {
            if (instance==null)
            {
                instance = new BannerAds();
            }
            return instance;
        }
    }
    public BannerAds()
    {
        // Because subscribing happens here rather than in Init, repeated Init calls add no
        // duplicate handlers, and each call only issues another load.
        AddBannerEvent();
    }

    public void Init()
    {
        LoadBanner();
    }
    private void LoadBanner()
    {   

        IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
    }

    void AddBannerEvent()
    {
        // Add Banner Events
        IronSourceEvents.onBannerAdLoadedEvent += BannerAdLoadedEvent;
        IronSourceEvents.onBannerAdLoadFailedEvent += BannerAdLoadFailedEvent;
        IronSourceEvents.onBannerAdClickedEvent += BannerAdClickedEvent;
        IronSourceEvents.onBannerAdScreenPresentedEvent += BannerAdScreenPresentedEvent;
        IronSourceEvents.onBannerAdScreenDismissedEvent += BannerAdScreenDismissedEvent;
        IronSourceEvents.onBannerAdLeftApplicationEvent += BannerAdLeftApplicationEvent;
    }

    void BannerAdLoadedEvent()
    {
    }

    void BannerAdLoadFailedEvent(IronSourceError error)
    {
        // Retries straight away with the same size and position, with no delay or attempt count
        // between tries.
        LoadBanner();
    }

    void BannerAdClickedEvent()
    {
    }

    void BannerAdScreenPresentedEvent()
    {
    }

    void BannerAdScreenDismissedEvent()
    {
    }

    void BannerAdLeftApplicationEvent()
    {
    }

    public void onHideBanner()
    {
        IronSource.Agent.hideBanner();
    }


}
