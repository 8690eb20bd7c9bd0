/*
 * Provides one iOS share component, found in the scene or created on a hidden object, which passes
 * text to NativeShareIOSPlugin. It relays the plugin's results to the onShareSuccess and
 * onShareCancel delegates, and callers subscribe to those to react.
 */
using UnityEngine;
using UnityEngine.UI;

public class PELDEFENNativeShareIOS : MonoBehaviour
{
    public delegate void OnShareSuccess();
    public delegate void OnShareCancel(string platform);
    public OnShareSuccess onShareSuccess;
    public OnShareCancel onShareCancel;
    static PELDEFENNativeShareIOS instance = null;
    public static PELDEFENNativeShareIOS Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (PELDEFENNativeShareIOS)FindObjectOfType(typeof(PELDEFENNativeShareIOS));
                if (instance == null)
                {
                    GameObject obj = new GameObject();
                    obj.name = "PELDEFENNativeShareIOS";
                    obj.hideFlags = HideFlags.HideAndDontSave;
                    instance = (PELDEFENNativeShareIOS)obj.AddComponent(typeof(PELDEFENNativeShareIOS));
                }
            }
            return instance;
        }
    }

    public void NativeShare(string text,Texture2D texture =null)
    {
        Debug.Log("NativeShare");
        // Only the text reaches the plugin; success or cancel comes back later through the
        // handlers below.
        NativeShareIOSPlugin.Share(text);
    }





    /// <summary>
    /// 分享成功回调
    /// </summary>
    /// <param name="result"></param>
    private void OnNativeShareSuccess(string result)
    {
        // Subscribers run only when at least one is attached, and the result string is not passed
        // to them.
        if (onShareSuccess != null)
        {
            onShareSuccess();
        }
    }

    /// <summary>
    /// 分享取消
    /// </summary>
    /// <param name="result">Result.</param>
    private void OnNativeShareCancel(string result)
    {
        // Unlike success, the cancel path passes the plugin's result string on unchanged.
        if (onShareCancel != null)
        {
            onShareCancel(result);
        }
    }





}
