/*
 * Lazily created singleton that loads the level and colour text data. Instance reuses an existing
 * component, or else creates one on a hidden GameObject that is neither saved nor shown in the
 * hierarchy. Init reads both paths from GamePathDataInfo through getTxtData. getTxtData reads from
 * the streaming-assets path when that option is set, using WWW on Android and File elsewhere;
 * otherwise it loads a TextAsset from Resources.
 */
using System.IO;
using UnityEngine;

public class GameDataManager : MonoBehaviour {
    private static GameDataManager instance = null;

    public static GameDataManager Instance {
        get {
            if (instance == null) {
                instance = FindObjectOfType(typeof(GameDataManager)) as GameDataManager;
                if (instance == null) {
                    var go = new GameObject();
                    go.name = "GameDataManager";
                    go.hideFlags = HideFlags.HideAndDontSave;
                    instance = (GameDataManager) go.AddComponent(typeof(GameDataManager));
                }
            }
            return instance;
        }
    }

    public void Init() {
        mLevelDataTxt = getTxtData(GamePathDataInfo.Instance.mLevelDataPath);
        mColorDataTxt = getTxtData(GamePathDataInfo.Instance.mGameColorPath);
    }


    private string getTxtData(string path) {
        string tStr = string.Empty;

        if (GamePathDataInfo.Instance.IsStreamingAssetsPath) {
            if (UserData.Instance.mEPlatform == EPlatform.eAndroid) {
                // The empty loop blocks the main thread until the request finishes, so the text is
                // available when the method returns.
                using (var t_WWW = new WWW(path)) {
                    while (!t_WWW.isDone) {
                    }

                    // A failed request logs the path and yields an empty string.
                    if (t_WWW.error != null) {
                        Debug.LogError("error : " + path);
                        return string.Empty;
                    }

                    Debug.Log("t_WWW.text=  " + t_WWW.text);

                    return t_WWW.text;
                }
            }

            // A missing file falls through to the error log below and returns an empty string.
            if (File.Exists(path)) {
                tStr = File.ReadAllText(path);
                return tStr;
            }
        } else {
            // If no TextAsset exists at the path, tTxt is null and reading .text throws
            // NullReferenceException.
            var tTxt = Resources.Load(path, typeof(TextAsset)) as TextAsset;
            return tTxt.text;
        }

        Debug.LogError("DataTxt==null" + path);
        return tStr;
    }

    #region 游戏数据

    public string mLevelDataTxt { get; private set; }

    public string mColorDataTxt { get; private set; }

    public string mLanguageTxt { get; private set; }

    #endregion
}
