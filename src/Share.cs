/*
 * Builds a localized share message from level progress, sends it through the platform's native
 * share component and rewards a successful share with an extra prompt. The constructor ties
 * ShareSuccessCallback to the iOS or Android share component, so the first Instance access must
 * come after UserData knows the platform.
 */
using UnityEngine;

public class Share
{
    static Share instance = null;
    public static Share Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Share();
            }
            return instance;
        }
    }

    public string strAndroidShare = "\n Andriod下载：www.game-download.example\n IOS下载：";
    public string strIosShare ="123";
    public Share()
    {
        // Platforms other than eIos and eAndroid subscribe nothing, so they never reach the
        // reward.
        if (UserData.Instance.mEPlatform == EPlatform.eIos)
        {
            PELDEFENNativeShareIOS.Instance.onShareSuccess += ShareSuccessCallback;
        }
        else if (UserData.Instance.mEPlatform == EPlatform.eAndroid)
        {
            NativeShareAndroid.Instance.androidShareSuccess += ShareSuccessCallback;
        }
    }
    public  void OnShareShow()
    {
       
        if (UserData.Instance.mEPlatform == EPlatform.eIos)
        {
            
            // Without the LG_013 entry the field's current string is shared as it is.
            if (LanguageController.instance.mDicLanguage.ContainsKey("LG_013"))
            {
                strIosShare = string.Empty;
                strIosShare = LanguageController.instance.mDicLanguage["LG_013"];
                int count = UserData.Instance.GetOpenLevels;
                // Average time per opened level by integer division: 605 with 5 levels gives 121,
                // which GameTime formats and which is put into the LG_013 template together with
                // the level count.
                int sTime = UserData.Instance.GetOpenTime / count;
                string strTime= GameTime.Instance.getStrTime(sTime);
                strIosShare = LanguageController.instance.getLGSplitHas (strIosShare, new string[2] { count.ToString(), strTime });
                strIosShare = strIosShare + "\nAndriod Download :  http://www.game-download.example ";

            }
             PELDEFENNativeShareIOS.Instance.NativeShare(strIosShare);
        }
        else if (UserData.Instance.mEPlatform == EPlatform.eAndroid)
        {
           
            if (LanguageController.instance.mDicLanguage.ContainsKey("LG_013"))
            {
                strAndroidShare = string.Empty;
                strAndroidShare = LanguageController.instance.mDicLanguage["LG_013"];
                int count = UserData.Instance.GetOpenLevels;
                int sTime = UserData.Instance.GetOpenTime / count;
                string strTime = GameTime.Instance.getStrTime(sTime);
                strAndroidShare = LanguageController.instance.getLGSplitHas(strAndroidShare, new string[2] { count.ToString(), strTime });
                strAndroidShare = strAndroidShare + "\nAndriod Download :  http://www.game-download.example \n Iphone Download:https://ios-download.example/app";
            }
            NativeShareAndroid.Instance.OnShareNative(strAndroidShare);
        }
    }

    public void ShareSuccessCallback()
    {
        // A share is rewarded while mPcount is at most 3, so counting from 0 the first four shares
        // each earn a prompt and the fifth earns nothing.
        if (UserData.Instance.mPcount <= 3)
        {
            Remind.Instance.onRemindShow("LG_007");
            UserData.Instance.mPromptNumber++;
            UserData.Instance.mPcount++;
            LbPrompt.instance.onChangeLb(UserData.Instance.mPromptNumber);
        }
     
    }
}
