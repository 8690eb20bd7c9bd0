/*
 * Persists player progress and settings through SaveData, using the key names in UserInfo or keys
 * built from a prefix and a number, such as "LEVEL" + 3. UserData is a lazily created singleton
 * whose constructor unlocks page 1 and level 1. Several getters, such as GetSound and
 * GetCurrentLevel, write 1 when they read 0, so 0 means unset. It also derives the running
 * platform, decides from the play level and the purchase flags when ads apply, and sums level
 * unlocks and times across GameData's level count.
 */
using UnityEngine;

public class UserInfo {
    
    public const string LEVEL = "LEVEL";
    public const string CURRENTLEVEL = "CURRENTLEVEL"; //一今所进最高关
    public const string PAGE = "PAGE";  // 关卡界面
    public const string TIMELEVEL = "TIMELEVEL";  // 关卡时间

    public const string SOUND = "SOUND";  // 声音
    public const string MUSIC = "MUSIC";  // 音乐
    public const string LIGHT = "LIGHT";  // 闪光
    public const string LANGUAGE = "LANGUAGE";

    public const string ALLADS = "ALLADS"; // 所有广告
    public const string ADS = "ADS"; // 广告

    public const string BEGINGBanADS = "BEGINGBanADS";

    public const string PROMPTNUMBER = "PROMPTNUMBER"; // 灯泡数量
    public const string PCOUNT = "PCOUNT";  // 评论次数

    public const string SHAREPageCOUNT = "SHAREPageCOUNT";  // 分享
    public const string HANDHOME = "HANDHOME";
    public const string SETTINGHAND = "SETTINGHAND";

}
public class UserData {

