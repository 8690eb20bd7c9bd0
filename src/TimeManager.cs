/*
 * Counts whole seconds with a self-rescheduling Invoke and formats them as a clock string.
 * Instance reuses a TimeManager from the scene or creates a hidden one. InitTiming must run before
 * OnBeginTime, and OnEndTime stops the count.
 */
using UnityEngine;

public class TimeManager : MonoBehaviour {
    static TimeManager instance = null;
    public static TimeManager Instance {
        get {
            if (instance == null) {   //instance值为null，说明当前TimeManager没有实例
                instance = FindObjectOfType(typeof(TimeManager)) as TimeManager; //查找场景里是否有TimeManager的实例
                if (instance == null) {
                    var go = new GameObject();
                    go.name = "TimeManager";
                    // HideAndDontSave keeps the created object out of the hierarchy and out of
                    // saved scenes.
                    go.hideFlags = HideFlags.HideAndDontSave;
                    instance = go.AddComponent(typeof(TimeManager)) as TimeManager;
                }
            }
            return instance;
        }
    }

    int second;
    public int mSecond {
        get {
            return second;
        }
    }

    bool IsBegin;

    public void InitTiming() {
        // Starting at -1 makes the first OnBeginTime tick show 00:00.
        second = -1;
        IsBegin = true;
    }

    public void OnBeginTime() {
        if (!IsBegin) return;
        second++;
        // Re-schedules itself every second. OnEndTime cancels the pending call and clears IsBegin.
        Invoke("OnBeginTime", 1f);
        Debug.Log(mTimeShow);
    }

    public void OnEndTime() {
        CancelInvoke("OnBeginTime");
        IsBegin = false;
    }

    public string mTimeShow {
        get {
            // 小时
            int nHour = second % (24 * 3600) / 3600;
            // 分
            int nMinute = second % 3600 / 60;
            int nSecond = (second % 60);

            // 小时
            string shour;
            if (nHour < 10) shour = "0" + nHour.ToString();
            else shour = nHour.ToString();

            // 如果 小时 等于0 不显示小时 否则显示
            if (nHour == 0) shour = string.Empty; else shour = shour + ":";

            // 分
            string sminute;
            if (nMinute < 10) sminute = "0" + nMinute.ToString();
            else sminute = nMinute.ToString();

            // 秒
            string ssecond;
            if (nSecond < 10) ssecond = "0" + nSecond.ToString();
            else ssecond = nSecond.ToString();

            return shour + sminute + ":" + ssecond;
        }
    }
}
