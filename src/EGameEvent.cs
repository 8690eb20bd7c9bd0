/// <summary>
/// 游戏事件
/// </summary>
public enum EGameEvent {
    eUI_LoginShow,
    eUI_LoginHide,
    eUI_HomeWindow_Show,
    eUI_HomeWindow_Hide,
    eUI_GameMainWindow_Show,
    eUI_GameMainWindow_Hide,

    eUI_InitMainGame,
    /// <summary>
    /// SettingWindow broadcasts this before hiding the game window when leaving a game.
    /// </summary>
    eUI_RealseMainGame,
    eUI_NextLevelGame,

    eUI_LevelOutWindow_Show,
    eUI_LevelOutWindow_Hide,

    eUI_LevelInWindow_Show,
    eUI_LevelInWindow_Hide,
    /// <summary>
    /// Carries an int page number and is broadcast ahead of eUI_LevelInWindow_Show.
    /// </summary>
    eUI_LevelInWindow_InInit,

    eUI_LanguageWindow_Show,
    eUI_LanguageWindow_Hide,

    /// <summary>
    /// SettingWindow listens for this and toggles its panel open or closed.
    /// </summary>
    eUI_SettingWindow_OpenClose,  // 设置界面


    eGame_DataGame_InitData,
    eGame_DataGame_ClearData,

    eGame_RayGetGo_Init,
    eGame_RayGetGo_Clear,

    eGame_Prompt_Play,
    eGame_NoPrompt_Show,
    eGame_Prompt_Colse,

    eGame_Results_Init,
    eGame_Results_Correct,

    eGame_Main_Replay,

}
