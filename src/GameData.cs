/*
 * Loads level and color data from the text held by GameDataManager and parses it into dictionaries
 * for the game to query. GameData is a lazily created singleton. Both the constructor and
 * onUpdateGameData re-initialise GameDataManager first, then rebuild the color map and the level
 * map from its text fields. InitData picks a level, saves it, and parses that level's record into
 * mDicDataLevelCurrent. As a side effect it also sets eColumns and resets the material state.
 * Colors are stored as text, with each channel written as an integer equal to the channel times
 * 1000.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class GameData {
    /// <summary>
    /// Created on the first read of Instance and kept from then on.
    /// </summary>
    private static GameData instance = null;

    // 一笔画（老版本）
    private int mOneLineLevelCount;
    /// <summary>
    /// Level records keyed from 1 in the order they appear in the text. mOneLineLevelCount is kept
    /// equal to its Count.
    /// </summary>
    private Dictionary<int, string> mDic = new Dictionary<int, string>();

    public bool IsGameEditor = false;

    public GameData() {
        // Must run before the two loads below, because both read text fields from GameDataManager.
        GameDataManager.Instance.Init();

        //获取小写的色块排序简称对应的颜色字典
        mDicColor = getDicColor();
        //获取老版一笔画关卡字典
        mDic = GetDicOneLine();
        mOneLineLevelCount = mDic.Count;
    }

    public static GameData Instance {
        get {
            if (instance == null) {
                instance = new GameData();
            }
            return instance;
        }
    }

    /// <summary>
    /// Repeats the constructor's load sequence on the existing instance, replacing the color map,
    /// the level map and the level count.
    /// </summary>
    public void onUpdateGameData() {
        if (Instance != null) {
            GameDataManager.Instance.Init();

            mDicColor = getDicColor();
            mDic = GetDicOneLine();
            mOneLineLevelCount = mDic.Count;
        }
    }

    public void InitData(int mLevel) {
        GameSetItem.Instance.New();

        // Only one step back is taken here. With 100 levels, level 101 becomes 100 and is written
        // to mCurrentPlayLevel. Level 102 stays 101 here and is stepped back again inside
        // GetDicDataType.
        if (mLevel > mOneLineLevelCount) {
            Debug.LogError("大于光卡==" + mLevel + "--总关卡数" + mOneLineLevelCount);
            mLevel--;
            UserData.Instance.mCurrentPlayLevel = mLevel;
        }

        UserData.Instance.SaveCurrentLevel(mLevel);

        // Parses the chosen level's record; this call also updates eColumns.
        mDicDataLevelCurrent = GetKeyDicDataList(mLevel);
    }

    //刷新游戏数据
    public void RefreshData() {
    }

    #region  关卡信息
    //关卡信息，列分类
    public EColumns eColumns { get; set; }

    /// <summary>
    /// Only "3", "4" and "5" are recognised. Any other value leaves eColumns at its previous
    /// setting.
    /// </summary>
    private void GetEColumns(string num) {
        switch (num) {
            case "3":
                eColumns = EColumns.eThree;
                break;

            case "4":
                eColumns = EColumns.eFour;
                break;

            case "5":
                eColumns = EColumns.eFive;
                break;
        }
    }

    //总关卡数
    public int mLevelCount {
        get {
            return mOneLineLevelCount;
        }
        private set {
            mOneLineLevelCount = value;
        }
    }

    //每页显示最多关卡数
    public int mPageCount {
        get {
            return 12;
        }
    }

    //指定关卡所在页数
    public int mCurrentPage(int level) {
        // Rounds up to whole pages of 12. Level 12 gives page 1, level 13 gives page 2, and level
        // 0 gives page 0.
        int mPage = level % mPageCount == 0 ? level / mPageCount : (level / mPageCount + 1);
        return mPage;
    }

    //方块材质总数
    public int mCubeMaterialCount { get; set; }

    public Dictionary<EDataType, Dictionary<string, string[]>> mDicDataLevelCurrent { get; set; }

    //关卡初始色块材质
    public List<Material> mBeginMaterial { get; set; }

    public Dictionary<string, string> mHadCubeMaterial { get; set; }

    //一笔画关卡图卡
    public Dictionary<int, string> mDicOneLine {
        get {
            return mDic;
        }
        private set {
            mDic = value;
        }
    }

    private Dictionary<int, string> GetDicOneLine() {
        Dictionary<int, string> mDicOneLine = new Dictionary<int, string>();
        string mStr = GameDataManager.Instance.mLevelDataTxt;
        //去掉字符串中多余的换行符
        char[] curChars = mStr.ToCharArray();
        StringBuilder sb = new StringBuilder();
        // Drops every CR and LF, so a record may span several lines in the source. Line breaks
        // inside a record are removed too.
        for (int i = 0; i < curChars.Length; i++) {
            if (curChars[i] != '\r' && curChars[i] != '\n') {
                sb.Append(curChars[i]);
            }
        }
        //截取一次后，应编辑器获取不到末尾空白，末尾有个@符号，会导致最后一个空值
        string mNewStr = sb.ToString();
        string[] mStrPage = mNewStr.Split('@');
        // Stopping one short skips the empty piece after the final '@'. For example, "a@b@" gives
        // {1:"a", 2:"b"}. Text with no trailing '@' loses its last record, and empty text gives an
        // empty map.
        for (int i = 0; i < mStrPage.Length - 1; i++) {
            mDicOneLine.Add(i + 1, mStrPage[i]);
        }
        return mDicOneLine;
    }

    //获取关卡小块类型
    private Dictionary<EDataType, string> GetDicDataType(int mLevel) {
        Dictionary<EDataType, string> mDicDataType = new Dictionary<EDataType, string>();

        if (mLevel > mDic.Count) {
            Debug.LogError("超出总关卡数");
            mLevel--;
        }

        // Level 0 or below, or a level still past the end after one decrement, throws
        // KeyNotFoundException.
        string str = mDic[mLevel];
        // A record holds four '^'-separated parts in the order begin, result, prompt, info. Fewer
        // than four parts throws IndexOutOfRangeException.
        string[] strs = str.Split('^');

        mDicDataType.Add(EDataType.eBegin, strs[0]);
        mDicDataType.Add(EDataType.eResult, strs[1]);
        mDicDataType.Add(EDataType.ePrompt, strs[2]);
        mDicDataType.Add(EDataType.eInfoLevel, strs[3]);

        return mDicDataType;
    }

    //获取指定关卡当前信息
    private Dictionary<EDataType, Dictionary<string, string[]>> GetKeyDicDataList(int mLevel) {
        // Reset on every level load, before parsing.
        mCubeMaterialCount = 0;
        mHadCubeMaterial = new Dictionary<string, string>();

        Dictionary<EDataType, Dictionary<string, string[]>> mDicCurrentDataLevel = new Dictionary<EDataType, Dictionary<string, string[]>>();
        Dictionary<EDataType, string> mDicDataType = GetDicDataType(mLevel);

        Dictionary<string, string[]> mHardBeginList = new Dictionary<string, string[]>();
        string strHardBegin = mDicDataType[EDataType.eBegin];
        // Entries are separated by '|', and each entry has the form key=v1#v2. For example,
        // "a=1#2|b=3" gives {a:[1,2], b:[3]}. A repeated key throws ArgumentException, and an
        // entry without '=' throws IndexOutOfRangeException.
        string[] strsHardBegin = strHardBegin.Split('|');
        for (int i = 0; i < strsHardBegin.Length; i++) {
            string[] mStrHardBegin = strsHardBegin[i].Split('=');
            string strHardBeginKey = mStrHardBegin[0];
            string[] strsHardBeginValue = mStrHardBegin[1].Split('#');
            mHardBeginList.Add(strHardBeginKey, strsHardBeginValue);
        }
        mDicCurrentDataLevel.Add(EDataType.eBegin, mHardBeginList);

        Dictionary<string, string[]> mResultList = new Dictionary<string, string[]>();
        string strResult = mDicDataType[EDataType.eResult];
        string[] strsResult = strResult.Split('|');
        for (int j = 0; j < strsResult.Length; j++) {
            string[] strResultTemp = strsResult[j].Split('=');
            string strResultKey = strResultTemp[0];
            string[] strResultValue = strResultTemp[1].Split('#');
            mResultList.Add(strResultKey, strResultValue);
        }
        mDicCurrentDataLevel.Add(EDataType.eResult, mResultList);

        Dictionary<string, string[]> mCubePromptList = new Dictionary<string, string[]>();
        string strPromptList = mDicDataType[EDataType.ePrompt];
        string[] strsCubePromptList = strPromptList.Split('|');
        for (int k = 0; k < strsCubePromptList.Length; k++) {
            string[] strCubePromptListTemp = strsCubePromptList[k].Split('=');
            string strCubePromptListKey = strCubePromptListTemp[0];
            // Unlike the begin and result parts, prompt values are separated by ',' rather than
            // '#'.
            string[] strsCubePromptListValue = strCubePromptListTemp[1].Split(',');
            mCubePromptList.Add(strCubePromptListKey, strsCubePromptListValue);
        }
        mDicCurrentDataLevel.Add(EDataType.ePrompt, mCubePromptList);

        //关卡指定提示次数，和关卡列次数图块样式
        Dictionary<string, string[]> mCubeLevelInfoList = new Dictionary<string, string[]>();
        string mLevelInfoList = mDicDataType[EDataType.eInfoLevel];
        string[] strsLevelInfoList = mLevelInfoList.Split(',');
        // The second comma-separated field of the info part selects the column layout.
        GetEColumns(strsLevelInfoList[1]);

        // The whole info array is stored under the level number as a string key, for example "7".
        mCubeLevelInfoList.Add(mLevel.ToString(), strsLevelInfoList);
        mDicCurrentDataLevel.Add(EDataType.eInfoLevel, mCubeLevelInfoList);

        return mDicCurrentDataLevel;
    }

    /// <summary>
    /// Parses only the result and info parts, using the same formats as GetKeyDicDataList. It does
    /// not change eColumns, mCubeMaterialCount or mHadCubeMaterial, so reading another level leaves
    /// the current level's state untouched.
    /// </summary>
    public Dictionary<EDataType, Dictionary<string, string[]>> GetDicResultKeyList(int mLevel) {
        Dictionary<EDataType, Dictionary<string, string[]>> mDicCurrentDataLevel = new Dictionary<EDataType, Dictionary<string, string[]>>();
        Dictionary<EDataType, string> mDicDataType = GetDicDataType(mLevel);

        Dictionary<string, string[]> mResultList = new Dictionary<string, string[]>();
        string strResult = mDicDataType[EDataType.eResult];
        string[] strsResult = strResult.Split('|');
        for (int i = 0; i < strsResult.Length; i++) {
            string[] strResultTemp = strsResult[i].Split('=');
            string strResultKey = strResultTemp[0];
            string[] strResultValue = strResultTemp[1].Split('#');
            mResultList.Add(strResultKey, strResultValue);
        }
        mDicCurrentDataLevel.Add(EDataType.eResult, mResultList);

        Dictionary<string, string[]> mCubeLevelInfoList = new Dictionary<string, string[]>();
        string mLevelInfoList = mDicDataType[EDataType.eInfoLevel];
        string[] strsLevelInfoList = mLevelInfoList.Split(',');

        mCubeLevelInfoList.Add(mLevel.ToString(), strsLevelInfoList);
        mDicCurrentDataLevel.Add(EDataType.eInfoLevel, mCubeLevelInfoList);

        return mDicCurrentDataLevel;
    }
    #endregion

    #region  全局通用字符拼接
    /// <summary>
    /// 通过UnityEngine.Color获取拼接的字符串
    /// </summary>
    public string GetStrColor(Color mColor) {
        // Each channel is multiplied by 1000 and truncated toward zero. For example, (1, 0.5,
        // 0.25, 1) gives "1000,500,250,1000". Any detail finer than 0.001 is lost on a round trip.
        return (int)(mColor.r * 1000) + "," + (int)(mColor.g * 1000) + "," + (int)(mColor.b * 1000) + "," + (int)(mColor.a * 1000);
    }

    /// <summary>
    /// 拼接的字符串获取UnityEngine.Color
    /// </summary>
    public Color GetColorFromStr(string mStr) {
        // Reverses GetStrColor. It needs at least four integer fields; otherwise it throws
        // FormatException or IndexOutOfRangeException.
        string[] mStrContent = mStr.Split(',');
        return new Color(int.Parse(mStrContent[0]) / 1000f, int.Parse(mStrContent[1]) / 1000f,
            int.Parse(mStrContent[2]) / 1000f, int.Parse(mStrContent[3]) / 1000f);
    }
    #endregion

    #region  方块
    public Dictionary<GameObject, GameItem> mDicGoGameItem { get; set; }

    public Dictionary<string, GameItem> mDicResultGameItem { get; set; }

    #endregion

    #region  提示缓存数据
    //提示数据每个UI提示数量
    public Dictionary<int, string[]> mDicPrompt { get; set; }

    public Dictionary<string, Color> mDicColor { get; set; }

    /// <summary>
    /// 获取小写颜色排序简称对应的Color数据字典
    /// </summary>
    private Dictionary<string, Color> getDicColor() {
        Dictionary<string, Color> mColorDic = new Dictionary<string, Color>();
        string mStr = GameDataManager.Instance.mColorDataTxt;
        //去掉字符串中多余的换行符
        char[] curChars = mStr.ToCharArray();
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < curChars.Length; i++) {
            // Same line-break removal as GetDicOneLine, so a color record may also span lines.
            if (curChars[i] != '\r' && curChars[i] != '\n') {
                sb.Append(curChars[i]);
            }
        }
        //截取一次后，应编辑器获取不到末尾空白，末尾有个@符号，会导致最后一个空值

        string newStr = sb.ToString();
        string[] mStrPage = newStr.Split('@');
        // Each '@'-separated record has the form name=r,g,b,a, and the same trailing-'@' rule as
        // the level text applies. A repeated name throws ArgumentException.
        for (int i = 0; i < mStrPage.Length - 1; i++) {
            string[] mColorStrs = mStrPage[i].Split('=');
            mColorDic.Add(mColorStrs[0], GetColorFromStr(mColorStrs[1]));
        }
        return mColorDic;
    }
    #endregion
}
