/*
 * Builds the cube pieces of the current level and tears them down again. InitAwakeGo must run
 * first, because it finds the child transforms that every later step uses. Enter subscribes
 * InitData and ClearData to their events, and Exit unsubscribes them. InitData takes one pooled
 * object per entry of GameData's current level, places it under the begin or result parent and
 * records it in GameData's dictionaries. ClearData undoes this: it resets rotation and materials,
 * empties the dictionaries and returns the objects to "GameItemPool".
 */
using System.Collections.Generic;
using UnityEngine;

public class DataGameInit : MivoVik.Singleton<DataGameInit> {
    private Transform mGameRoot; //魔方的根节点
    private Transform mGameBegin; //开始魔方对象
    private Transform mGameResult; //额滴胡魔方对象
    private Transform mGameRay; //射线检测对象
    private Transform mBeginParent; //开始魔方的父对象
    private Transform mResultParent; //额滴胡魔方的父对象

    /// <summary>
    /// 开始魔方块预制件
    /// </summary>
    private GameObject goBeginItem;

    /// <summary>
    /// 额滴胡魔方块预制件
    /// </summary>
    private GameObject goResultItem;

    /// <summary>
    /// 开始魔方块底框
    /// </summary>
    private GameObject goBeginKuang;

    /// <summary>
    /// 额滴胡魔方块底框
    /// </summary>
    private GameObject goResultKuang;
    private GameObject mKeep;

    /// <summary>
    /// Children are found by fixed names, and "keep" and "Beginkuang" are looked up under GameBegin
    /// while "ResultKuang" is looked up under GameResult. If a name is missing, Find returns null
    /// and the next member access throws.
    /// </summary>
    public void InitAwakeGo(Transform transform) {
        mGameRoot = transform;
        mGameBegin = mGameRoot.Find("GameBegin");
        mGameBegin.localPosition = Vector3.zero;
        mKeep = mGameBegin.Find("keep").gameObject;
        mGameResult = mGameRoot.Find("GameResult");
        goResultKuang = mGameResult.Find("ResultKuang").gameObject;
        goBeginKuang = mGameBegin.Find("Beginkuang").gameObject;

        mGameRay = mGameRoot.Find("GameRay");
        mBeginParent = mGameBegin.Find("begin");
        mResultParent = mGameResult.Find("result");


        goBeginItem = Resources.Load("goBeginItem") as GameObject;
        goResultItem = Resources.Load("goResultItem") as GameObject;
    }

    #region EVENT

    #endregion

    #region FUNCTION

    ///方法函数
    public void Enter() {
        // Enter and Exit must be paired. Calling Enter twice makes each handler run twice, and
        // calling Exit without Enter throws ListenerException.
        EventCenter.AddListener(EGameEvent.eGame_DataGame_InitData, InitData);
        EventCenter.AddListener(EGameEvent.eGame_DataGame_ClearData, ClearData);
    }

    public void Exit() {
        EventCenter.RemoveListener(EGameEvent.eGame_DataGame_InitData, InitData);
        EventCenter.RemoveListener(EGameEvent.eGame_DataGame_ClearData, ClearData);
    }



    /// <summary>
    /// The begin parent is scaled before the world-position table is built and before any piece is
    /// placed, so the world positions recorded in Init already include this scale.
    /// </summary>
    private void InitData() {
        mBeginParent.transform.localScale = GameSetItem.Instance.mParentScale;
        GameSetItem.Instance.InitDicWorldPos(mBeginParent);
        Init();
    }


