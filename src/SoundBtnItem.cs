/*
 * Adds a click handler that calls SoundController.onBtnAudioPlay(0) to the Button on this
 * GameObject, or logs an error when there is none.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundBtnItem : MonoBehaviour {
    Button btn;
    void Start() {
        if (GetComponent<Button>()) {
            btn = GetComponent<Button>();
            btn.onClick.AddListener(() => 
            {
                SoundController.instance.onBtnAudioPlay(0);
            });
        }
        else
            Debug.LogError("btn==null");
    }
}
