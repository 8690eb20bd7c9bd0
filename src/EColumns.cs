/// <summary>
/// 模块类型
/// </summary>
public enum EDataType {
    eBegin = 0,
    eResult,  // 结果
    ePrompt,  // 提示
    eInfoLevel,  // 关卡信息

}


/// <summary>
/// 模块列数
/// </summary>
public enum EColumns {
    /// <summary>
    /// Values equal the column count, so (int)EColumns.eFour is 4.
    /// </summary>
    eThree = 3,
    eFour = 4,
    eFive = 5,

}
