/*
 * Lazily creates one wrapper for IronSource interstitials. Init subscribes to the SDK's
 * interstitial events and requests the first load. OnShowInterstitial plays an ad only when one is
 * ready and tells SoundController that an ad began. The close handler loads the next ad, invokes
 * the optional callback and restores sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class InterstitialAds 
{
    static InterstitialAds instance = null;
    public static InterstitialAds Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new InterstitialAds();
            }
            return instance;
        }
    }
    public delegate void InterstitialCallBack();
    public InterstitialCallBack interstitialCallBack;
    public void Init()
    {
        // Each call subscribes the handlers again and issues another load; AdsManager.AwakeInit
        // calls it once.
        OnAddInterstitialEvent();
    }

    public void OnAddInterstitialEvent()
    {
        IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
        IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
        IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
        OnLoadInterstitial();
    }

    public void OnLoadInterstitial()
    {
        IronSource.Agent.loadInterstitial();
    }
    public void OnShowInterstitial()
    {
        // When no ad is ready nothing plays and sound stays unchanged, so no close event and no
        // interstitialCallBack follow that request.
        if (IronSource.Agent.isInterstitialReady())
        {
            IronSource.Agent.showInterstitial();
            SoundController.instance.onBgSoundBeginAds();
        }
        else
        {
        }
    }
    public bool IsInterstitialPlacementCapped(string placementName)
    {
        return IronSource.Agent.isInterstitialPlacementCapped(placementName);
    }




    void InterstitialAdLoadFailedEvent(IronSourceError error) {

    }
    void InterstitialAdShowSucceededEvent()
    {
    }
    void InterstitialAdShowFailedEvent(IronSourceError error)
    {
    }
    void InterstitialAdClickedEvent()
    {
    }
    void InterstitialAdClosedEvent()
    {
        // Loading again right after a close keeps the next ad ready; the callback runs before the
        // background sound resumes.
        this.OnLoadInterstitial();
        if (interstitialCallBack != null)
        {
            interstitialCallBack();
        }
        SoundController.instance.onBgSoundEndAds();
    }
    void InterstitialAdReadyEvent()
    {
    }

    void InterstitialAdOpenedEvent()
    {
    }
}
