using UnityEngine;

/// <summary>
/// 物体颜色
/// </summary>
public enum EItemColor {
    /// <summary>
    /// Values count up from 0 in declared order; reordering changes any colour stored as a number.
    /// </summary>
    eWhite = 0,
    eRed,
    eYellow,
    eGreen,
    eBlue,
    eCyan,
    eGray,
    eQingLv,
    eQingLan,
    eZiHong,
    eQiangHui,  // 墙灰
    eQiangHuang,//墙黄
    eShiHuang,//石黄
    eZiSe,     //紫色
    eZhuangHong,//桩红
    eZiLan,// 紫蓝
    eMeiguiHong,//玫瑰红
    eZhongSe,//棕色
    eChengSe,//橙色
    eQianZhong,//浅棕
    eShenDianlv,//深绿
}
