/*
 * Initialises seven windows through WindowManager when the object wakes. Then, outside editor
 * mode, it broadcasts the event that shows the login UI.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 游戏界面登录
/// </summary>
public class UILoginState : MonoBehaviour
{
    void Awake()
    {
        MivoVik.Singleton<WindowManager>.Instance.GetWindow(EWindowType.eWIN_LoginWindow).Init();
        MivoVik.Singleton<WindowManager>.Instance.GetWindow(EWindowType.eWIN_HomeWindow).Init();
        MivoVik.Singleton<WindowManager>.Instance.GetWindow(EWindowType.eWIN_GameMainWindow).Init();
        MivoVik.Singleton<WindowManager>.Instance.GetWindow(EWindowType.eWIN_LevelOutWindow).Init();
        MivoVik.Singleton<WindowManager>.Instance.GetWindow(EWindowType.eWIN_LevelInWindow).Init();
        MivoVik.Singleton<WindowManager>.Instance.GetWindow(EWindowType.eWIN_SettingWindow).Init();
        MivoVik.Singleton<WindowManager>.Instance.GetWindow(EWindowType.eWIN_LanguageWindow).Init();
    }

    /// <summary>
    /// Unity runs all Awake calls in a scene before any Start, so the windows are initialised
    /// before the show event is broadcast.
    /// </summary>
    void Start()
    {
        // In editor mode nothing is broadcast, so the login UI is not shown from here.
        if (GameData.Instance.IsGameEditor)
        {
        }
        else
        {
            EventCenter.Broadcast(EGameEvent.eUI_LoginShow);
        }
    }
    void Hide()
    {
    }
}
