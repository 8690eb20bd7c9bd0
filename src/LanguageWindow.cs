/*
 * Shows a language picker popup whose buttons under "go" switch LanguageController to the tapped
 * language, with the active one highlighted in yellow. An opening tween plays on enable, and
 * tapping the background plays a closing tween that ends by hiding the window.
 */
using MivoVik.View;
using UnityEngine;
using UnityEngine.UI;

public class LanguageWindow : BaseWindow {
    private Transform mLanguageRoot;
    private Button btnBg;

    public LanguageWindow() {
        mResident = false;
        mResName = "Window/LanguageWinodw";
    }

    public override void Init() {
        EventCenter.AddListener(EGameEvent.eUI_LanguageWindow_Show, Show);
        EventCenter.AddListener(EGameEvent.eUI_LanguageWindow_Hide, Hide);
    }

    public override void OnDisable() { }

    public override void OnEnable() {
        GameTween.Instance.onLanguageTweenBegin(mRoot);
    }

    public override void Release() {
        EventCenter.RemoveListener(EGameEvent.eUI_LanguageWindow_Show, Show);
        EventCenter.RemoveListener(EGameEvent.eUI_LanguageWindow_Hide, Hide);
    }

    protected override void InitWidget() {
        mLanguageRoot = mRoot.Find("go");
        btnBg = mRoot.Find("bg").GetComponent<Button>();
        btnBg.onClick.AddListener(() => {
            // Disabling the background button stops a second tap from starting another closing
            // tween.
            btnBg.enabled = false;
            onHide();
        });

        string currKeyName = LanguageController.instance.LGKING;
        Text mCurrentLb = null;
        for (int i = 0; i < mLanguageRoot.childCount; i++) {
            var btn = mLanguageRoot.GetChild(i).GetComponent<Button>();
            // Only children whose name appears in LGkindList get a handler, and the child matching
            // LGKING starts highlighted.
            if (LanguageController.instance.LGkindList.Contains(btn.name)) {
                if (btn.name.Equals(currKeyName)) {
                    mCurrentLb = btn.gameObject.GetComponent<Text>(); // 初始化离开时的值
                    mCurrentLb.color = Color.yellow;
                }

                // mCurrentLb is a single variable shared by every handler, so each tap whitens the
                // previous selection before highlighting its own label. btn is declared inside the
                // loop, so each handler keeps its own button.
                btn.onClick.AddListener(() => {
                    mCurrentLb.color = Color.white;
                    LanguageController.instance.OnChangeLGNameKey(btn.name);
                    mCurrentLb = btn.gameObject.GetComponent<Text>();
                    mCurrentLb.color = Color.yellow;
                });
            }
        }
    }

    private void onHide() {
        // Hide is passed as the tween's callback.
        GameTween.Instance.onLanguageTweenEnd(mRoot, Hide);
    }

    protected override void OnAddListener() {
    }

    protected override void OnRemoveListener() { }

    protected override void ReleaseWidget() { }
}
