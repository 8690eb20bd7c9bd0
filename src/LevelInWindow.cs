/*
 * Shows one page of level slots. Each slot shows the level number, its saved time, a lock and a
 * small preview built from the level's eResult entries, and an unlocked slot starts the main game
 * on that level. The page number arrives through the InInit event. GetInInit builds the list on
 * enable, and InClear takes it down on disable by returning preview cubes to GameItemPool before
 * deleting the rows.
 */
using System.Collections.Generic;
using MivoVik.View;
using UnityEngine;
using UnityEngine.UI;

public class LevelInWindow : BaseWindow {
    private Transform trans_LevelIn;
    private Transform tf_ListItem;

    private GameObject goLevelInItem;

    private Button btn_back;
    /// <summary>
    /// Page number, counted from 1. It must be set through InInit before the list is built, which
    /// is why OnPlayInLevel broadcasts InInit ahead of the show event.
    /// </summary>
    private int numPage = 1;

    public LevelInWindow() {
        mResident = true;
        mResName = "Window/LevelInWindow";
    }

    public override void Init() {
        EventCenter.AddListener(EGameEvent.eUI_LevelInWindow_Show, Show);
        EventCenter.AddListener(EGameEvent.eUI_LevelInWindow_Hide, Hide);
        EventCenter.AddListener<int>(EGameEvent.eUI_LevelInWindow_InInit, InInit);
    }

    protected override void InitWidget() {
        trans_LevelIn = mRoot.Find("LevelIn");
        tf_ListItem = trans_LevelIn.GetChild(0).GetChild(0);
        btn_back = mRoot.Find("btn-back").GetComponent<Button>();
        btn_back.onClick.AddListener(OnBtnBack);
        UserData.Instance.OnIphoneX21(mRoot);
    }

    public override void OnDisable() {
        InClear();
    }

    public override void OnEnable() {
        GetInInit();
    }

    public override void Release() {
        EventCenter.RemoveListener(EGameEvent.eUI_LevelInWindow_Show, Show);
        EventCenter.RemoveListener(EGameEvent.eUI_LevelInWindow_Hide, Hide);
        EventCenter.RemoveListener<int>(EGameEvent.eUI_LevelInWindow_InInit, InInit);
    }

    protected override void OnAddListener() { }

    protected override void OnRemoveListener() { }

    protected override void ReleaseWidget() { }

    public void OnBtnBack() {
        EventCenter.Broadcast(EGameEvent.eUI_LevelOutWindow_Show);
        EventCenter.Broadcast(EGameEvent.eUI_LevelInWindow_Hide);
    }

    //接受LevelOutWindow传值
    private void InInit(int _Page) {
        numPage = _Page;
    }

    //刷新界面
    private void GetInInit() {
        goLevelInItem = Resources.Load("Window/Items/levelInItem") as GameObject;
        int levelCount = GameData.Instance.mLevelCount; //总的关卡数
        int pageCount = GameData.Instance.mPageCount; //   1页数量

        // The last page may be partial. With 50 levels, 12 per page and page 5: 12*5=60 exceeds
        // 50, so showCount is 12-(60-50)=2.
        int showCount = pageCount * numPage <= levelCount ? pageCount : (pageCount - (pageCount * numPage - levelCount));
        for (int i = 1; i < showCount + 1; i++) {
            GameObject itemGo = CreateObject.AddChild(tf_ListItem.gameObject, goLevelInItem);
            // Turns the slot index into a global level number; in the example above, i=1 gives
            // 1+4*12=49.
            int lastNum = i + (numPage - 1) * pageCount;
            itemGo.name = lastNum.ToString();

            Text lb_Time = itemGo.transform.Find("lb-time").GetComponent<Text>(); //时间
            Text lb_Level = itemGo.transform.Find("lb-level").GetComponent<Text>(); //当前关卡
            GameObject lockGo = itemGo.transform.Find("lock").gameObject;

            lb_Level.text = lastNum.ToString();
            lb_Time.text = GameTime.Instance.getStrTime(UserData.Instance.GetTimeLevel(lastNum));

            Button btnBg = itemGo.transform.Find("Bg").GetComponent<Button>();
            // clickLevel is a fresh local on each pass, so every button's handler keeps its own
            // level.
            int clickLevel = int.Parse(itemGo.name);
            int saveLevel = UserData.Instance.GetLevel(clickLevel);
            // A saveLevel of 0 shows the lock and leaves the slot unclickable; 1 makes it
            // clickable. Any other value does neither.
            if (saveLevel == 0) {
                lockGo.SetActive(true);
            } else if (saveLevel == 1) {
                btnBg.onClick.AddListener(() => { LoadInMainGame(clickLevel); });
                // An unlocked level whose saved time yields no string shows "Play" instead.
                if (lb_Time.text == string.Empty) {
                    lb_Time.text = "Play";
                }
            }

            //刷新item
            Transform itemList = itemGo.transform.Find("go");
            Dictionary<EDataType, Dictionary<string, string[]>> dicDoc = GameData.Instance.GetDicResultKeyList(lastNum); //args (levelNum)
            // The second field of the level's eInfoLevel entry is its column count, passed to each
            // GameItem so the preview sits on that level's grid.
            int columns = int.Parse(dicDoc[EDataType.eInfoLevel][lastNum.ToString()][1]);
            foreach (KeyValuePair<EDataType, Dictionary<string, string[]>> itemInfo in dicDoc) {
                if (itemInfo.Key == EDataType.eResult) {
                    foreach (KeyValuePair<string, string[]> resultInfo in itemInfo.Value) {
                        GameObject item = PoolManager.Instance.Get("GameItemPool");
                        item.layer = LayerMask.NameToLayer("UI");
                        CreateObject.SetParent(itemList, item);
                        var gi = new GameItem(resultInfo.Key, resultInfo.Value[1], columns);
                        item.name = gi.mName;
                        item.transform.localScale = gi.mScale;
                        item.transform.localPosition = gi.mPosition;
                        item.transform.GetComponent<MeshRenderer>().material = gi.mMaterial;
                        // Previews of locked levels are tinted gray.
                        if (saveLevel == 0) {
                            item.transform.GetComponent<MeshRenderer>().material.color = Color.gray;
                        }
                    }
                }
            }
        }
    }

    //回收清理
    private void InClear() {
        // Reverse walks over both the rows and their cubes keep indices valid while children are
        // released.
        for (int i = tf_ListItem.childCount - 1; i >= 0; i--) {
            Transform itemList = tf_ListItem.GetChild(i).transform.Find("go");
            for (int j = itemList.childCount - 1; j >= 0; j--) {
                GameObject child = itemList.GetChild(j).gameObject;
                // GetInInit put these cubes on the "UI" layer, so they are set back to Default
                // before going back to the shared pool.
                child.layer = LayerMask.NameToLayer("Default");
                PoolManager.Instance.Release("GameItemPool", child);
            }
        }

        // Deletes the row objects after their cubes are back in the pool; the prefab reference is
        // dropped and reloaded on the next enable.
        CreateObject.ClearChild(tf_ListItem);
        goLevelInItem = null;
    }

    private void LoadInMainGame(int level) {
        EventCenter.Broadcast(EGameEvent.eUI_LevelInWindow_Hide);
        EventCenter.Broadcast(EGameEvent.eUI_GameMainWindow_Show);
        
        EventCenter.Broadcast(EGameEvent.eUI_InitMainGame, level);
    }
}
