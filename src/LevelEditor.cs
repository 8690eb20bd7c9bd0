/*
 * Builds level data interactively and writes it to the level data file. OnBeginEditor fills
 * mBeginRoot with a cube of editable cells; OnSaveBegin stores the active cells as the start
 * layout, and InitDataEd swaps them for pooled playable items. Player moves reach SetPromptR and
 * SetPromptC, which log steps in dicPrompt, and setting IsPromptEditorUpdate makes Update rebuild
 * the start layout and clear that log. Saving runs in order: OnSaveBegin, then OnSaveEnd, which
 * needs the flag InitDataEd sets, then OnSaveLast, which needs OnSaveEnd and hands the joined
 * strings to SaveLineData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/*
 * 创建执行流程
 * 1布置着色器并标记棋盘格类型
 * 2布置关卡中障碍物
 * 3布置和障碍物属性相同的兴欣星    
*/
public class LevelEditor : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest instance; KeepPos reaches SetPromptR through it.
    /// </summary>
    public static LevelEditor Instance = null;
    /// <summary>
    /// 是否编辑器模式
    /// </summary>
    public bool IsEditor = false;
    /// <summary>
    /// 开始方框根节点
    /// </summary>
    public Transform mBeginRoot;
    public GameObject goEditorItem;
    public GameObject mainCanvas;
    /// <summary>
    /// 输入关
    /// </summary>
    public InputField mInputField;
    /// <summary>
    /// 当前关卡数
    /// </summary>
    public int mInputLevel = 0;
    /// <summary>
    /// 阶数
    /// </summary>
    public EColumns pageCout = EColumns.eThree;

    /// <summary>
    /// 控制保存Btn状态
    /// </summary>
    public bool IsSaveEidorBegin = false;
    /// <summary>
    /// Set by OnSaveEnd; OnSaveLast refuses to write until it is true.
    /// </summary>
    private bool IsSaveEnd = false;
    public List<GameObject> goBtnList;

    /// <summary>
    /// Prompt更新
    /// </summary>
    public bool IsPromptEditorUpdate = false;
    /// <summary>
    /// 保存 begin 字符串
    /// </summary>
    public string strBeginSave = string.Empty;
    /// <summary>
    /// Prompt保存字符串
    /// </summary>
    public string strPromptSave = string.Empty;
    /// <summary>
    /// end 保存字符串
    /// </summary>
    public string strEndSave = string.Empty;
    /// <summary>
    /// 关卡信息
    /// </summary>
    public string strInfoSave = string.Empty;

    /// <summary>
    /// 当前关卡
    /// </summary>
    public int mLevelNum = 1;

    /// <summary>
    /// Prompt log keyed 1, 2, 3 and so on; entries are added at num and removed only from the end,
    /// so the keys stay contiguous from 1 to num - 1. Each value holds a kind, "R" or "C", and its
    /// data.
    /// </summary>
    Dictionary<int, string[]> dicPrompt;
    private int num = 1;//动画序号
    public string mNamePrompt = string.Empty;
    /// <summary>
    /// Read by SetPromptC to build C entries and cleared by onUpdatePrompt.
    /// </summary>
    public string mBeginName = string.Empty;
    public string mEndName = string.Empty;


    /// <summary>
    /// Awake pushes the inspector's IsEditor into GameData so other scripts, KeepPos among them,
    /// can test editor mode before OnBeginEditor runs.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        GameData.Instance.IsGameEditor = IsEditor;
    }
    /// <summary>
    /// 初始化编辑模式
    /// </summary>
    public void OnBeginEditor()
    {
        // With IsEditor false only the two flags change; in editor mode the prompt log and item
        // map are replaced and the cell grid is built.
        GameData.Instance.IsGameEditor = IsEditor;
        UserData.Instance.IsMainGameStart = true;
        if (IsEditor)
        {
            dicPrompt = new Dictionary<int, string[]>();
            GameData.Instance.mDicGoGameItem = new Dictionary<GameObject, GameItem>();
            GameData.Instance.eColumns = pageCout;
            GameObject goBeginKuang = GameObject.Find("GameRoot/GameBegin").transform.Find("Beginkuang").gameObject;
            goBeginKuang.transform.localScale = GameSetItem.Instance.mBeginKuangScale;
            goBeginKuang.SetActive(true);

            mainCanvas.SetActive(true);
            OnCreateAll();//布置格子
        }
    }
    /// <summary>
    /// 播放关卡数据
    /// </summary>
    public void OnPlayMainGametx()
    {
        // Leaves editor mode before broadcasting, so handlers that read GameData.IsGameEditor see
        // false; mInputLevel is the level passed with eUI_InitMainGame.
        GameData.Instance.IsGameEditor = false;
        IsEditor = false;
        EventCenter.Broadcast(EGameEvent.eUI_RealseMainGame);
        GameData.Instance.onUpdateGameData();
        EventCenter.Broadcast<int>(EGameEvent.eUI_InitMainGame, mInputLevel);

    }
    void Start()
    {
        mInputField.text = GameData.Instance.mLevelCount.ToString();
        mInputLevel = GameData.Instance.mLevelCount;
        EventCenter.Broadcast(EGameEvent.eUI_GameMainWindow_Show);

    }

    void Update()
    {
        // onUpdatePrompt runs inside Update, so a request flagged from anywhere is handled on the
        // next frame, at most once per frame.
        if (IsPromptEditorUpdate)
        {
            IsPromptEditorUpdate = false;
            onUpdatePrompt();
        }
    }

    #region               布局
    /// <summary>
    /// 根据列数创建对象
    /// </summary>
    private void OnCreateAll()
    {
        // Creates n x n x n cells where n is (int)pageCout, named i_j_k with 1-based indices; if n
        // were 3, that is 27 cells from 1_1_1 to 3_3_3.
        int anum = (int)pageCout;
        mBeginRoot.localScale = GameSetItem.Instance.mParentScale;
        for (int i = 1; i <= anum; i++)
        {
            for (int j = 1; j <= anum; j++)
            {
                for (int k = 1; k <= anum; k++)
                {
                    GameObject goItem = CreateObject.AddChild(mBeginRoot.gameObject, goEditorItem);
                    goItem.name = i.ToString() + "_" + j.ToString() + "_" + k.ToString();
                    goItem.transform.localScale = Vector3.one;
                    // Each name must be a key of mDicItemPos, otherwise the indexer throws
                    // KeyNotFoundException.
                    goItem.transform.localPosition = GameSetItem.Instance.mDicItemPos[goItem.name];
                    goItem.layer = LayerMask.NameToLayer("Begin");
                }
            }
        }

    }


    #endregion

    #region               保存
    /// <summary>
    /// Writes the active cells' start layout to GameData's current level, as name to {type number,
    /// color key}, and to strBeginSave, then InitDataEd swaps the cells for playable items.
    /// Inactive cells are skipped; two cells with the same name make Dictionary.Add throw.
    /// </summary>
    public void OnSaveBegin()
    {
        strBeginSave = string.Empty;
        mBeginRoot.localRotation = Quaternion.identity;
        Dictionary<string, string[]> dicTemp = new Dictionary<string, string[]>();
        GameData.Instance.InitData(1);
        GameData.Instance.eColumns = pageCout;
        Debug.Log("保存begin");
        StringBuilder sbTemp = new StringBuilder();
        for (int i = 0; i < mBeginRoot.childCount; i++)
        {
            if(mBeginRoot.GetChild(i).gameObject.activeSelf)
            {
                GameObject goTemp = mBeginRoot.GetChild(i).gameObject;
                EditorItem mEditorItem = goTemp.GetComponent<EditorItem>();
                string[] strTemp = new string[] { ((int)mEditorItem.mEItmType).ToString(), mEditorItem.colorItem.key };
                dicTemp.Add(goTemp.name, strTemp);
                // Each cell adds name=type#key|, so two cells give a string such as
                // 1_1_1=T#K|1_1_2=T#K| before the last | is cut.
                string str = goTemp.name + "=" + (int)mEditorItem.mEItmType + "#" + mEditorItem.colorItem.key+"|";
                sbTemp.Append(str);
            }
        }
        GameData.Instance.mDicDataLevelCurrent[EDataType.eBegin] = dicTemp;
        strBeginSave = sbTemp.ToString();
        // Needs at least one active cell: on an empty string Substring(0, -1) throws
        // ArgumentOutOfRangeException.
        strBeginSave = strBeginSave.Substring(0, strBeginSave.Length - 1);

        InitDataEd();
        goBtnList[0].SetActive(false);
    }

    /// <summary>
    /// Serializes the prompt log and the current items' state into strPromptSave and strEndSave; it
    /// runs only after InitDataEd has set IsSaveEidorBegin.
    /// </summary>
    public void OnSaveEnd()
    {
        if (IsSaveEidorBegin == false)
        {
            Debug.LogError("mei kai==");
            return;
        }

        strPromptSave = string.Empty;
        strEndSave = string.Empty;
        strInfoSave = string.Empty;

        foreach (var p in dicPrompt)
        {
            // Entries become key=kind,data joined by |, for example 1=R,10|2=R,-1; an empty log
            // makes the Substring below throw.
            strPromptSave += p.Key + "=" + p.Value[0] + "," + p.Value[1] + "|";
        }
        strPromptSave= strPromptSave.Substring(0, strPromptSave.Length - 1);
        Debug.Log("strPromptSave-----" + strPromptSave);


        for (int i = 0; i < mBeginRoot.childCount; i++)
        {
            // Keyed by the string of the cell's world position, so each cell must sit where
            // InitDicWorldPos recorded one, or the lookup throws KeyNotFoundException.
            string strTempPos = GameSetItem.Instance.mDicWorldPos[mBeginRoot.GetChild(i).position.ToString()];
            GameItem mGameItem = GameData.Instance.mDicGoGameItem[mBeginRoot.GetChild(i).gameObject];
            // Each item adds position=type#color|, read from the GameItem registered for that
            // object in mDicGoGameItem.
            strEndSave += strTempPos + "=" + (int)mGameItem.mEItemType + "#" + mGameItem.mColor + "|";
        }
        strEndSave = strEndSave.Substring(0, strEndSave.Length - 1);
        strInfoSave = "1-1" + "," + (int)pageCout;//关卡信息
        // The suggested next level index is mLevelNum + 1, and OnSaveLast reads the index back
        // from this field.
        mInputField.text = (mLevelNum + 1).ToString();//通关一次 保存成功自动增加一关
        IsSaveEnd = true;
        goBtnList[1].SetActive(false);
    }

    /// <summary>
    /// 合并保存
    /// </summary>
    public void OnSaveLast()
    {
        if (IsSaveEnd == false)
        {
            Debug.LogError("结果没保存");
            return;
        }
        // Clearing IsSaveEidorBegin blocks OnSaveEnd until InitDataEd runs again; IsSaveEnd stays
        // set.
        IsSaveEidorBegin = false;
        // The record is begin^end^prompt^info@, four sections split by ^ and ended by @, which
        // SaveLineData treats as the line terminator.
        string strLevelFull = strBeginSave + "^" + strEndSave + "^" + strPromptSave + "^" + strInfoSave + "@";
        Debug.Log(strLevelFull);

        // The field text must parse as an integer, otherwise int.Parse throws FormatException
        // before anything is written.
        mInputLevel = int.Parse(mInputField.text);
        SaveLineData(strLevelFull, mInputLevel);
        goBtnList[2].SetActive(false);
    }

    private void InitDataEd()
    {
        // Object.Destroy takes effect at the end of the frame, so the editor cells are still
        // children while InitDicWorldPos reads mBeginRoot below.
        for (int i = mBeginRoot.childCount - 1; i >= 0; i--)
        {
            Destroy(mBeginRoot.GetChild(i).gameObject);
        }

        mBeginRoot.parent.localRotation = Quaternion.identity;
        GameSetItem.Instance.InitDicWorldPos(mBeginRoot);
        Transform mGameRoot = GameRoot.Instance.transform;
        MivoVik.Singleton<RayGetGo>.Instance.InitAwake(mGameRoot);
        mLevelNum = GameData.Instance.mLevelCount;
        mInputField.text = mLevelNum.ToString();

        GameData.Instance.mDicGoGameItem = new Dictionary<GameObject, GameItem>();
        GameData.Instance.mDicPrompt = new Dictionary<int, string[]>();

        foreach (var beginrs in GameData.Instance.mDicDataLevelCurrent)
        {
            if (beginrs.Key == EDataType.eBegin)
            {
                foreach (var rs in beginrs.Value)
                {
                    GameObject goItem = PoolManager.Instance.Get("GameItemPool");
                    goItem.layer = LayerMask.NameToLayer("Begin");
                    CreateObject.SetParent(mBeginRoot, goItem);
                    // Each entry of the saved eBegin layout becomes a pooled object whose name,
                    // scale, position and material come from a GameItem built from the cell name,
                    // type and color key.
                    GameItem mGameItem = new GameItem(rs.Key, rs.Value[0], rs.Value[1]);
                    goItem.name = mGameItem.mName;
                    goItem.transform.localScale = mGameItem.mScale;
                    goItem.transform.localPosition = mGameItem.mPosition;
                    mGameItem.mWorldPosition = goItem.transform.position;
                    goItem.transform.GetComponent<MeshRenderer>().material = mGameItem.mMaterial;
                    GameData.Instance.mDicGoGameItem.Add(goItem, mGameItem);
                }
            }
        }
        mBeginRoot.localScale = GameSetItem.Instance.mParentScale;
        UserData.Instance.IsMainGameStart = true;
        // Setting IsSaveEidorBegin unlocks OnSaveEnd; the broadcast is sent after the new items
        // are registered.
        IsSaveEidorBegin = true;
        EventCenter.Broadcast(EGameEvent.eGame_RayGetGo_Init);
    }

    /// <summary>
    /// Restores the start layout saved by OnSaveBegin and empties the prompt log, so recording
    /// starts again from step 1. Unlike InitDataEd, it returns the current children to GameItemPool
    /// instead of destroying them.
    /// </summary>
    private void onUpdatePrompt()
    {
        mBeginRoot.parent.localRotation = Quaternion.identity;
        GameData.Instance.mDicGoGameItem.Clear();
        GameData.Instance.mDicGoGameItem = new Dictionary<GameObject, GameItem>();
        GameData.Instance.mDicPrompt = new Dictionary<int, string[]>();
        for (int i = mBeginRoot.childCount - 1; i >= 0; i--)
        {
            PoolManager.Instance.Release("GameItemPool",mBeginRoot.GetChild(i).gameObject);
        }
        foreach (var beginrs in GameData.Instance.mDicDataLevelCurrent)
        {
            if (beginrs.Key == EDataType.eBegin)
            {
                foreach (var rs in beginrs.Value)
                {
                    GameObject goItem = PoolManager.Instance.Get("GameItemPool");
                    goItem.layer = LayerMask.NameToLayer("Begin");
                    CreateObject.SetParent(mBeginRoot, goItem);
                    GameItem mGameItem = new GameItem(rs.Key, rs.Value[0], rs.Value[1]);
                    goItem.name = mGameItem.mName;
                    goItem.transform.localScale = mGameItem.mScale;
                    goItem.transform.localPosition = mGameItem.mPosition;
                    mGameItem.mWorldPosition = goItem.transform.position;
                    goItem.transform.GetComponent<MeshRenderer>().material = mGameItem.mMaterial;
                    GameData.Instance.mDicGoGameItem.Add(goItem, mGameItem);
                }
            }
        }

        dicPrompt.Clear();
        dicPrompt = new Dictionary<int, string[]>();
        // num returns to 1 to match the empty log, keeping keys contiguous from 1.
        num = 1;
        mNamePrompt = string.Empty;

        mBeginName = string.Empty;
        mEndName = string.Empty;
    }

    /// <summary>
    /// Appends an R step to dicPrompt and folds it into the steps before it. 0 is dropped and 2 is
    /// kept without folding. Two adjacent R steps of the same size (1 or 10) that sum to 0 cancel
    /// and are both removed; if they point the same way and the step before them is also an R step
    /// of that size, the three become one step with that step's sign flipped. A preceding C step
    /// stops folding, since only R entries are compared.
    /// </summary>
    public void SetPromptR(int mkeep)
    {
        if (mkeep == 0)//移动到原地
        {
            return;
        }

        string[] strTemp = new string[] { "R", mkeep.ToString() };
        if (mkeep == 2)
        {
            Debug.LogError("mkeep==" + mkeep);
        }
        dicPrompt.Add(num, strTemp);
        num++;

        if (dicPrompt.Count < 2)
        {
            return;
        }


        if (mkeep == 2)//z === 不让加
        {
            return;
        }

        if (dicPrompt[num - 2][0] == "R")
        {
            int minPre = int.Parse(dicPrompt[num - 2][1]);
            // value is 1 for a step of size 1 and 10 otherwise; since 0 and 2 have already
            // returned, 10 or -10 is what reaches the else from KeepPos's table.
            int value = 1;
            if (Mathf.Abs(mkeep) == 1)
            {
                value = 1;
            }
            else
            {
                value = 10;
            }

            if ((Mathf.Abs(minPre) == value) && (Mathf.Abs(mkeep) == value))
            {
                // Example: log 1:R,1, new step -1 stored at 2 and num becomes 3; 1 + -1 = 0, so
                // keys 2 and 1 are removed and num is back to 1.
                int mMinPreOver = minPre + mkeep;
                if (mMinPreOver == 0)
                {
                    dicPrompt.Remove(num - 1);
                    dicPrompt.Remove(num - 2);
                    num = num - 2;
                    return;
                }
                else//向前获取值 看是否栈中叠加
                {
                    // Example: log 1:R,10 and 2:R,10, new step 10 at key 3, num 4; key 1 is an R
                    // of size 10, so keys 3 and 2 go, key 1 becomes R,-10 and num is 2.
                    if (dicPrompt.Count >= 3 && dicPrompt[num - 3][0] == "R")
                    {
                        int minPre2 = int.Parse(dicPrompt[num - 3][1]);
                        if (Mathf.Abs(minPre2) == value)
                        {
                            dicPrompt.Remove(num - 1);
                            dicPrompt.Remove(num - 2);
                            strTemp = new string[] { "R", -minPre2 + "" };
                            dicPrompt[num - 3] = strTemp;
                            num = num - 2;
                            return;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds a C entry unless mBeginName equals mEndPrompt. A C entry sits between R steps, so
    /// SetPromptR never merges across it.
    /// </summary>
    public void SetPromptC(string mEndPrompt)
    {
        if (mBeginName == mEndPrompt)
        {
            return;
        }
        // The value reads mBeginName-mEndName+mEndPrompt.
        string[] strTemp = new string[] { "C", mBeginName + "-" + mEndName + "+" + mEndPrompt };
        dicPrompt.Add(num, strTemp);
        num++;
    }

    public void OnBtnGetDic()
    {
        foreach (var item in dicPrompt)
        {
            Debug.Log(item.Key + "==" + item.Value[0] + "==" + item.Value[1]);
        }
    }

    /// <summary>
    /// 保存关卡数据
    /// </summary>
    /// <param name="data"></param>
    /// <param name="index"></param>
    private void SaveLineData(string data, int index)
    {
        // Writes one level record into the file at mLevelDataPath. For an index up to
        // mDicOneLine's Count the entry is set and the whole file is rewritten, one line per entry
        // in enumeration order; a larger index appends only this record and leaves the dictionary
        // as it was. Example: with 5 entries, index 3 rewrites the file and index 6 appends.
        string url = GamePathDataInfo.Instance.mLevelDataPath;
        Dictionary<int, string> dicTemp = GameData.Instance.mDicOneLine;
        if (index <= dicTemp.Count)
        {
            dicTemp[index] = data;
            if (File.Exists(url))
            {
                File.Delete(url);
            }
            StreamWriter srWriter = File.CreateText(url);
            foreach (var item in dicTemp)
            {
                // TrimEnd removes every trailing @ before one is added, so each line ends with
                // exactly one: x@@ becomes x@, and x becomes x@.
                srWriter.WriteLine(item.Value.TrimEnd('@') + "@");
            }
            srWriter.Close();
            srWriter.Dispose();
        }
        else if (index > dicTemp.Count)
        {
            StreamWriter srWriter;
            if (File.Exists(url) == false)
            {
                srWriter = File.CreateText(url);
            }
            else
            {
                srWriter = File.AppendText(url);
            }
            // data already ends with @ from OnSaveLast, so the appended line ends the same way as
            // rewritten ones.
            srWriter.WriteLine(data);
            srWriter.Close();
            srWriter.Dispose();
        }

    }
    #endregion
}
