/*
 * Loads localized strings from Resources text assets and keeps the active language's key/value
 * table in mDicLanguage. On Awake it reads the language list from Language/Kind. It then uses the
 * saved language, or derives one from the system language and saves it when none is stored, and
 * parses that language's file. OnChangeLGNameKey swaps the table and saves the choice, and
 * LGTextInfo polls LGKING to notice the change.
 */
using UnityEngine;
using System.Text;
using System;
using System.Collections.Generic;

public class LanguageController : MonoBehaviour {
    /// <summary>
    /// Set by the first Awake only; later instances still load their own data but do not replace
    /// it.
    /// </summary>
    public static LanguageController instance = null;

    void Awake() {
        if (instance == null) {
            instance = this;
        }
        InitLGData();
    }

    public List<string> LGkindList;//语言种类
    public Dictionary<string, string> mDicLanguage = new Dictionary<string, string>();

    /// <summary>
    /// Overwritten in InitLGData from saved data; this initializer only holds before Awake.
    /// </summary>
    public string LGKING = "LG_Chinese";
    Dictionary<string, string> mdicLGKindName = new Dictionary<string, string>();

    /// <summary>
    /// getLGKind must run before getSysLanguage, which indexes LGkindList.
    /// </summary>
    private void InitLGData() {

        mDicLanguage = new Dictionary<string, string>();
        LGkindList = getLGKind();
        if(UserData.Instance.GetLanguage()==string.Empty){
            LGKING = getSysLanguage();
            UserData.Instance.SaveLanguage(LGKING);
        }
        // Read back after saving, so the stored value is the one used on both paths.
        LGKING = UserData.Instance.GetLanguage();
        mDicLanguage = languageData(LGKING);
    }

    public void OnChangeLGNameKey(string str) {
        // Only names from the Kind file are accepted; any other name is logged and the current
        // language stays.
        if (LGkindList.Contains(str)) {
            mDicLanguage = languageData(str);
            LGKING = str;
            UserData.Instance.SaveLanguage(LGKING);
        } else {
            Debug.LogError("不存在=="+str);
        }
    }


    public string GetTextInfo(string strKey) {
        // Throws KeyNotFoundException for a missing key; Remind checks ContainsKey before indexing
        // instead.
        return mDicLanguage[strKey];
    }

    /// <summary>
    /// Indices assume the language order of the Kind file. System languages not listed get
    /// English, as Unknown does.
    /// </summary>
    public string getSysLanguage() {
        string mStr = string.Empty;
        switch (Application.systemLanguage) {
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.Chinese:
                mStr = LGkindList[0];
                break;
            case SystemLanguage.English:
                mStr = LGkindList[1];
                break;
            case SystemLanguage.ChineseTraditional:
                mStr = LGkindList[2];
                break;
            case SystemLanguage.Russian:
                mStr = LGkindList[3];
                break;
            case SystemLanguage.Indonesian:
                mStr = LGkindList[4];
                break;
            case SystemLanguage.Turkish:
                mStr = LGkindList[5];
                break;
            case SystemLanguage.German:
                mStr = LGkindList[6];
                break;
            case SystemLanguage.Italian:
                mStr = LGkindList[7];
                break;
            case SystemLanguage.Japanese:
                mStr = LGkindList[8];
                break;
            case SystemLanguage.French:
                mStr = LGkindList[9];
                break;
            case SystemLanguage.Thai:
                mStr = LGkindList[10];
                break;
            case SystemLanguage.Portuguese:
                mStr = LGkindList[11];
                break;
            case SystemLanguage.Spanish:
                mStr = LGkindList[12];
                break;
            case SystemLanguage.Vietnamese:
                mStr = LGkindList[13];
                break;
            case SystemLanguage.Korean:
                mStr = LGkindList[14];
                break;
            case SystemLanguage.Arabic:
                mStr = LGkindList[16];
                break;
            case SystemLanguage.Unknown:
            default:
                mStr = LGkindList[1];
                break;
        }
        return mStr;
    }

    private Dictionary<string, string> languageData(string strLgKind) {
        string txt = GetLanguageData(strLgKind);
        string[] strInfo = txt.Split(';');//把;做标识分成多个字符串
        Dictionary<string, string> dicLG = new Dictionary<string, string>();
        // Entries are key=value separated by ';', and the loop skips the piece after the last ';'.
        // So "a=1;b=2;" yields a and b. A duplicate key makes Add throw, and "a=b=c" stores only
        // "b".
        for (int i = 0; i < strInfo.Length - 1; i++) {
            string[] str = strInfo[i].Split('=');
            dicLG.Add(str[0], str[1]);
        }
        return dicLG;
    }

    public static string GetLanguageData(string fileName) {
        // Loads Resources/Language/<fileName>; only carriage returns and newlines are removed, so
        // spaces inside values remain.
        TextAsset txtAsset = Resources.Load("Language/" + fileName, typeof(TextAsset)) as TextAsset;
        string rulsText = txtAsset.text;

        char[] charArray = rulsText.ToCharArray();//如果是String类，先变成ToCharArray

        StringBuilder strBuilder = new StringBuilder();

        for (int i = 0; i < charArray.Length; i++) {
            if (charArray[i] != '\r' && charArray[i] != '\n')//换行不赋值
            {
                strBuilder.Append(charArray[i]);
            }
        }
        return strBuilder.ToString();
    }

    private List<string> getLGKind() {
        string fileName = "Language/Kind";
        mdicLGKindName = new Dictionary<string, string>();
        TextAsset txtAsset = Resources.Load(fileName, typeof(TextAsset)) as TextAsset;
        string rulsText = txtAsset.text;

        char[] charArray = rulsText.ToCharArray();//如果是String类，先变成ToCharArray

        StringBuilder strBuilder = new StringBuilder();

        for (int i = 0; i < charArray.Length; i++) {
            // Unlike GetLanguageData, spaces are removed too, so Kind entries may be spaced and
            // split across lines.
            if (charArray[i] != ' ' && charArray[i] != '\r' && charArray[i] != '\n')//换行和空格不赋值
            {
                strBuilder.Append(charArray[i]);
            }
        }
        // Kind is comma-separated name=displayName pairs; names go to the returned list in file
        // order, display names into mdicLGKindName.
        string[] mstrinfo = strBuilder.ToString().Split(',');
        List<string> mlistKind = new List<string>();
        for (int i = 0; i < mstrinfo.Length; i++) {
            string[] str = mstrinfo[i].Split('=');
            mlistKind.Add(str[0]);
            mdicLGKindName.Add(str[0], str[1]);
        }
        return mlistKind;
    }

    /// <summary>
    /// Fills '@' placeholders in order: "Got @ of @" with {"3","5"} splits into "Got ", " of ", ""
    /// and gives "Got 3 of 5". strKey needs at least as many pieces as there are values.
    /// </summary>
    public string getLGSplitHas(string strKey, string[] valueList) {
        string getValue = string.Empty;
        string[] strKeyList = strKey.Split('@');
        for (int i = 0; i < valueList.Length; i++) {
            getValue += strKeyList[i] + valueList[i];
        }
        // The text after the last placeholder.
        if (strKeyList.Length > valueList.Length) {
            getValue += strKeyList[valueList.Length];
        }
        return getValue;
    }




}
