/*
 * Inspector-driven switches. Each Update checks the bool fields, and for any that is set it clears
 * it and runs its action once: rounding mPOS, saving the ads setting, opening the home window,
 * unlocking levels, clearing saved data or showing materials. The actions go through CreateObject,
 * UserData, EventCenter and GameData.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class SetEditorData : MonoBehaviour {

    public bool isCearData;
    public bool IsOpenLevel;
    public bool IsEXMainGame;
    public bool IsShowmater;
    public List<int> openLevel=new List<int>();
    public int currentLevel=1;
    public bool IsPos;
    public Vector3 mPOS;
    public List<Material> materials = new List<Material>();
    public bool IsRemoveAllAds;

    public float m;
    // Use this for initialization
    void Awake() {
    }

    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {

        if (IsPos) {
            IsPos = false;
            // Replaces mPOS with the result of CreateObject.getKeepDecimals.
            mPOS = CreateObject.getKeepDecimals(mPOS);
        }
        if (IsRemoveAllAds) {
            IsRemoveAllAds = false;
            UserData.Instance.SaveAllAds(1);
        }

        if (IsEXMainGame) {
            IsEXMainGame = false;
            EventCenter.Broadcast(EGameEvent.eUI_HomeWindow_Show);
        }

        if (IsOpenLevel) {
            IsOpenLevel = false;
            // Inclusive bound: saves level and page values 0 through mLevelCount, so the last call
            // is for mLevelCount itself.
            for (int i = 0; i <= GameData.Instance.mLevelCount; i++) {
                UserData.Instance.SaveLevel(i);
                UserData.Instance.SavePage(i); 
            }

        }


        if (isCearData) {
            isCearData = false;
            UserData.Instance.ClearSaveData();
        }

        if (IsShowmater) {
            // Shows GameData's list in the inspector; the assignment shares the same List object
            // rather than copying it.
            materials = GameData.Instance.mBeginMaterial;
            IsShowmater = false;
        }
    }

}
