/*
 * Counts elapsed play seconds with InvokeRepeating, exposes them as an int and as formatted text,
 * and calls mDeleFiveMin every five minutes. Instance returns a GameTime found in the scene or
 * creates a hidden one. OnGameTimeInit stops any running count, zeroes it and restarts it, and the
 * first tick comes one second later.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 正计时
/// </summary>
public class GameTime : MonoBehaviour {

    private static GameTime instance = null;

    /// <summary>
    /// Lazy lookup: first any GameTime in the scene, else a new hidden, unsaved GameObject carrying
    /// one.
    /// </summary>
    public static GameTime Instance {
        get {
            if (instance == null) {
                instance = FindObjectOfType(typeof(GameTime)) as GameTime;
                if (instance == null) {
                    GameObject obj = new GameObject();
                    obj.name = "GameTime";
                    obj.hideFlags = HideFlags.HideAndDontSave;
                    instance = (GameTime)obj.AddComponent(typeof(GameTime));
                }

            }
            return instance;
        }
    }

    /// <summary>
    /// Five-minute callback, invoked from onStartTime.
    /// </summary>
    public DeleFiveMin mDeleFiveMin;

    int mbeginTime;
    bool IsStopTime;
    public Text mClockText;

    public int mLevelTime {
        get { return mbeginTime; }
    }
    public string mStrLevelTime {
        get { return getStrTime(mbeginTime); }
    }

    /// <summary>
    /// Formats seconds. 0 gives an empty string, values under an hour give mm:ss (125 → 02:05), and
    /// longer values give hh:mm:ss with a day prefix from 24 h on (90061 → 1d 01:01:01).
    /// </summary>
    public string getStrTime(int mTime) {
        if (mTime == 0) {
            return string.Empty;
        }
        string mStrMin = string.Empty;
        string mStrSec = string.Empty;

        if (mTime < 3600) {

            int min = mTime / 60;
            int sec = mTime;
            // Below 60 the minutes are 0 and the whole value is the seconds part.
            if (sec < 60) {
                sec = mTime;
            } else {
                sec = mTime - (min * 60);
            }
            mStrMin = min < 10 ? "0" + min : min.ToString();
            mStrSec = sec < 10 ? "0" + sec : sec.ToString();
            return mStrMin + ":" + mStrSec;
        }
        //3600=1h
        int h = mTime / 3600;

        int day = 0;
        if (h >= 24) {
            day = h / 24;
            h = h - (24 * day);
        }
        int lastTime = mTime - (day * 24 * 3600 + h * 3600);

        Debug.Log(h);
        string mStrH = h < 10 ? "0" + h : h.ToString();
        int min1 = lastTime / 60;
        int sec1 = lastTime;
        Debug.Log(sec1 + "==");
        if (sec1 < 60) {
            sec1 = lastTime;
        } else {
            sec1 = lastTime - (min1 * 60);
        }
        mStrMin = min1 < 10 ? "0" + min1 : min1.ToString();
        mStrSec = sec1 < 10 ? "0" + sec1 : sec1.ToString();
        if (day > 0) {
            return day + "d " + mStrH + ":" + mStrMin + ":" + mStrSec;
        } else {
            return mStrH + ":" + mStrMin + ":" + mStrSec;
        }
    }

    public void OnGameTimeInit() {
        onTimeStop();
        mbeginTime = 0;
        onTimeStart();
    }

    public void onTimeStart() {
        // The first tick comes after 1 s, then one each second; the method is looked up by name,
        // so this string must match onStartTime.
        InvokeRepeating("onStartTime", 1, 1);
    }
    public void onTimeStop() {
        CancelInvoke("onStartTime");
    }


    public delegate void DeleFiveMin();
    void onStartTime() {

        mbeginTime++;
        // Fires every 300 s. mDeleFiveMin has no null check, so it must be set before then.
        if (mbeginTime % (60 * 5) == 0) {
            mDeleFiveMin();
        }
    }

    void Update() {
    }
}
