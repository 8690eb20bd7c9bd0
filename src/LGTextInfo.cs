/*
 * Fills the Text on this object with the string for lgKey in the current language, and refills it
 * whenever LanguageController's active language changes.
 */
using UnityEngine;

using UnityEngine.UI;

public class LGTextInfo : MonoBehaviour {
    Text lb;
	public string lgKey;
    string mLgKind;

    void Awake() {
        lb = GetComponent<Text>();
    }

    void Start() {
        mLgKind = LanguageController.instance.LGKING;
        lb.text = LanguageController.instance.mDicLanguage[lgKey];
    }

    void Update() {
        if (mLgKind != LanguageController.instance.LGKING) {
            Start();
        }
    }


}
