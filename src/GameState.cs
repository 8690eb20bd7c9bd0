using UnityEngine;

public class GameState : MonoBehaviour {
    public static GameState Instance = null;

    public EGameState eGameState;

    void Awake() {
        // Each Awake overwrites Instance, so only the last GameState to wake is reachable.
        Instance = this;
    }
    /// <summary>
    ///开始游戏
    /// </summary>
    public void InitAwake() {

    }

    /// <summary>
    /// 游戏开始
    /// </summary>
    void StartGame() {

    }

    /// <summary>
    /// 重新开始
    /// </summary>
    void ReplayGame() {

    }

    /// <summary>
    /// 开始下一关
    /// </summary>
    void NextPlayGame() { }

    /// <summary>
    /// 游戏开始提示
    /// </summary>
    void PlayPrompt() {

    }
}
