/*
 * Runs the main play screen of a level-based game, driven almost entirely through an event hub.
 * Init subscribes its handlers so other code can show, hide, start, replay, advance and finish a
 * level by broadcasting events. This window in turn broadcasts events to the data, ray-picking,
 * results and hint subsystems it starts there. A level passes through InitMainGame, an entry
 * tween, and onBeginMainGame, which starts the timer and sets the shared IsMainGameStart flag.
 * ResultsCorrect clears that flag, saves best time and progress, and shows the win panel. Every
 * hint path ends in PromptPlay, which does nothing unless IsMainGameStart is set.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using MivoVik;
using MivoVik.View;


public class GameMainWindow : BaseWindow
{
    #region 成员变量
    Transform trans_menu;
    Button btn_prompt;
    Button btn_menu;

    private Transform mGameRoot;
    private Transform mGameBegin;
    private Transform mGameResult;

    private GameObject mBeginKuang;//外框动画
    private GameObject mResultKuang;

    private GameObject mainCanvas;
    GameObject touchMove;

    private GameObject mWinPanel;
    private GameObject mGoPrompt;
    Button btn_nextLevel;
    Button btn_againLevel;
    Button btn_share;

    private Text lb_time;
    private Text lb_promptNumber;

    private Image mSpTable;
    #endregion
    //设置按钮播放
    private bool IsPlaySetBtn = false;
    public GameMainWindow()
    {
        mResident = true;
        mResName = "Window/GameMainWindow";
    }

    /// <summary>
    /// 窗体初始化
    /// </summary>
    public override void Init()
    {
        // Release removes each of these with the same event and handler, including the int-typed
        // subscription for InitMainGame.
        EventCenter.AddListener(EGameEvent.eUI_GameMainWindow_Show, Show);
        EventCenter.AddListener(EGameEvent.eUI_GameMainWindow_Hide, Hide);
        EventCenter.AddListener<int>(EGameEvent.eUI_InitMainGame, InitMainGame);
        EventCenter.AddListener(EGameEvent.eUI_RealseMainGame, ReleaseMainGame);
        EventCenter.AddListener(EGameEvent.eUI_NextLevelGame, NextLevelGame);
        EventCenter.AddListener(EGameEvent.eGame_Main_Replay,AgainLevelGame);
        EventCenter.AddListener(EGameEvent.eGame_NoPrompt_Show, NoPromptShow);
        EventCenter.AddListener(EGameEvent.eGame_Results_Correct, ResultsCorrect);

        GameResults.Instance.Enter();
        DataGameInit.Instance.Enter();
        RayGetGo.Instance.Enter();
        GamePrompt.Instance.Enter();
        // A finished rewarded video calls PromptPlay directly, which is how the ad branch of
        // onBtnPrompt grants its hint.
        RewardedVideoAds.Instance.rewardedCallBack += PromptPlay;
    }

    /// <summary>
    /// 初始化主游戏,每次启动游戏的入口
    /// </summary>
    public void InitMainGame(int level)
    {
        UserData.Instance.mCurrentPlayLevel = level;

        // Clears any rotation on the board before the entry tween starts.
        mGameBegin.transform.localRotation = Quaternion.identity;

        // GameData is filled for the level first, then the init events go out in this order: board
        // data, ray picking, results.
        GameData.Instance.InitData(level);
        EventCenter.Broadcast(EGameEvent.eGame_DataGame_InitData);
        EventCenter.Broadcast(EGameEvent.eGame_RayGetGo_Init);
        EventCenter.Broadcast(EGameEvent.eGame_Results_Init);  
        // The result area and begin frame stay hidden, and the menu button stays inert
        // (IsPlaySetBtn false), until onBeginMainGame runs at the end of the tween.
        mGameResult.gameObject.SetActive(false);

        mBeginKuang.SetActive(false);
        Camera.main.orthographic = false;
        GameTween.Instance.onMoveBegin(mGameBegin,onBeginMainGame);
        IsPlaySetBtn = false;
    }
    /// <summary>
    /// 游戏开始结束回调
    /// </summary>
    private void onBeginMainGame()
    {
        // IsMainGameStart is set only after the entry tween, so hint requests made during the
        // animation are ignored by PromptPlay.
        mGameResult.gameObject.SetActive(true);
        mResultKuang.gameObject.SetActive(true);
        UserData.Instance.IsMainGameStart = true;
        GameTime.Instance.OnGameTimeInit();
        TouchBack.Instance.OnMoveBack(true);
        mBeginKuang.SetActive(true);
        IsPlaySetBtn = true;
        // After the touch-back step the board is snapped to its rest pose, and with NoviceGuide
        // set a hint plays automatically.
        TouchBack.Instance.onWaitTouchBack(()=> {
            mGameBegin.transform.localRotation = Quaternion.identity;
            mGameBegin.transform.localPosition = Vector3.zero;
            if(UserData.Instance.NoviceGuide)PromptPlay();
        });
    }
    private void onEndMainGame()
    {

    }

    /// <summary>
    /// 销毁主游戏
    /// </summary>
    public void ReleaseMainGame()
    {
        // Clears data and ray picking and closes any hint, but leaves the timer and widgets alone;
        // OnDisable stops the timer when the window hides.
        EventCenter.Broadcast(EGameEvent.eGame_DataGame_ClearData);
        EventCenter.Broadcast(EGameEvent.eGame_RayGetGo_Clear);
        EventCenter.Broadcast(EGameEvent.eGame_Prompt_Colse);
        UserData.Instance.IsMainGameStart = false;
    }

    private void AgainLevelGame()
    {
        // Replays the same level without the entry tween: data is cleared and re-initialised,
        // results are reset and the timer is restarted.
        mWinPanel.SetActive(false);
        EventCenter.Broadcast(EGameEvent.eGame_DataGame_ClearData);
        EventCenter.Broadcast(EGameEvent.eGame_Prompt_Colse);
        EventCenter.Broadcast(EGameEvent.eGame_DataGame_InitData);
        EventCenter.Broadcast(EGameEvent.eGame_Results_Init);
        Debug.Log("刷新游戏");
        UserData.Instance.IsMainGameStart = true;
        GameTime.Instance.OnGameTimeInit();
        ItemFeatures.Instance.onChangeBeginShader(false);
    }
    private void NextLevelGame()
    {
        mWinPanel.SetActive(false);
        // On the last level (mCurrentPlayLevel equal to mLevelCount) play returns home. Otherwise,
        // e.g. from level 4 the level becomes 5, and release and init are broadcast, which reach
        // ReleaseMainGame and InitMainGame on this window.
        if (UserData.Instance.mCurrentPlayLevel == GameData.Instance.mLevelCount)
        {
            EventCenter.Broadcast(EGameEvent.eUI_GameMainWindow_Hide);
            EventCenter.Broadcast(EGameEvent.eUI_RealseMainGame);
            EventCenter.Broadcast(EGameEvent.eUI_HomeWindow_Show);
        }
        else
        {
            UserData.Instance.mCurrentPlayLevel++;
            EventCenter.Broadcast(EGameEvent.eUI_RealseMainGame);
            EventCenter.Broadcast(EGameEvent.eUI_InitMainGame,UserData.Instance.mCurrentPlayLevel);
        }
    }

    private void onBtnPrompt()
    {
        // A stored hint is used first, and only while a level is running; with none left, a
        // rewarded video is shown when ads are available and the platform is not eUnity, and in
        // every other case the hint is given free.
        if (UserData.Instance.mPromptNumber > 0)
        {
            // With stored hints but no running level, the press is ignored and no hint is spent.
            if (!UserData.Instance.IsMainGameStart) return;
            PromptPlay();
            UserData.Instance.mPromptNumber--;
            lb_promptNumber.text = UserData.Instance.mPromptNumber.ToString();
        }else if (UserData.Instance.IsGetAllAds && UserData.Instance.mEPlatform != EPlatform.eUnity)
        {

             // No hint is given here; it arrives later through rewardedCallBack, which Init hooks
             // to PromptPlay.
             AdsManager.Instance.OnShowRewardedVideo();
        }
        else
        {
            PromptPlay();
        }
    }

    /// <summary>
    /// A hint restarts the level: board data is cleared and re-initialised, any open hint is closed
    /// before the new one plays, and the timer is reset, so taking a hint also restarts timing.
    /// </summary>
    private void PromptPlay()
    {
        if (!UserData.Instance.IsMainGameStart)
        {
            return;
        }
        EventCenter.Broadcast(EGameEvent.eGame_DataGame_ClearData);
        EventCenter.Broadcast(EGameEvent.eGame_DataGame_InitData);
        EventCenter.Broadcast(EGameEvent.eGame_Prompt_Colse);
        EventCenter.Broadcast(EGameEvent.eGame_Prompt_Play);
        GameTime.Instance.OnGameTimeInit();
        UserData.Instance.IsMainGameStart = true;
        ItemFeatures.Instance.onChangeBeginShader(false);
    }
    private void NoPromptShow()
    {
        // Spawns a fresh popup from the prefab loaded in InitWidget on each event. Each button
        // destroys its own instance, and the update button also runs PromptPlay, still subject to
        // its running-level check.
        GameObject goPrompt = CreateObject.AddChild(mRoot.gameObject, mGoPrompt);
        Button btnUpdate = goPrompt.transform.Find("btn-Update").GetComponent<Button>();
        btnUpdate.onClick.AddListener(delegate ()
        {
            PromptPlay();
            Object.Destroy(goPrompt);
        });
        Button btnBack = goPrompt.transform.Find("btn-Back").GetComponent<Button>();
        btnBack.onClick.AddListener(delegate ()
        {
            Object.Destroy(goPrompt);
        });
    }
    /// <summary>
    /// 通关调用的方法
    /// </summary>
    private void ResultsCorrect()
    {
        // The time text is taken before SaveGameResultsCorrect colours it and stores any record,
        // and only then is the timer stopped. Clearing IsMainGameStart blocks hints during the end
        // tween.
        SoundController.instance.onBtnAudioPlay(2);
        Debug.Log("已经通关=="+UserData.Instance.mCurrentPlayLevel);
        lb_time.text = GameTime.Instance.mStrLevelTime;
        SaveGameResultsCorrect();
        GameTime.Instance.onTimeStop();
        UserData.Instance.IsMainGameStart = false;
        // The win panel appears only when the end tween finishes; an interstitial follows if
        // IsInsPassAds is set, and clearing level 12 asks for a store review.
        GameTween.Instance.onMoveEnd(mGameBegin, delegate () {
            mWinPanel.SetActive(true);
            if (UserData.Instance.IsInsPassAds)
            {
                InterstitialAds.Instance.OnShowInterstitial();
            }
            if (UserData.Instance.mCurrentPlayLevel == 12)
            {
                Evaluation.Instance.onStoreReview();
            }
        });
    }

    private void SaveGameResultsCorrect()
    {
        int mTime = GameTime.Instance.mLevelTime;
        int mLevelTemp = UserData.Instance.mCurrentPlayLevel;
        // A stored time of 0 means no record yet. With best 45 and new 38 the label is yellow and
        // 38 is saved; with no record it is white and saved. With best 30, or an equal time, it is
        // red and nothing is saved.
        if (mTime < UserData.Instance.GetTimeLevel(mLevelTemp) || UserData.Instance.GetTimeLevel(mLevelTemp) == 0)
        {
            if (UserData.Instance.GetTimeLevel(mLevelTemp) != 0)
            {
                lb_time.color = Color.yellow;
            }
            else
            {
                lb_time.color = Color.white;
            }
            
            UserData.Instance.SaveTimeLevel(mLevelTemp, mTime);
        }
        else
        {
            lb_time.color = Color.red;
        }
        // Unlocks the following level unless the current one is the last.
        if ((UserData.Instance.mCurrentPlayLevel + 1) <= GameData.Instance.mLevelCount)
        {
            UserData.Instance.SaveLevel(UserData.Instance.mCurrentPlayLevel + 1);
        }
        // Opens a new page when the next level starts one: with mPageCount 10, clearing level 10
        // gives 11 % 10 == 1 and saves page 11 / 10 + 1 = 2.
        if ((UserData.Instance.mCurrentPlayLevel + 1) % GameData.Instance.mPageCount == 1)
        {
            UserData.Instance.SavePage((UserData.Instance.mCurrentPlayLevel + 1) / GameData.Instance.mPageCount + 1);
        }
        //保存排行榜
        int mOpenLevels = UserData.Instance.GetOpenLevels;
        // The open-level count always goes to the OpenLevel board; the total time goes to
        // LevelTime only once every level is open.
        RankCenter.Instance.onSaveRank(mOpenLevels,"OpenLevel");
        if (mOpenLevels == GameData.Instance.mLevelCount)
        {
            RankCenter.Instance.onSaveRank(UserData.Instance.GetOpenTime,"LevelTime");
        }
    }
    private void PromptColse()
    {

    }
    /// <summary>
    /// 销毁
    /// </summary>
    public override void Release()
    {
        // Mirrors Init, and also removes the mDeleFiveMin handler that InitWidget adds.
        EventCenter.RemoveListener(EGameEvent.eUI_GameMainWindow_Show, Show);
        EventCenter.RemoveListener(EGameEvent.eUI_GameMainWindow_Hide, Hide);
        EventCenter.RemoveListener<int>(EGameEvent.eUI_InitMainGame, InitMainGame);
        EventCenter.RemoveListener(EGameEvent.eUI_RealseMainGame, ReleaseMainGame);
        EventCenter.RemoveListener(EGameEvent.eUI_NextLevelGame, NextLevelGame);
        EventCenter.RemoveListener(EGameEvent.eGame_Main_Replay,AgainLevelGame);
        EventCenter.RemoveListener(EGameEvent.eGame_NoPrompt_Show, NoPromptShow);
        EventCenter.RemoveListener(EGameEvent.eGame_Results_Correct, ResultsCorrect);
        GameResults.Instance.Exit();
        DataGameInit.Instance.Exit();
        RayGetGo.Instance.Exit();
        GamePrompt.Instance.Exit();
        RewardedVideoAds.Instance.rewardedCallBack -= PromptPlay;
        GameTime.Instance.mDeleFiveMin -= onHandPrompt;
    }
    protected override void InitWidget()
    {

        // Widgets are found by child name; a renamed object makes Find return null, and the next
        // call on it throws.
        trans_menu = mRoot.Find("Menu");
        btn_menu = trans_menu.Find("btn-menu").GetComponent<Button>();
        // GameRoot and MainCanvas are looked up in the whole scene by name, not under this window.
        mGameRoot = GameObject.Find("GameRoot").transform;
        mGameBegin = mGameRoot.Find("GameBegin").transform;
        mGameResult = mGameRoot.Find("GameResult").transform;
        mBeginKuang = mGameBegin.Find("Beginkuang").gameObject;
        mResultKuang = mGameResult.Find("ResultKuang").gameObject;
        btn_prompt = mRoot.Find("btn-prompt").GetComponent<Button>();
        GameTween.Instance.OnSelfLoopRotationY(btn_prompt.transform.GetChild(0),10);
		lb_promptNumber = btn_prompt.transform.Find("lb-number").GetComponent<Text>();
        // The hint count label is set once here and afterwards only by onBtnPrompt.
        lb_promptNumber.text = UserData.Instance.mPromptNumber.ToString();
        // The popup prefab is loaded once here and instantiated by NoPromptShow.
        mGoPrompt = Resources.Load("Window/Items/Go-Prompt") as GameObject;

        //赢
        mWinPanel = mRoot.Find("WinPanel").gameObject;
        btn_nextLevel = mWinPanel.transform.Find("btn-Next").GetComponent<Button>();
        btn_againLevel = mWinPanel.transform.Find("btn-Again").GetComponent<Button>();
        lb_time = mWinPanel.transform.Find("lb-time").GetComponent<Text>();
        btn_share = mWinPanel.transform.Find("btn-Share").GetComponent<Button>();
        btn_share.onClick.AddListener(onBtnShare);

        mainCanvas = GameObject.Find("MainCanvas").gameObject;
        //全屏触摸
        touchMove = mainCanvas.transform.Find("touchMove").gameObject;

        btn_menu.onClick.AddListener(OnBtnMenu);
        btn_prompt.onClick.AddListener(onBtnPrompt);
        btn_nextLevel.onClick.AddListener(NextLevelGame);
        btn_againLevel.onClick.AddListener(AgainLevelGame);

        DataGameInit.Instance.InitAwakeGo(mGameRoot);
        RayGetGo.Instance.InitAwake(mGameRoot);
        // GameTime raises mDeleFiveMin to show a pointing hand over the hint button.
        GameTime.Instance.mDeleFiveMin += onHandPrompt;
    }
    public override void OnEnable()
    {
        // Puts the window last among its siblings so it draws over them, and turns on the
        // full-screen touch layer.
        mRoot.SetAsLastSibling();
        touchMove.SetActive(true);
    }
    public override void OnDisable()
    {
        // Hiding ends the level state: hints are blocked, the panel and frames are hidden, the
        // menu button goes inert and the timer stops.
        UserData.Instance.IsMainGameStart = false;
        touchMove.SetActive(false);
        mWinPanel.SetActive(false);
        mBeginKuang.SetActive(false);
        mResultKuang.SetActive(false);
        IsPlaySetBtn = false;
        GameTime.Instance.onTimeStop();
    }

    protected override void OnAddListener()
    {
    }
    protected override void OnRemoveListener()
    {
    }
    protected override void ReleaseWidget()
    {

    }

    public void OnBtnMenu()
    {
        // The settings toggle works only between onBeginMainGame and the next InitMainGame or
        // hide.
        if (IsPlaySetBtn)
        {
            EventCenter.Broadcast(EGameEvent.eUI_SettingWindow_OpenClose);
        }
    }

    private void onBtnShare()
    {
        Share.Instance.OnShareShow();
    }

    private void onHandPrompt()
    {
        // Places a hand 50 units below the hint button, animates it and destroys it after 5
        // seconds; each call adds its own instance.
        GameObject obj = CreateObject.AddChild(btn_prompt.gameObject, Resources.Load("Item/goHand") as GameObject);
        obj.transform.localPosition = new Vector3(0,-50,0);
        GameTween.Instance.onHandHomeTween(obj.transform);
        Object.Destroy(obj,5);
    }
}
