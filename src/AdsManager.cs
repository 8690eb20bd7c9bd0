/*
 * Lazily creates one shared front end for the IronSource SDK, which picks the app key from the
 * platform stored in UserData and forwards show requests to the rewarded, interstitial and banner
 * singletons. AwakeInit must run before any show call, because it sets the user id and initializes
 * the SDK before the rewarded and interstitial helpers subscribe to SDK events.
 */
using UnityEngine;
using UnityEngine.UI;
public class AdsManager
{
    static AdsManager instance = null;
    public static AdsManager Instance
    {
        get {
            if (instance == null)
            {
                instance = new AdsManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// 对应自己游戏 的AppKey
    /// </summary>
    string AppKey
    {
        // Android and Google Play share one key and iOS gets its own; any other platform falls
        // through with the initial value.
        get {
            string strAppKey = string.Empty;

            if (UserData.Instance.mEPlatform == EPlatform.eAndroid
                || UserData.Instance.mEPlatform == EPlatform.eGooglePlay)
            {
                strAppKey = "YOUR_ANDROID_APP_KEY";
            }
            else if (UserData.Instance.mEPlatform == EPlatform.eIos)
            {
                strAppKey = "YOUR_IOS_APP_KEY";
            }
            return strAppKey;
        }
    }

    public void AwakeInit()
    {
        IronSource.Agent.setUserId("uniqueUserId");

        IronSource.Agent.init(AppKey);

        RewardedVideoAds.Instance.Init();
        InterstitialAds.Instance.Init();
    }
    /// <summary>
    /// 播放视频广告
    /// </summary>
    public void OnShowRewardedVideo()
    {
        RewardedVideoAds.Instance.OnShowRewardedVideo();
    }
    /// <summary>
    /// 播放插屏
    /// </summary>
    public void OnShowInterstitial()
    {
        InterstitialAds.Instance.OnShowInterstitial();
    }
    /// <summary>
    /// 播放Banner
    /// </summary>
    public void OnBannerAdsShow()
    {
        // There is no separate show call for banners: Init issues loadBanner, and the first access
        // to BannerAds runs its constructor, which subscribes the banner events.
        BannerAds.Instance.Init();
    }
    public void onRewardedCallBack()
    {
        
    }
    public void onInterstitialCallBack()
    {

    }

    public void onRenzhen()
    {
        IronSource.Agent.validateIntegration();
    }



}