    private static UserData instance = null;
    /// <summary>
    /// Created on first access with no locking, and the constructor's writes happen at that moment.
    /// </summary>
    public static UserData Instance {
        get {
            if (instance == null) {
                instance = new UserData();
            }
            return instance;
        }
    }
    /// <summary>
    /// Writes the unlocked flag for page 1 and level 1 each time an instance is built.
    /// </summary>
    public UserData() {
        SavePage(1);
        SaveLevel(1);
        mLatestOpenLevel = 1;
    }
    public bool IsInGooglePlay { get; set; }
    /// <summary>
    /// Recomputed on each read; Android becomes eGooglePlay when IsInGooglePlay is set, and any
    /// platform not listed, for example a Linux player, falls through to eUnity.
    /// </summary>
    public EPlatform mEPlatform {
        get {
            EPlatform platform = EPlatform.eUnity;
            if (Application.platform == RuntimePlatform.Android) {
                platform = EPlatform.eAndroid;
                if (IsInGooglePlay) {
                    platform = EPlatform.eGooglePlay;
                }
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer) {
                platform = EPlatform.eIos;
            }
            else if (Application.platform == RuntimePlatform.OSXPlayer) {
                platform = EPlatform.eMac;
            }
            else if (Application.platform == RuntimePlatform.WindowsPlayer) {
                platform = EPlatform.eWindows;
            }
            else if (Application.platform == RuntimePlatform.WebGLPlayer) {
                platform = EPlatform.eWebGL;
            }
            else if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
                platform = EPlatform.eUnity;
            }
            return platform;
        }
    }
    public int mLatestOpenLevel { get; set; } // 现在开启到的最新关卡
    public int mCurrentPlayLevel { get; set; }  // 现在玩的那一关
    public bool IsMainGameStart { get; set; }

    #region 所进属性
    /// <summary>
    /// The key is the prefix plus the number, so page 3 reads "PAGE3"; SavePage writes 1 there, and
    /// the first-page check restores "PAGE1" if it reads 0.
    /// </summary>
    public int GetPage(int page) {
        if (SaveData.GetIntData("PAGE1") == 0) {
            SavePage(1);
        }
        return SaveData.GetIntData("PAGE" + page);
    }
    public void SavePage(int page) {
        SaveData.SetIntData("PAGE" + page, 1);
    }
    /// <summary>
    /// Same scheme as GetPage with a "LEVEL" prefix; this is separate from the bare "LEVEL" key
    /// that the light setting uses.
    /// </summary>
    public int GetLevel(int num) {
        if (SaveData.GetIntData("LEVEL1") == 0) {
            SaveLevel(1);
        }
        return SaveData.GetIntData("LEVEL" + num);
    }
    public void SaveLevel(int level) {
        SaveData.SetIntData("LEVEL" + level, 1);
    }

    /// <summary>
    /// Stores 1 when the value reads 0, so the highest reached level is never reported as 0.
    /// </summary>
    public int GetCurrentLevel() {
        if (SaveData.GetIntData(UserInfo.CURRENTLEVEL) == 0) {
            SaveCurrentLevel(1);
        }
        return SaveData.GetIntData(UserInfo.CURRENTLEVEL);
    }
    public void SaveCurrentLevel(int level) {
        SaveData.SetIntData(UserInfo.CURRENTLEVEL, level);
    }

    public int GetTimeLevel(int num) { // 获得关卡时间
        return SaveData.GetIntData("TIMELEVEL" + num);
    }
    public void SaveTimeLevel(int level, int mTime) {
        SaveData.SetIntData("TIMELEVEL" + level, mTime);
    }

    /// <summary>
    /// A read of 0 means unset and is replaced by 1, which is why the off state is stored as -1
    /// rather than 0.
    /// </summary>
    public int GetSound() {
        if (SaveData.GetIntData(UserInfo.SOUND) == 0) {
            SaveSound(1);
        }
        return SaveData.GetIntData(UserInfo.SOUND);
    }
    public void SaveSound(int num) {
        SaveData.SetIntData(UserInfo.SOUND, num);
    }
    public int GetMusic() {
        if (SaveData.GetIntData(UserInfo.MUSIC) == 0) {
            SaveMusic(1);
        }
        return SaveData.GetIntData(UserInfo.MUSIC);
    }
    public void SaveMusic(int num) {
        SaveData.SetIntData(UserInfo.MUSIC, num);
    }
    /// <summary>
    /// Reads and writes the UserInfo.LEVEL key; the default of 1 is skipped on Android, so an unset
    /// value comes back as 0 there.
    /// </summary>
    public int GetLight() {
        if (SaveData.GetIntData(UserInfo.LEVEL) == 0 && mEPlatform != EPlatform.eAndroid) {
            SaveLight(1);
        }
        return SaveData.GetIntData(UserInfo.LEVEL);
    }
    public void SaveLight(int num) {
        SaveData.SetIntData(UserInfo.LEVEL, num);
    }

    public string GetLanguage() {
        return SaveData.GetStringData(UserInfo.LANGUAGE);
    }
    public void SaveLanguage(string str) {
        SaveData.SetStringData(UserInfo.LANGUAGE, str);
    }
    private int promptNumber;
    // 灯泡数量
    public int mPromptNumber {
        get {
            promptNumber = SaveData.GetIntData(UserInfo.PROMPTNUMBER);
            return promptNumber;
        }
        set {
            promptNumber = value;
            SaveData.SetIntData(UserInfo.PROMPTNUMBER, promptNumber);
        }
    }
    /// <summary>
    /// SettingWindow.OnEnable sets this to 1 when it first shows the hint, so the hint appears once
    /// per save.
    /// </summary>
    public int mSettingHand {
        get {

            return SaveData.GetIntData(UserInfo.SETTINGHAND);
        }
        set {
            SaveData.SetIntData(UserInfo.SETTINGHAND, value);
        }
    }

    // 评论次数
    public int mPcount {
        get {
            return SaveData.GetIntData(UserInfo.PCOUNT);
        }
        set {
            SaveData.SetIntData(UserInfo.PCOUNT, value);
        }
    }

    // 分享等级
    public int mSharePagecount {
        get {
            return SaveData.GetIntData(UserInfo.SHAREPageCOUNT);
        }
        set {
            SaveData.SetIntData(UserInfo.SHAREPageCOUNT, value);
        }
    }
    public int mHandHome {
        get {
            return SaveData.GetIntData(UserInfo.HANDHOME);
        }
        set {
            SaveData.SetIntData(UserInfo.HANDHOME, value);
        }
    }

    //去广告
    public void SaveAds(int num) {
        SaveData.SetIntData(UserInfo.ADS, num);
    }

    // 所有广告
    public void SaveAllAds(int num) {
        SaveData.SetIntData(UserInfo.ADS, num);
        SaveData.SetIntData(UserInfo.ALLADS, num);
    }
    /// <summary>
    /// True unless the ADS flag is exactly 1; any other stored value counts as ads still on.
    /// </summary>
    public bool IsGetAds {
        get {
            if (SaveData.GetIntData(UserInfo.ADS) == 1) {
                return false;
            }
            else {
                return true;
            }
        }
    }
    // 是否有全部广告
    public bool IsGetAllAds {
        get {
            if (SaveData.GetIntData(UserInfo.ALLADS) == 1) {
                return false;
            }
            else {
                return true;
            }
        }
    }

    //开启过的关卡数量
    public int GetOpenLevels {
        get {
            int num = 0;
            for (int i = 1; i < GameData.Instance.mLevelCount + 1; i++) {
                if (GetLevel(i) == 1) {
                    num++;
                }
            }
            return num;
        }
    }

    //从开始到现在花费的所有时间
    public int GetOpenTime {
        get {
            int num = 0;
            for (int i = 1; i < GameData.Instance.mLevelCount + 1; i++) {
                num += GetTimeLevel(i);
            }
            return num;
        }
    }

    //New新手引导
    public bool NoviceGuide {
        get {
            if (mCurrentPlayLevel == 1 || mCurrentPlayLevel == 7 || mCurrentPlayLevel == 13 || mCurrentPlayLevel == 37 || mCurrentPlayLevel == 61) {
                return true;
            }
            else {
                return false;
            }
        }
    }

    /// <summary>
    /// With ads on and a level above 12, returns true on multiples of 3: 13 and 14 give false, 15
    /// and 18 give true. Every read at level 15 also sets BEGINGBanADS and calls
    /// BannerAds.Instance.Init.
    /// </summary>
    public bool IsInsPassAds {
        get {
            if (IsGetAds) {
                if (mCurrentPlayLevel > 12) {
                    if (mCurrentPlayLevel == 15) {
                        SaveData.SetIntData(UserInfo.BEGINGBanADS, 1);
                        BannerAds.Instance.Init();
                    }

                    if (mCurrentPlayLevel % 3 == 0) {
                        return true;
                    }
                }
            }
            return false;
        }
    }
    /// <summary>
    /// Turns true once level 15 has set BEGINGBanADS, and stays true only while the ADS flag is not
    /// 1.
    /// </summary>
    public bool IsBanAds {
        get {
            if (IsGetAds && SaveData.GetIntData(UserInfo.BEGINGBanADS) == 1) {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Deletes every PlayerPrefs key; properties held in memory, such as mLatestOpenLevel, keep
    /// their values.
    /// </summary>
    public void ClearSaveData() {
        PlayerPrefs.DeleteAll();
    }

    #endregion


    #region 设置ios全面屏

    /// <summary>
    /// Both sizes are ints, so the ratio truncates: 2436 by 1125 gives 2 and passes, 1920 by 1080
    /// gives 1 and fails, and any landscape screen gives 0.
    /// </summary>
    public bool IsIphoneX {
        get {
            return Screen.height / Screen.width >= 2;
        }
    }
    /// <summary>
    /// Shrinks the transform to 85 percent on x and y when IsIphoneX holds, leaving z at 1.
    /// </summary>
    public void OnIphoneX21(Transform tf) {
        if (IsIphoneX) {
            tf.localScale = new Vector3(0.85f, 0.85f, 1);
        }
    }
    #endregion

}
