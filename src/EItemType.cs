/// <summary>
/// 物体类型
/// </summary>
public enum EItemType {
    /// <summary>
    /// eNoMove is 0, so an unset field defaults to it.
    /// </summary>
    eNoMove = 0,
    eSwapMove,
    eCanMove,
    eSideMove,  // 单向路痕移动
    eGravityMove,// 跟随重力移动
    eObliqueMove,  // 倾斜单向

}
