/*
 * Lists level pages in a LoopScrollView, one cell per page, each showing a lock, progress, or the
 * total time once every level in the page is open. Tapping an unlocked page opens LevelInWindow on
 * that page. Tapping a locked one asks for a share the first two times and offers a store review
 * after that. The platform's share success event, subscribed in InitWidget, unlocks the page that
 * was tapped. IsClickShare and mClickGo carry that tap across to the callback.
 */
using MivoVik.View;
using UnityEngine;
using UnityEngine.UI;

public class LevelOutWindow : BaseWindow {
    private Transform trans_LevelOut;
    private Button btn_back;
    private Transform tf_ListItem;
    private GameObject goLevelOutItem;

    private LoopScrollView mLoopScroll;
    private int mCount; //一共有多少个Scroll下的孩子

    private int page;
    private int levelCount;

    /// <summary>
    /// 记录当前被点击对象
    /// </summary>
    private bool IsClickShare;

    private GameObject mClickGo;

    /// <summary>
    /// 是否初始化当前列表，返回时候 先显示出当前scrollview 再刷新
    /// </summary>
    private bool IsInitSv;

    public LevelOutWindow() {
        mResident = true;
        mResName = "Window/LevelOutWindow";
    }


    public override void Init() {
        EventCenter.AddListener(EGameEvent.eUI_LevelOutWindow_Show, Show);
        EventCenter.AddListener(EGameEvent.eUI_LevelOutWindow_Hide, Hide);
    }

    protected override void InitWidget() {
        if (UserData.Instance.mEPlatform == EPlatform.eIos) {
            // Only iOS and Android subscribe, so on other platforms a share never unlocks a page.
            PELDEFENNativeShareIOS.Instance.onShareSuccess += onShareCallBack;
        }
        else if (UserData.Instance.mEPlatform == EPlatform.eAndroid) {
            NativeShareAndroid.Instance.androidShareSuccess += onShareCallBack;
        }

        UserData.Instance.OnIphoneX21(mRoot);
        trans_LevelOut = mRoot.Find("LevelOut");
        mLoopScroll = trans_LevelOut.GetComponent<LoopScrollView>();
        btn_back = mRoot.Find("btn-back").GetComponent<Button>();

        tf_ListItem = trans_LevelOut.GetChild(0).GetChild(0);
        btn_back.onClick.AddListener(OnBtnBack);

        goLevelOutItem = Resources.Load("Window/Items/levelOutItem") as GameObject;

        onInitSV();
    }

    public override void OnDisable() {
        OutClear();
        // IsInitSv starts false, so the first enable skips the refresh; after any hide, the next
        // enable redraws the visible cells from saved progress. Clearing IsClickShare makes a
        // share that finishes after leaving this window do nothing.
        IsInitSv = true;
        IsClickShare = false;
    }

    public override void OnEnable() {
        onShowSv();
    }

    public override void Release() {
        EventCenter.RemoveListener(EGameEvent.eUI_LevelOutWindow_Show, Show);
        EventCenter.RemoveListener(EGameEvent.eUI_LevelOutWindow_Hide, Hide);
    }

    protected override void OnAddListener() {
        
    }

    protected override void OnRemoveListener() { }

    protected override void ReleaseWidget() { }

    public void OnBtnBack() {
        EventCenter.Broadcast(EGameEvent.eUI_HomeWindow_Show);
        EventCenter.Broadcast(EGameEvent.eUI_LevelOutWindow_Hide);
    }


    /// <summary>
    /// ScrollView 初始化
    /// </summary>
    private void onInitSV() {
        levelCount = GameData.Instance.mLevelCount;
        page = GameData.Instance.mPageCount;
        // Page count rounded up: 50 levels at 12 per page gives 50/12+1 = 5 cells.
        mCount = levelCount % page == 0 ? levelCount / page : (levelCount / page + 1);
        mLoopScroll.Show(mCount, goLevelOutItem, UpdateSV, 50);

    }

    /// <summary>
    /// 显示当前屏幕的Scrollview 转场操作ScrollView时候会消失
    /// </summary>
    private void onShowSv() {
        if (!IsInitSv) {
            return;
        }

        for (int i = 0; i < tf_ListItem.childCount; i++) {
            // Cells are named by their 1-based page number, while UpdateSV expects a 0-based
            // index, hence the -1.
            UpdateSV(tf_ListItem.GetChild(i).gameObject, int.Parse(tf_ListItem.GetChild(i).name) - 1);
        }
    }

