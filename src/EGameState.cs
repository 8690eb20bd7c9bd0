/// <summary>
/// 游戏状态
/// </summary>
public enum EGameState {
    /// <summary>
    /// eNone is 0, the default for an unset field.
    /// </summary>
    eNone,// 游戏启动
    eMainGame,  // 游戏界面
}
