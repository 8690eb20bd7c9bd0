/// <summary>
/// 游戏界面管理
/// </summary>
public enum EWindowType {
    eWIN_LoginWindow,
    eWIN_GameMainWindow,
    eWIN_LanguageWindow,
    eWIN_HomeWindow,
    eWIN_LevelOutWindow,
    eWIN_LevelInWindow,
    /// <summary>
    /// WindowManager's constructor keys its SettingWindow instance under this value.
    /// </summary>
    eWIN_SettingWindow,
}