    private void Init() {
        //创建字典
        GameData.Instance.mDicGoGameItem = new Dictionary<GameObject, GameItem>();
        GameData.Instance.mDicResultGameItem = new Dictionary<string, GameItem>();
        GameData.Instance.mDicPrompt = new Dictionary<int, string[]>();
        GameData.Instance.mBeginMaterial = new List<Material>();

        //初始化开始魔方块和额滴魔方块
        foreach (var pair in GameData.Instance.mDicDataLevelCurrent) {
            if (pair.Key == EDataType.eBegin) {
                // Each begin entry passes its key and elements 0 and 1 of its value array to
                // GameItem, so every value array needs at least two elements.
                foreach (var pair1 in pair.Value) {
                    //实例化魔方块对象
                    GameObject go = PoolManager.Instance.Get("GameItemPool");
                    go.layer = LayerMask.NameToLayer("Begin");
                    //设置魔方块的父子关系
                    CreateObject.SetParent(mBeginParent, go);
                    //创建魔方块对象模型类对象
                    GameItem gameItem = new GameItem(pair1.Key, pair1.Value[0], pair1.Value[1]);
                    //设置魔方对象的名称
                    go.name = gameItem.mName;
                    //设置魔方块的相关属性
                    go.transform.localScale = gameItem.mScale;
                    go.transform.localPosition = gameItem.mPosition;
                    // This is read only after the parent and local position are set, so it is the
                    // piece's final position in the scene.
                    gameItem.mWorldPosition = go.transform.position;
                    go.transform.GetComponent<MeshRenderer>().material = gameItem.mMaterial;
                    //保存开始魔方块
                    GameData.Instance.mDicGoGameItem.Add(go, gameItem);
                }
            }
            if (pair.Key == EDataType.eResult) {
                foreach (var pair1 in pair.Value) {
                    //实例化魔方块对象
                    GameObject go = PoolManager.Instance.Get("GameItemPool");
                    go.tag = "Result";
                    go.layer = LayerMask.NameToLayer("Result");
                    //设置魔方块的父子关系
                    CreateObject.SetParent(mResultParent, go);
                    //创建魔方块对象模型类对象
                    GameItem gameItem = new GameItem(pair1.Key, pair1.Value[1]);
                    //设置魔方对象的名称
                    go.name = gameItem.mName;
                    //设置魔方块的相关属性
                    go.transform.localScale = gameItem.mScale;
                    go.transform.localPosition = gameItem.mPosition;
                    go.transform.GetComponent<MeshRenderer>().material = gameItem.mMaterial;
                    //保存额滴胡魔方块
                    GameData.Instance.mDicResultGameItem.Add(go.name, gameItem);
                }
            }

            if (pair.Key == EDataType.ePrompt) {
                foreach (var pair1 in pair.Value) {
                    // Prompt keys must be integer text: "12" becomes 12, a non-number makes
                    // int.Parse throw FormatException, and a repeated number makes Add throw.
                    GameData.Instance.mDicPrompt.Add(int.Parse(pair1.Key), pair1.Value);
                }
            }
        }


        goBeginKuang.transform.localScale = GameSetItem.Instance.mBeginKuangScale;
        goResultKuang.transform.localScale = GameSetItem.Instance.mResultsKuangScale;

        mKeep.SetActive(true);
        // The keep object is shown again and its moveDirection is reset to 0 each time a level is
        // built.
        mKeep.GetComponent<KeepPos>().moveDirection = 0;
    }

    /// <summary>
    /// 销毁场景里的所有物体
    /// </summary>
    private void ClearData() {
        mGameBegin.rotation = Quaternion.identity;


        // Whatever materials the list holds are put back to Opaque rendering before the pieces are
        // released.
        foreach (var material in GameData.Instance.mBeginMaterial) {
            MivoVik.Singleton<ItemFeatures>.Instance.SetMaterialRenderingMode(material, (int)ItemFeatures.MaterialRenderingMode.Opaque);
        }

        // The two piece dictionaries are null-checked, so ClearData does not fail on them if it
        // runs before Init has created them.
        if (GameData.Instance.mDicGoGameItem != null) {
            // The keys are copied first, because assigning through the indexer while enumerating
            // Keys would make the enumerator throw.
            var tList = new List<GameObject>(GameData.Instance.mDicGoGameItem.Keys);

            foreach (var go in tList) {
                GameData.Instance.mDicGoGameItem[go] = null;
            }
            tList.Clear();

            GameData.Instance.mDicGoGameItem.Clear();
        }


        if (GameData.Instance.mDicResultGameItem != null) {
            var ot = new List<string>(GameData.Instance.mDicResultGameItem.Keys);
            foreach (var t in ot) {
                GameData.Instance.mDicResultGameItem[t] = null;
            }
            ot.Clear();

            GameData.Instance.mDicResultGameItem.Clear();
        }


        GameData.Instance.mDicPrompt.Clear();


        // Goes from the last child to the first, so if releasing a child detaches it from the
        // parent, the indices still to visit do not shift.
        for (var i = mBeginParent.childCount - 1; i >= 0; i--) {
            var tGo = mBeginParent.GetChild(i).gameObject;
            // Only children on the Begin layer go back to the pool; any other child of the begin
            // parent stays. Under the result parent, every child is released.
            if (tGo.layer == LayerMask.NameToLayer("Begin")) {
                // Tag and layer are reset so a reused pool object carries nothing from this level;
                // Init sets the layer again, and sets the tag only for result pieces.
                tGo.tag = "Untagged"; //释放标签
                tGo.layer = LayerMask.NameToLayer("Default");

                PoolManager.Instance.Release("GameItemPool", tGo);
            }
        }
        for (var i = mResultParent.childCount - 1; i >= 0; i--) {
            var tGo = mResultParent.GetChild(i).gameObject;
            tGo.tag = "Untagged"; //释放标签
            tGo.layer = LayerMask.NameToLayer("Default");
            PoolManager.Instance.Release("GameItemPool", tGo);
        }


        mKeep.SetActive(false);
    }

    #endregion
}
