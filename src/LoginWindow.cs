/*
 * Shows a logo splash whose CanvasGroup is faded on enable. The tween receives onGameLoad and Hide
 * as callbacks. onGameLoad starts ads, shows the home window, and starts music, ranking and in-app
 * purchases.
 */
using MivoVik.View;
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

public class LoginWindow : BaseWindow {
    private CanvasGroup mCanvasGroup;

    public LoginWindow() {
        mResident = false;
        mResName = "Window/LoinWindow";
    }

    public override void Init() {
        EventCenter.AddListener(EGameEvent.eUI_LoginShow, Show);
        EventCenter.AddListener(EGameEvent.eUI_LoginHide, Hide);
    }

    public void OnPlaying() {
        // Broadcasts the show event that Init wires to Show.
        EventCenter.Broadcast(EGameEvent.eUI_LoginShow);
    }

    public override void OnDisable() {
        
    }

    public override void OnEnable() {
        GameTween.Instance.onLogoAlpha(mCanvasGroup, onGameLoad, Hide);
    }

    private void onGameLoad() {
        AdsManager.Instance.AwakeInit();
        // The banner is initialized only when IsBanAds is set.
        if (UserData.Instance.IsBanAds) {
            BannerAds.Instance.Init();
        }
        EventCenter.Broadcast(EGameEvent.eUI_HomeWindow_Show);
        // Moving the root to the last sibling keeps the splash drawn above the home window that
        // was just shown.
        mRoot.SetAsLastSibling();
        SoundController.instance.onMusicPlay();
        SoundController.instance.onLightPlay();
        RankCenter.Instance.InitRank();
        InPurchase.Instance.InitPurchase();
    }

    public override void Release() {
        EventCenter.RemoveListener(EGameEvent.eUI_LoginShow, Show);
        EventCenter.RemoveListener(EGameEvent.eUI_LoginHide, Hide);
        
    }

    protected override void InitWidget() {
        mCanvasGroup = mRoot.GetComponent<CanvasGroup>();
    }

    protected override void ReleaseWidget() {
        
    }

    protected override void OnAddListener() { }
    protected override void OnRemoveListener() { }
}
