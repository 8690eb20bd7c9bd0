/*
 * Shares text through Android's system chooser and then decides whether the user stayed away long
 * enough for it to count as a share. OnShareNative adds a loading object under LoadUI, starts the
 * TakeScreenshot coroutine and schedules removal of the object after five seconds; the coroutine
 * sends an ACTION_SEND intent and waits for focus to return. OnApplicationPause records how many
 * whole seconds the app spent in the background, and androidShareSuccess fires only when that
 * reaches 12.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NativeShareAndroid : MonoBehaviour {
    static NativeShareAndroid instance = null;
    public static NativeShareAndroid Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (NativeShareAndroid)FindObjectOfType(typeof(NativeShareAndroid));
                if (instance == null)
                {
                    GameObject obj = new GameObject();
                    obj.name = "NativeShareAndroid";
                    obj.hideFlags = HideFlags.HideAndDontSave;
                    instance = (NativeShareAndroid)obj.AddComponent(typeof(NativeShareAndroid));
                }
            }
            return instance;
        }
    }


    public delegate void AndroidShareSuccess();
    public AndroidShareSuccess androidShareSuccess;

    GameObject goChild;
    GameObject waitObject;//加载动画 
    bool isProcessing = false;
    bool isFocus = false;
    int waitTime = 0;

    int startHTtime=0;
    public void Awake()
    {
        // Loads the prefab once, and OnShareNative clones it for each share.
        goChild = Resources.Load("Share/AnShare") as GameObject;
    }

    public void OnShareNative(string strShare)
    {
        // The coroutine sets isProcessing and clears it once focus returns, so taps during a share
        // are ignored.
        if (!isProcessing)
        {
            waitTime = 0;
            waitObject= CreateObject.AddChild(GameObject.Find("LoadUI"), goChild);
            StartCoroutine(TakeScreenshot(strShare));
            // Removes the loading object after five seconds even if focus has not come back.
            Invoke("onDesGo", 5.0f);
        }
    }
    void onDesGo()
    {
        if (waitObject != null)
        {
            Destroy(waitObject);
        }
    }

    IEnumerator TakeScreenshot(string strShare)
    {
        isProcessing = true;

        waitObject.SetActive(true);

        if (!Application.isEditor)
        {


            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));


            intentObject.Call<AndroidJavaObject>("setType", "text/plain");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), strShare);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "分享");
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "分享到");
            
            currentActivity.Call("startActivity", chooser);

            // Waits a second so the chooser can take focus before the focus check; in the editor
            // no intent is sent and this wait is skipped.
            yield return new WaitForSeconds(1.0f);
        }
        yield return new WaitUntil(() => isFocus);


        isProcessing = false;
       
        if (waitObject != null)
        {
            Destroy(waitObject);
        }
        // For example, pausing at 100 s and resuming at 115 s gives waitTime 15, so the callback
        // fires; returning after 8 s gives 8 and no callback.
        if (waitTime >= 12)
        {
            if (androidShareSuccess != null)
            {
                androidShareSuccess();
            }
        } 
    }

    void OnApplicationFocus(bool focusStatus)
    {
        isFocus = focusStatus;
    }

    public void OnApplicationPause(bool isPause)
    {
        //失去焦点
        if (isPause)
        {
            startHTtime = (int)Time.realtimeSinceStartup;
        }
        //回到游戏
        else
        {
            // Both readings are cut to whole seconds, so the difference can be off by one second.
            waitTime = (int)Time.realtimeSinceStartup - startHTtime;
        }
    }







}
