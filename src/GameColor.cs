/*
 * Turns EItemColor values into Color values, and lets a serialised ColorItem be filled from the
 * Inspector. ColorItem's constructor reads from the GameColor.Instance set in Awake, so it can
 * only run after that component has awakened. In Update, ticking IsOpen fills mColorItem from
 * eItemColor through GetColor, and ticking IsSetColorEdior copies the first child's material
 * colour instead. Each flag clears itself after one frame, and in both cases the key comes from
 * GameData.GetStrColor.
 */
using System;
using UnityEngine;


[Serializable]
public class ColorItem {
    public string key;
    public Color color = Color.white;

    /// <summary>
    /// The key here is the enum's integer value as text, for example "3" for a member whose value
    /// is 3. This differs from the key that Update builds with GetStrColor.
    /// </summary>
    public ColorItem(EItemColor eItemColor) {
        color = GameColor.Instance.GetColor(eItemColor);
        key = ((int) eItemColor).ToString();
    }
}

public class GameColor : MonoBehaviour {
    public ColorItem mColorItem;

    public bool IsOpen = false;

    public EItemColor eItemColor;
    public int num;
    public bool IsSetColorEdior;


    public static GameColor Instance = null;

    private void Awake() {
        Instance = this;
    }

    // Use this for initialization
    void Start() {
        // Needs at least one child with a MeshRenderer; reading .material gives that renderer its
        // own material instance.
        mColorItem.color = transform.GetChild(0).GetComponent<MeshRenderer>().material.color;
    }

    // Update is called once per frame
    void Update() {
        if (IsOpen) {
            IsOpen = false;
            num = (int) eItemColor;
            mColorItem.color = GetColor(eItemColor);
            mColorItem.key = GameData.Instance.GetStrColor(mColorItem.color);
        }
        
        if (IsSetColorEdior) {
            IsSetColorEdior = false;
            
            Color tColor = transform.GetChild(0).GetComponent<MeshRenderer>().material.color;
            mColorItem.color = tColor;
            mColorItem.key = GameData.Instance.GetStrColor(mColorItem.color);
        }
    }

    /// <summary>
    /// 获取颜色根据EItemColor
    /// </summary>
    public Color GetColor(EItemColor ec) {
        // White is returned for any value that no case lists.
        Color tCo = new Color(1f, 1f, 1f, 1f);

        switch (ec) {
            case EItemColor.eWhite:
                tCo = Color.white;
                break;
            case EItemColor.eBlue:
                // The strings in these cases are passed as they stand to GameData.GetColorFromStr,
                // which turns them into the colours.
                tCo = GameData.Instance.GetColorFromStr("0,586,1000,1000");
                break;
            case EItemColor.eCyan:
                tCo = Color.cyan;
                break;
            case EItemColor.eGray:
                tCo = Color.gray;
                break;
            case EItemColor.eGreen:
                tCo = Color.green;
                break;
            case EItemColor.eRed:
                tCo = GameData.Instance.GetColorFromStr("1000,433,433,1000");
                break;
            case EItemColor.eYellow:
                tCo = Color.yellow;
                break;
            case EItemColor.eQingLv:
                tCo = GameData.Instance.GetColorFromStr("0,1000,751,1000");
                break;
            case EItemColor.eQingLan:
                tCo = GameData.Instance.GetColorFromStr("661,1000,944,1000");
                break;
            case EItemColor.eZiHong:
                tCo = GameData.Instance.GetColorFromStr("915,529,1000,1000");
                break;
            case EItemColor.eQiangHui:
                tCo = GameData.Instance.GetColorFromStr("742,742,742,1000");
                break;
            case EItemColor.eQiangHuang:
                tCo = GameData.Instance.GetColorFromStr("980,1000,647,1000");
                break;
            case EItemColor.eShiHuang:
                tCo = GameData.Instance.GetColorFromStr("1000,764,257,1000");
                break;
            case EItemColor.eZiSe:
                tCo = GameData.Instance.GetColorFromStr("827,500,1000,1000");
                break;
            case EItemColor.eZhuangHong:
                tCo = GameData.Instance.GetColorFromStr("1000,500,500,1000");
                break;
            case EItemColor.eZiLan:
                tCo = GameData.Instance.GetColorFromStr("644,618,955,1000");
                break;
            case EItemColor.eMeiguiHong:
                tCo = GameData.Instance.GetColorFromStr("890,0,529,1000");
                break;
            case EItemColor.eZhongSe:
                tCo = GameData.Instance.GetColorFromStr("564,325,203,1000");
                break;
            case EItemColor.eChengSe:
                tCo = GameData.Instance.GetColorFromStr("1000,348,0,1000");
                break;
            case EItemColor.eQianZhong:
                tCo = GameData.Instance.GetColorFromStr("830,716,372,1000");
                break;
            case EItemColor.eShenDianlv:
                tCo = GameData.Instance.GetColorFromStr("0,650,59,1000");
                break;
        }

        return tCo;
    }
}
