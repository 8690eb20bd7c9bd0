/*
 * Drives the in-game settings panel: a menu button expands or collapses a column of option buttons
 * through GameTween, and each option toggles a saved setting in UserData, starts a purchase, or
 * broadcasts EventCenter events to switch windows. IsOpen, IsMoving and IsBacking together gate
 * the toggle, so presses made while an animation runs are ignored. The field dic carries the
 * items' rest positions between the expand and collapse tweens. Init and Release pair the listener
 * for eUI_SettingWindow_OpenClose, which the navigation buttons broadcast to collapse the panel.
 * WindowManager, further down, holds one instance of each window keyed by EWindowType.
 */
using System.Collections.Generic;
using UnityEngine;
using MivoVik;
using MivoVik.View;
using UnityEngine.UI;
/// <summary>
/// 界面声音关闭打开
/// </summary>
public class SettingWindow : BaseWindow {
    /// <summary>
    /// True only after an expand tween finishes, and false again after a collapse finishes;
    /// OpenCloseSetting reads it to pick the direction.
    /// </summary>
    bool IsOpen = false;
    private Transform mTfItemlist;
    private Transform tfItem;
    private Transform mSettingHand;
    private Button btnBack;
    /// <summary>
    /// Full-screen background listener; a click on it runs the same toggle as the menu button.
    /// </summary>
    private UIEventListener btnBackGround;

    private Button btnHome;
    private Button btnLevelOut;
    private Button btnLevelIn;
    private Button btnSound;
    private Button btnMusic;
    private Button btnLight;
    private Button btnLanguage;
    private Button btnBuy;
    private Transform tfBuy;
    private Button btnBuyPrompt10;
    private Button btnBuyAds;
    private Button btnBuyPromptAndads;
    private Button btnRestoreBuy;
    bool IsRemoveBuy;
    private Button btnRank;
    private Button btnReplay;

    /// <summary>
    /// Index 0 is the dim off color and index 1 the bright on color; the toggles use index 0 for a
    /// stored -1 and index 1 for anything else.
    /// </summary>
    Color[] mSoundMusicColor = new Color[2]
    {
        new Color(60/255f, 80/255f, 80/255f,1),  
        new Color(184/255f, 255/255f, 231/255f,1) };

    /// <summary>
    /// Only sets BaseWindow's resident flag and resource name; widget lookup happens in InitWidget.
    /// </summary>
    public SettingWindow() {
        mResident = true;
        mResName = "Window/SettingWindow";
    }
    void BtnBackGround_OnPointerClick(GameObject go) {
    }
    /// <summary>
    /// Looks up each widget by child path under mRoot, wires each button to its handler, and paints
    /// the sound, music and light buttons from their saved state; a missing child makes Find return
    /// null and the next call on it throw.
    /// </summary>
    protected override void InitWidget() {
        mTfItemlist = mRoot.Find("itemList");
        tfItem = mTfItemlist.Find("item");
        mSettingHand = mTfItemlist.Find("go-Hand");
        btnBack = mTfItemlist.Find("btn-menu").GetComponent<Button>();
        btnBackGround = mRoot.Find("bt_backGround").GetComponent<UIEventListener>();

        // The menu button and the background both feed OpenCloseSetting, so either one expands or
        // collapses the panel.
        btnBack.onClick.AddListener(OpenCloseSetting);
        btnBackGround.onPointerClick += OnCloseSetting;

        //  1
        btnHome = tfItem.Find("Home").GetComponent<Button>();
        btnHome.onClick.AddListener(onBtnHome);

        btnLevelOut = tfItem.Find("LevelOut").GetComponent<Button>();
        btnLevelOut.onClick.AddListener(onBtnLevelOut);

        btnLevelIn = tfItem.Find("Levelin").GetComponent<Button>();
        btnLevelIn.onClick.AddListener(onBtnLevelIn);

        btnSound = tfItem.Find("Sound").GetComponent<Button>();
        btnSound.onClick.AddListener(onBtnSound);

        btnMusic = tfItem.Find("Music").GetComponent<Button>();
        btnMusic.onClick.AddListener(onBtnMusic);

        btnLight = tfItem.Find("Light").GetComponent<Button>();
        btnLight.onClick.AddListener(onBtnLight);

        btnLanguage = tfItem.Find("Language").GetComponent<Button>();
        btnLanguage.onClick.AddListener(onBtnLanguage);


        btnBuy = tfItem.Find("Buy").GetComponent<Button>();
        btnBuy.onClick.AddListener(onBtnBuy);
        // tfBuy is the purchase sub-panel; moveBackFinished hides it and scales it to zero, and
        // onBtnBuy reopens it.
        tfBuy = btnBuy.transform.Find("buy");
        btnBuy.gameObject.GetComponent<Image>().color = mSoundMusicColor[0];
        btnBuyPrompt10 = tfBuy.Find("btn-prompt10").GetComponent<Button>();
        btnBuyPrompt10.onClick.AddListener(onBtnBuyPrompt10);
        btnBuyAds = tfBuy.Find("btn-ads").GetComponent<Button>();
        btnBuyAds.onClick.AddListener(onBtnBuyAds);
        btnBuyPromptAndads = tfBuy.Find("btn-promptAndads").GetComponent<Button>();
        btnBuyPromptAndads.onClick.AddListener(onBtnBuyPromptAndAds);
        btnRestoreBuy = tfBuy.Find("btn-restoreBuy").GetComponent<Button>();
        btnRestoreBuy.onClick.AddListener(onBtnRestoreBuy);

        btnRank = tfItem.Find("Rank").GetComponent<Button>();
        btnRank.onClick.AddListener(onBtnRank);

        btnReplay = tfItem.Find("Replay").GetComponent<Button>();
        btnReplay.onClick.AddListener(onBtnReplayMainGame);

        // 2声音
        int soundState = UserData.Instance.GetSound() == -1 ? 0 : 1;
        btnSound.gameObject.GetComponent<Image>().color = mSoundMusicColor[soundState];

        //3、音乐
        int musicState = UserData.Instance.GetMusic() == -1 ? 0 : 1;
        btnMusic.gameObject.GetComponent<Image>().color = mSoundMusicColor[musicState];

        // GetLight reads the UserInfo.LEVEL key, and on Android an unset 0 is left as 0, which
        // still maps to index 1 here.
        int lightState = UserData.Instance.GetLight() == -1 ? 0 : 1;
        btnLight.gameObject.GetComponent<Image>().color = mSoundMusicColor[lightState];
    }

