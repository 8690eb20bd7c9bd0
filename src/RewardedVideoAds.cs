/*
 * Lazily creates one wrapper for IronSource rewarded videos. Init subscribes to the SDK's
 * rewarded-video events, and OnShowRewardedVideo plays an ad when one is available and otherwise
 * shows a Remind message. Opening an ad tells SoundController that an ad began. The rewarded event
 * sets a flag, and the closed event fires rewardedCallBack only when that flag is set, then clears
 * it and restores sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardedVideoAds
{
    static RewardedVideoAds instance = null;
    public static RewardedVideoAds Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new RewardedVideoAds();
            }
            return instance;
        }
    }
    public delegate void RewardedCallBack();
    public RewardedCallBack rewardedCallBack;
    public bool isTrueRewarded;
    public void Init()
    {
        // Subscribes on every call, so each further Init makes each handler run once more;
        // AdsManager.AwakeInit calls it once.
        AddRewardedVideoEvent();
    }
    void AddRewardedVideoEvent()
    {
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
        IronSourceEvents.onRewardedVideoAdClickedEvent += RewardedVideoAdClickedEvent;
    }

    private void RewardedVideoAdClickedEvent(IronSourcePlacement placement)
    {
    }

    public void OnShouldTrackNetworkState(bool IsTrue)
    {
        IronSource.Agent.shouldTrackNetworkState(IsTrue);
    }

    /// <summary>
    /// 判断是否可以播放广告
    /// </summary>
    /// <returns></returns>
    public bool IsRewardedVideoAvailable()
    {
        return IronSource.Agent.isRewardedVideoAvailable();
    }
    /// <summary>
    /// 开启视频广告
    /// </summary>
    public void OnShowRewardedVideo()
    {
        if (IsRewardedVideoAvailable())
        {
            IronSource.Agent.showRewardedVideo();
            // Both branches show a Remind message, keyed LG_004 after the show request or LG_005
            // when no ad is available.
            Remind.Instance.onRemindShow("LG_004");
        }
        else
        {
            Remind.Instance.onRemindShow("LG_005");
            
        }
    }

    /// <summary>
    /// 获取判断的细节
    /// </summary>
    /// <param name="placementName"></param>
    public void OnGetPlacement(string placementName)
    {
        IronSourcePlacement ironSourcePlacement = IronSource.Agent.getPlacementInfo(placementName);

        if (ironSourcePlacement != null)
        {
            string rewardName = ironSourcePlacement.getRewardName();
            int rewardAmount = ironSourcePlacement.getRewardAmount();
        }
    }
    /// <summary>
    /// The rewarded event sets this and the close reads it, so the reward callback waits until the
    /// ad is dismissed; an ad closed without a rewarded event fires no callback.
    /// </summary>
    bool IsRewardedPlaying;
    void RewardedVideoAdOpenedEvent()
    {
        SoundController.instance.onBgSoundBeginAds();
    }


    void RewardedVideoAdClosedEvent()
    {
        // For example, watching through to the reward and then closing runs the callback once and
        // resets the flag, and closing with no reward event runs nothing.
        if (this.IsRewardedPlaying)
        {
            if (rewardedCallBack != null)
            {
                rewardedCallBack();
            }
            this.IsRewardedPlaying = false;
        }
        // Sound is restored on every close, whether the ad rewarded or not.
        SoundController.instance.onBgSoundEndAds();

    }

    void RewardedVideoAvailabilityChangedEvent(bool available)
    {
        if (available)
        {
        }
    }
    void RewardedVideoAdStartedEvent()
    {
    }

    void RewardedVideoAdEndedEvent()
    {
    }
    void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
    {
        placement.getPlacementName();
        placement.getRewardName();
        placement.getRewardAmount();
        IsRewardedPlaying = true;
    }
    void RewardedVideoAdShowFailedEvent(IronSourceError error)
    {
    }


}
