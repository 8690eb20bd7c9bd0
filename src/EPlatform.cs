/*
 * Values that UserData.mEPlatform maps Unity's runtime platform onto.
 */
using UnityEngine;

/// <summary>
/// 平台类型
/// </summary>
public enum EPlatform {
    eIos,
    eAndroid,
    eGooglePlay,
    eMac,
    eWindows,
    eWebGL,
    eUnity,
}
