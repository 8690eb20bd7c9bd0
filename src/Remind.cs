/*
 * Shows short-lived UI popups under the "LoadUI" object. onRemindShow and onSplitRemindShow
 * instantiate the goRemind prefab, start its tween and set its text, and onQuanShow and onQuanHide
 * add and remove a spinning goQuan prefab. Instance creates the object lazily, and its constructor
 * finds LoadUI and loads both prefabs from Resources, so LoadUI must exist at first access.
 */
using UnityEngine;
using UnityEngine.UI;

public class Remind{

    Transform mRoot;
    GameObject goRemindPrefab;
    GameObject goRemind;
    GameObject goQuanPrefab;
    GameObject goQuan;

    public Remind() {
        mRoot = GameObject.Find("LoadUI").transform;
        goRemindPrefab = Resources.Load("Item/goRemind") as GameObject;
        goQuanPrefab = Resources.Load("Item/goQuan") as GameObject;
    }

    private static Remind instance = null;

    public static Remind Instance {
        get {
            if (instance == null) {
                instance = new Remind();
            }
            return instance;
        }
    }

    public void onRemindShow(string str) {

        goRemind = CreateObject.AddChild(mRoot.gameObject, goRemindPrefab);
        // Made the last sibling so it draws above the other children of LoadUI.
        goRemind.transform.SetAsLastSibling();
        // The label is child 0 of child 0 in the prefab.
        Text lb = goRemind.transform.GetChild(0).GetChild(0).GetComponent<Text>();

        GameTween.Instance.onRemindTween(goRemind.transform);

        string mlg = string.Empty;
        // str is used as a language key when present; otherwise it is shown as it is.
        if (LanguageController.instance.mDicLanguage.ContainsKey(str)) {
            mlg = LanguageController.instance.mDicLanguage[str];
        } else {
            mlg = str;
        }

        lb.text = mlg;
    }
    public void onSplitRemindShow(string str, string[] strList) {

        goRemind = CreateObject.AddChild(mRoot.gameObject, goRemindPrefab);
        goRemind.transform.SetAsLastSibling();
        Text lb = goRemind.transform.GetChild(0).GetChild(0).GetComponent<Text>();

        GameTween.Instance.onRemindTween(goRemind.transform);

        string mlg = string.Empty;
        if (LanguageController.instance.mDicLanguage.ContainsKey(str)) {
            mlg = LanguageController.instance.mDicLanguage[str];
            // Fills '@' placeholders in the translated text with strList; the untranslated
            // fallback is shown without substitution.
            mlg = LanguageController.instance.getLGSplitHas(mlg, strList);
        } else {
            mlg = str;
        }

        lb.text = mlg;
    }


    public void onQuanShow() {
        goQuan = CreateObject.AddChild(mRoot.gameObject, goQuanPrefab);
        goQuan.transform.SetAsLastSibling();
        GameTween.Instance.OnSelfLoopRotationZ(goQuan.transform.GetChild(0), 0.1f);
    }

    /// <summary>
    /// Only the popup from the latest onQuanShow is tracked and removed.
    /// </summary>
    public void onQuanHide() {
        if (goQuan != null) {
            GameObject.Destroy(goQuan);
        }
    }
}