    /// <summary>
    /// 每个Cell的刷新处理 逻辑
    /// </summary>
    private void UpdateSV(GameObject go, int _index) {
        int index = _index + 1;
        go.name = index.ToString();
        Text level = go.transform.Find("level").GetComponent<Text>();
        Text time = go.transform.Find("nun").GetComponent<Text>();
        time.text = string.Empty;
        level.text = "Lv" + index.ToString();
        GameObject lockgo = go.transform.Find("lock").gameObject;
        var btn = go.GetComponent<Button>();
        // Cells are redrawn in place by onShowSv and onShareCallBack, so old handlers are cleared
        // first; otherwise one tap would stack several actions.
        btn.onClick.RemoveAllListeners();
        int savePage = UserData.Instance.GetPage(index); //获取page状态
        //上锁
        if (savePage == 0) {
            lockgo.SetActive(true);
        } else {
            int openCount = 0;
            // Counts unlocked levels in this page. With page=12 and index=2 it checks levels 13
            // through 24.
            for (int i = 1; i < page + 1; i++) {
                int islevel = UserData.Instance.GetLevel(i + page * (index - 1));
                if (islevel == 1) {
                    openCount++;
                }
            }

            // The number of levels actually on this page. With 50 levels it gives 12-(60-50)=2 for
            // the fifth page.
            int showPage = page * index < levelCount ? page : (page - (page * index - levelCount));
            // When every slot is open the cell shows the summed time of the page; otherwise it
            // shows progress such as "5/12".
            if (openCount == page) {
                int countTime = 0;
                for (int i = 1; i < page + 1; i++) {
                    countTime += UserData.Instance.GetTimeLevel(i + page * (index - 1));
                }

                time.text = GameTime.Instance.getStrTime(countTime);
            }
            else {
                time.text = openCount + "/" + showPage;
            }

            lockgo.SetActive(false);
        }

        btn.onClick.AddListener(() => {
            if (savePage == 0) {
                // The first two shares unlock pages; after mSharePagecount reaches 2, a tap on a
                // locked page only shows a reminder and the store review.
                if (UserData.Instance.mSharePagecount < 2) {
                    Remind.Instance.onRemindShow("LG_002");
                    IsClickShare = true;
                    mClickGo = btn.gameObject;
                    Share.Instance.OnShareShow();
                } else {
                    Remind.Instance.onRemindShow("LG_006");
                    Evaluation.Instance.onStoreReview();
                }
            } else if (savePage == 1) {
                OnPlayInLevel(index);
            }
        });
    }

    /// <summary>
    /// 回收ScrollView-item
    /// </summary>
    private void OutClear() { }

    /// <summary>
    /// 页面切换
    /// </summary>
    private void OnPlayInLevel(int num) {
        EventCenter.Broadcast(EGameEvent.eUI_LevelInWindow_InInit, num);
        EventCenter.Broadcast(EGameEvent.eUI_LevelInWindow_Show);
        EventCenter.Broadcast(EGameEvent.eUI_LevelOutWindow_Hide);
    }

    /// <summary>
    /// 分享完之后的回调
    /// </summary>
    private void onShareCallBack() {
        // Acts only on shares started from a locked cell in this window.
        if (IsClickShare) {
            UserData.Instance.mSharePagecount++;
            IsClickShare = false;
            int num = int.Parse(mClickGo.name);
            UserData.Instance.SavePage(num);
            // Unlocks the page and its first level: page 3 at 12 per page unlocks level 25.
            UserData.Instance.SaveLevel((num - 1) * page + 1);
            UpdateSV(mClickGo, num - 1);
            // On the second share the handler unsubscribes itself, matching the limit checked in
            // the click handler.
            if (UserData.Instance.mSharePagecount == 2) {
                if (UserData.Instance.mEPlatform == EPlatform.eIos) {
                    PELDEFENNativeShareIOS.Instance.onShareSuccess -= onShareCallBack;
                }
                else if (UserData.Instance.mEPlatform == EPlatform.eAndroid) {
                    NativeShareAndroid.Instance.androidShareSuccess -= onShareCallBack;
                }
            }
        }
    }
}
