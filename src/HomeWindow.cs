/*
 * Shows the home screen and routes its two buttons either to the level list or straight into the
 * main game on the current level. While the window is enabled it builds a slowly spinning 3D
 * preview of the current level's eBegin cubes inside a framing object, and it tears that preview
 * down when disabled. PositiveHome and PositiveRelease share goPositive, tfItemList and
 * goBeginKuang and switch Camera.main between perspective and orthographic, so they must run as a
 * pair. InitWidget also manages a hand pointer guide whose state is kept in UserData.mHandHome.
 */
using System.Collections.Generic;
using MivoVik.View;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;


public class HomeWindow : BaseWindow {
    private Button btn_begin;
    private GameObject goPositive;
    private Transform tfItemList;
    private GameObject goBeginKuang;

    private GameObject goHandPrefab;
    private GameObject goHand;

    public HomeWindow() {
        mResident = true;
        mResName = "Window/HomeWindow";
    }

    public override void Init() {
        EventCenter.AddListener(EGameEvent.eUI_HomeWindow_Show, Show);
        EventCenter.AddListener(EGameEvent.eUI_HomeWindow_Hide, Hide);
    }

    protected override void InitWidget() {
        btn_begin = mRoot.Find("btn-begin").GetComponent<Button>();
        btn_begin.onClick.AddListener(OnBtnBegin);
        //ToInBtn
        var btntoInMain = mRoot.Find("btn-toInMain").GetComponent<Button>();
        btntoInMain.onClick.AddListener(onBtntoInMain);
        // The prefab is loaded on every widget init but only instantiated when the guide is
        // active.
        goHandPrefab = Resources.Load("Item/goHand") as GameObject;

        // mHandHome of 1 means the hand guide is showing and -1 means it was dismissed. Any other
        // value, such as a first run's starting value, becomes 1 without a hand being created on
        // this pass, so onBtntoInMain still treats the guide as active.
        if (UserData.Instance.mHandHome == 1) {
            goHand = CreateObject.AddChild(mRoot.gameObject, goHandPrefab);
            GameTween.Instance.onHandHomeTween(goHand.transform);
        } else if (UserData.Instance.mHandHome != -1) {
            UserData.Instance.mHandHome = 1;
        }
    }


    public override void OnDisable() {
        PositiveRelease();
    }

    public override void OnEnable() {
        PositiveHome();
    }

    public override void Release() {
        EventCenter.RemoveListener(EGameEvent.eUI_HomeWindow_Show, Show);
        EventCenter.RemoveListener(EGameEvent.eUI_HomeWindow_Hide, Hide);
    }

    protected override void OnAddListener() { }

    protected override void OnRemoveListener() { }

    protected override void ReleaseWidget() { }

    #region Btn Event

    private void OnBtnBegin() {
        EventCenter.Broadcast(EGameEvent.eUI_LevelOutWindow_Show);
        EventCenter.Broadcast(EGameEvent.eUI_HomeWindow_Hide);
    }

    private void onBtntoInMain() {
        if (UserData.Instance.mHandHome == 1) {
            // goHand can be null here when InitWidget only switched mHandHome to 1 without
            // creating the hand; setting -1 stops the hand from being created again.
            if (goHand != null)
                Object.Destroy(goHand);
            UserData.Instance.mHandHome = -1;
        }

        EventCenter.Broadcast(EGameEvent.eUI_HomeWindow_Hide);
        EventCenter.Broadcast(EGameEvent.eUI_GameMainWindow_Show);
        // Enters the game on mCurrentPlayLevel, which PositiveHome set from GetCurrentLevel when
        // this window was enabled.
        EventCenter.Broadcast(EGameEvent.eUI_InitMainGame, UserData.Instance.mCurrentPlayLevel);
    }

    #endregion


    /// <summary>
    /// Home界面背景隧道
    /// </summary>
    private void PositiveHome() {
        UserData.Instance.mCurrentPlayLevel = UserData.Instance.GetCurrentLevel(); //初始化当前游戏Level
        // Loads the level into GameData so mDicDataLevelCurrent below holds that level's entries;
        // mBeginMaterial is replaced by a new empty list on every enable.
        GameData.Instance.InitData(UserData.Instance.mCurrentPlayLevel);
        GameData.Instance.mBeginMaterial = new List<Material>();

        //初始化父级父子物体GO
        goPositive = new GameObject();
        // goPositive is the rotating root, and its child "go" holds the cubes so their scale can
        // be set apart from the rotation.
        goPositive.name = "Positive";
        var go = new GameObject();
        go.name = "go";
        go.transform.SetParent(goPositive.transform);
        tfItemList = go.transform;

        // Only eBegin entries are turned into preview cubes; other data types of the level are
        // ignored here.
        foreach (KeyValuePair<EDataType, Dictionary<string, string[]>> itemInfo in GameData.Instance.mDicDataLevelCurrent) {
            if (itemInfo.Key == EDataType.eBegin) {
                foreach (KeyValuePair<string, string[]> resultInfo in itemInfo.Value) {
                    // Each entry takes a cube from GameItemPool, which PositiveRelease returns;
                    // GameItem derives name, scale, position and material from the entry key and
                    // its first two fields.
                    GameObject item = PoolManager.Instance.Get("GameItemPool");
                    item.layer = LayerMask.NameToLayer("UICube");
                    CreateObject.SetParent(tfItemList, item);
                    var gi = new GameItem(resultInfo.Key, resultInfo.Value[0], resultInfo.Value[1]);
                    item.name = gi.mName;
                    item.transform.localScale = gi.mScale;
                    item.transform.localPosition = gi.mPosition;
                    item.transform.GetComponent<MeshRenderer>().material = gi.mMaterial;
                }
            }
        }

        tfItemList.localScale = GameSetItem.Instance.mHomeCubeScale; //设置ItemList的尺寸大小(UI一致)

        // Parenting the frame to goPositive makes it spin with the cubes.
        goBeginKuang = CreateObject.AddChild(goPositive, Resources.Load("Beginkuang") as GameObject);
        goBeginKuang.transform.localScale = GameSetItem.Instance.mStartKuangScale;

        // The preview is drawn in perspective; PositiveRelease sets the camera back to
        // orthographic.
        Camera.main.orthographic = false;

        // Spins the root a full turn about Y every 5 seconds at constant speed; -1 repeats
        // forever, and Incremental makes each loop continue from where the last ended.
        goPositive.transform.DORotate(new Vector3(0, 360, 0), 5, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
    }


    /// <summary>
    /// Home界面隧道对象池回收
    /// </summary>
    private void PositiveRelease() {
        //子物体回收/销毁
        for (int i = tfItemList.childCount - 1; i >= 0; i--) {
            PoolManager.Instance.Release("GameItemPool", tfItemList.GetChild(i).gameObject);
        }

        if (goBeginKuang != null)
            Object.Destroy(goBeginKuang);
        // Restores the orthographic camera that PositiveHome switched off.
        Camera.main.orthographic = true;
        if (goPositive != null)
            Object.Destroy(goPositive);
    }
}