    /// <summary>
    /// The broadcasts run in order: collapse this panel, release the current game, hide the game
    /// window, then show the home window.
    /// </summary>
    public void onBtnHome() {
        EventCenter.Broadcast(EGameEvent.eUI_SettingWindow_OpenClose);

        EventCenter.Broadcast(EGameEvent.eUI_RealseMainGame);
        EventCenter.Broadcast(EGameEvent.eUI_GameMainWindow_Hide);
        EventCenter.Broadcast(EGameEvent.eUI_HomeWindow_Show);
    }
    /// <summary>
    /// Same sequence as onBtnHome, but it ends on the level-out window.
    /// </summary>
    public void onBtnLevelOut() {
        EventCenter.Broadcast(EGameEvent.eUI_SettingWindow_OpenClose);

        EventCenter.Broadcast(EGameEvent.eUI_RealseMainGame);
        EventCenter.Broadcast(EGameEvent.eUI_GameMainWindow_Hide);
        EventCenter.Broadcast(EGameEvent.eUI_LevelOutWindow_Show);
    }
    /// <summary>
    /// Reads the level being played before any broadcast, converts it to a page through GameData,
    /// and sends that page as the int argument of eUI_LevelInWindow_InInit ahead of the show event.
    /// </summary>
    public void onBtnLevelIn() {
        int level = UserData.Instance.mCurrentPlayLevel;
        EventCenter.Broadcast(EGameEvent.eUI_SettingWindow_OpenClose);

        EventCenter.Broadcast(EGameEvent.eUI_RealseMainGame);
        EventCenter.Broadcast(EGameEvent.eUI_GameMainWindow_Hide);
        EventCenter.Broadcast<int>(EGameEvent.eUI_LevelInWindow_InInit, GameData.Instance.mCurrentPage(level));
        EventCenter.Broadcast(EGameEvent.eUI_LevelInWindow_Show);
    }
    /// <summary>
    /// Flips the saved value between 1 and -1 and repaints the button; case 0 means the stored
    /// value was -1 (off), so the button switches to on.
    /// </summary>
    public void onBtnSound() {
        int state = UserData.Instance.GetSound() == -1 ? 0 : 1;
        switch (state) {
            case 0:
                UserData.Instance.SaveSound(1);
                btnSound.gameObject.GetComponent<Image>().color = mSoundMusicColor[1];
                break;
            case 1:
                UserData.Instance.SaveSound(-1);
                btnSound.gameObject.GetComponent<Image>().color = mSoundMusicColor[0];
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Same toggle as onBtnSound, plus a call to SoundController.onMusicPlay in both branches after
    /// the new value is saved.
    /// </summary>
    public void onBtnMusic() {
        int state = UserData.Instance.GetMusic() == -1 ? 0 : 1;
        switch (state) {
            case 0:
                UserData.Instance.SaveMusic(1);
                btnMusic.gameObject.GetComponent<Image>().color = mSoundMusicColor[1];
                SoundController.instance.onMusicPlay();
                break;
            case 1:
                UserData.Instance.SaveMusic(-1);
                btnMusic.gameObject.GetComponent<Image>().color = mSoundMusicColor[0];
                SoundController.instance.onMusicPlay();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Same toggle for the light setting, followed by SoundController.onLightPlay once the value is
    /// saved.
    /// </summary>
    public void onBtnLight() {
        int state = UserData.Instance.GetLight() == -1 ? 0 : 1;
        switch (state) {
            case 0:
                UserData.Instance.SaveLight(1);
                btnLight.gameObject.GetComponent<Image>().color = mSoundMusicColor[1];
                SoundController.instance.onLightPlay();
                break;
            case 1:
                UserData.Instance.SaveLight(-1);
                btnLight.gameObject.GetComponent<Image>().color = mSoundMusicColor[0];
                SoundController.instance.onLightPlay();
                break;
            default:
                break;
        }
    }
    public void onBtnLanguage() {
        EventCenter.Broadcast(EGameEvent.eUI_LanguageWindow_Show);
    }
    /// <summary>
    /// Activates the purchase sub-panel and restores full scale, undoing what moveBackFinished set.
    /// </summary>
    public void onBtnBuy() {
        tfBuy.gameObject.SetActive(true);
        tfBuy.transform.localScale = Vector3.one;
    }
    /// <summary>
    /// Each purchase button passes a different product value from InPurchase to the same
    /// OnPurchaseClicked entry point.
    /// </summary>
    public void onBtnBuyPrompt10() {
        InPurchase.Instance.OnPurchaseClicked(InPurchase.Instance.AnIosPrompt10);
    }
    public void onBtnBuyAds() {
        InPurchase.Instance.OnPurchaseClicked(InPurchase.Instance.AnIosRemoveAds);
    }
    public void onBtnBuyPromptAndAds() {
        InPurchase.Instance.OnPurchaseClicked(InPurchase.Instance.AnIosPrompt_Ads);
    }
    public void onBtnRestoreBuy() {
        InPurchase.Instance.onRestoreBuy();
    }
    public void onBtnRank() {
        RankCenter.Instance.onShowRank();
    }
    /// <summary>
    /// Ignored unless the sibling GameMainWindow under mRoot's parent is active; otherwise it
    /// toggles the panel directly, without the event, then broadcasts the replay event.
    /// </summary>
    public void onBtnReplayMainGame() {
        if (!mRoot.parent.Find("GameMainWindow").gameObject.activeSelf) {
            return;
        }
        OpenCloseSetting();
        EventCenter.Broadcast(EGameEvent.eGame_Main_Replay);
    }

    public override void Init() {
        // Init adds and Release removes this same listener, so the two must stay paired.
        EventCenter.AddListener(EGameEvent.eUI_SettingWindow_OpenClose, OpenCloseSetting);
    }
    /// <summary>
    /// Despite the name, this calls the toggle, so it collapses only when IsOpen is true and
    /// expands otherwise.
    /// </summary>
    public void OnCloseSetting(GameObject gameObject) {
        OpenCloseSetting();
        Debug.Log("eeee");
    }

    /// <summary>
    /// IsOpen changes only in the tween callbacks, so a second press while expanding reaches
    /// onMoveBegin and stops on IsMoving, and a second press while collapsing stops on IsBacking.
    /// </summary>
    void OpenCloseSetting() {
        if (!IsOpen) {
            //伸展
            onMoveBegin();
        }
        else {
            //收缩
            onMoveBack();
        }
    }
    void CloseSetting() {
        this.Hide();
    }

    #region 生命周期
    public override void OnDisable() {

    }
    /// <summary>
    /// Brings the window to the front of its siblings and shows the hand hint once: mSettingHand is
    /// saved as 1 before the hint plays, so later enables skip it.
    /// </summary>
    public override void OnEnable() {
        mRoot.SetAsLastSibling();
        if (UserData.Instance.mSettingHand == 0) {
            UserData.Instance.mSettingHand = 1;
            if (mSettingHand != null) {
                mSettingHand.gameObject.SetActive(true);
                GameTween.Instance.onSettingHandTween(mSettingHand);
            }
        }
        // The buy button starts dim on every enable and is turned bright only when a collapse
        // finishes.
        btnBuy.gameObject.GetComponent<Image>().color = mSoundMusicColor[0];
    }
    public override void Release() {

        EventCenter.RemoveListener(EGameEvent.eUI_SettingWindow_OpenClose, OpenCloseSetting);
    }
    protected override void OnAddListener() { }
    protected override void OnRemoveListener() { }
    protected override void ReleaseWidget() { }

    #endregion

    /// <summary>
    /// Maps each item's child name to its resting localPosition; filled on the first expand, then
    /// replaced by whatever the collapse tween returns.
    /// </summary>
    private Dictionary<string, Vector3> dic;

    private bool IsMoving;
    /// <summary>
    /// Shows the window before starting the expand tween; IsMoving blocks re-entry until
    /// moveBeginFinished runs.
    /// </summary>
    void onMoveBegin() {
        if (IsMoving) return;
        this.Show();
        IsMoving = true;
        // The first expand records positions and hides each item, and Dictionary.Add throws if two
        // items share a name. If a collapse returned null, this block runs again and records the
        // items' current positions.
        if (dic == null) {
            dic = new Dictionary<string, Vector3>();
            for (int i = 0; i < tfItem.childCount; i++) {
                dic.Add(tfItem.GetChild(i).name, tfItem.GetChild(i).localPosition);
                tfItem.GetChild(i).gameObject.SetActive(false);
            }
        }
        // moveBeginFinished is the completion callback that clears IsMoving and sets IsOpen.
        GameTween.Instance.onMoveSettingGo(tfItem, btnBack.transform, dic, moveBeginFinished, btnBackGround.transform);
    }
    void moveBeginFinished() {
        IsMoving = false;
        IsOpen = true;

    }
    private bool IsBacking;
    void onMoveBack() {
        if (IsBacking) return;
        IsBacking = true;
        // dic is overwritten with the collapse tween's return value, which the next expand passes
        // back to onMoveSettingGo.
        dic = GameTween.Instance.onMoveSettingBack(tfItem, btnBack.transform, moveBackFinished, btnBackGround.transform);
    }
    /// <summary>
    /// Runs when the collapse tween ends: hides the window, clears IsOpen, folds the purchase
    /// sub-panel away and repaints the buy button bright.
    /// </summary>
    void moveBackFinished() {
        IsBacking = false;
        this.Hide();
        IsOpen = false;
        tfBuy.gameObject.SetActive(false);
        tfBuy.transform.localScale = Vector3.zero;
        btnBuy.gameObject.GetComponent<Image>().color = mSoundMusicColor[1];
    }
}

///
/// 界面管理

public class WindowManager : Singleton<WindowManager> {

    /// <summary>
    /// One window object per EWindowType, all created in the constructor.
    /// </summary>
    private Dictionary<EWindowType, MivoVik.View.BaseWindow> mWindowDic;
    public WindowManager() {
        mWindowDic = new Dictionary<EWindowType, MivoVik.View.BaseWindow>();
        mWindowDic[EWindowType.eWIN_LoginWindow] = new LoginWindow();
        mWindowDic[EWindowType.eWIN_GameMainWindow] = new GameMainWindow();
        mWindowDic[EWindowType.eWIN_HomeWindow] = new HomeWindow();
        mWindowDic[EWindowType.eWIN_LevelOutWindow] = new LevelOutWindow();
        mWindowDic[EWindowType.eWIN_LevelInWindow] = new LevelInWindow();
        mWindowDic[EWindowType.eWIN_SettingWindow] = new SettingWindow();
        mWindowDic[EWindowType.eWIN_LanguageWindow] = new LanguageWindow();
    }
    /// <summary>
    /// All seven EWindowType values are registered, so null comes back only for an integer cast
    /// that falls outside the enum.
    /// </summary>
    public MivoVik.View.BaseWindow GetWindow(EWindowType type) {
        if (mWindowDic.ContainsKey(type)) {
            return mWindowDic[type];
        }
        return null;
    }
}
