/*
 * Holds string constants for the paths of the UI window prefabs, and a lazily created singleton
 * that works out where level data and cube colour data are stored. GamePathInfo only holds
 * constants. GamePathDataInfo fixes both data paths once, in its constructor. They are either
 * relative "Data/" paths or full platform paths built by getPath, which reads the current platform
 * from UserData.
 */
using UnityEngine;

public class GamePathInfo
{
    /// <summary>
    /// 加载登录界面
    /// </summary>
    public const string LoadGameLoginUI = "Window/LoinWindow";
    /// <summary>
    /// 游戏主界面
    /// </summary>
    public const string LoadGameMainUI = "Window/GameMainWindow";
    /// <summary>
    /// 游戏首页界面
    /// </summary>
    public const string LoadGameHomeUI = "Window/HomeWindow";
    /// <summary>
    /// 游戏界面关卡选择界面
    /// </summary>
    public const string LoadGameLevelOutUI = "Window/LevelOutWindow";
    /// <summary>
    /// 游戏界面子级别选择
    /// </summary>
    public const string LoadGameLevelInUI = "Window/LevelInWindow";
    /// <summary>
    /// 游戏界面设置
    /// </summary>
    public const string LoadGameSettingUI = "Window/SettingWindow";
    /// <summary>
    /// 语言界面
    /// </summary>
    public const string LoadGameLanguageUI = "Window/LanguageWinodw";

}
/// <summary>
///  游戏数据路径
/// </summary>
public class GamePathDataInfo
{
    /// <summary>
    /// Backing field for Instance; it stays null until the first read.
    /// </summary>
    static GamePathDataInfo instance = null;
    /// <summary>
    /// 是否是流数据路径
    /// </summary>
    public bool IsStreamingAssetsPath = false;

    public static GamePathDataInfo Instance
    {
        get
        {
            // The first read creates the object, and its constructor fixes both paths at that
            // moment; later reads return the same object.
            if (instance==null)
            {
                instance = new GamePathDataInfo();
            }
            return instance;
        }
    }
    const string levelDataName = "LEVELDATA";
    const string gameColorName = "CubeColor";
    /// <summary>
    /// 游戏关卡数据存储路径
    /// </summary>
    public string mLevelDataPath { get; private set; }
    /// <summary>
    /// 游戏颜色数据存储路径
    /// </summary>
    public string mGameColorPath { get; private set; }

    public GamePathDataInfo()
    {
        // Field initializers run before the constructor body, so this reads the flag's initial
        // value of false.
        if (IsStreamingAssetsPath)
        {
            mLevelDataPath = getPath(levelDataName);
            mGameColorPath = getPath(gameColorName);
        }
        else
        {
            // For example, this gives "Data/LEVELDATA", with no file extension, unlike getPath,
            // which appends ".txt".
            mLevelDataPath = "Data/"+ levelDataName;
            mGameColorPath = "Data/"+ gameColorName;
        }

    }


    /// <summary>
    /// Builds a full path from the platform stored in UserData. For example, "CubeColor" on Android
    /// gives streamingAssetsPath + "/Data/CubeColor.txt", while iOS uses dataPath + "/Raw/Data/".
    /// </summary>
    public string getPath(string name)
    {
        string url = string.Empty;
        if (UserData.Instance.mEPlatform == EPlatform.eIos)
        {
            url = Application.dataPath + "/Raw/Data/" + name + ".txt";
        }
        else if (UserData.Instance.mEPlatform == EPlatform.eAndroid)
        {
            url = Application.streamingAssetsPath + "/Data/" + name + ".txt";
        }
        else if (UserData.Instance.mEPlatform == EPlatform.eUnity)
        {
            url = Application.streamingAssetsPath + "/Data/" + name + ".txt";
        }
        // A platform that matches none of the three branches gets an empty string.
        return url;
    }

}
