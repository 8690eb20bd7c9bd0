/*
 * Shows an integer in the Text on its object; Awake registers the latest instance in instance, and
 * lb is assigned in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class LbPrompt : MonoBehaviour {

    public static LbPrompt instance = null;

    void Awake() {
        instance = this;
    }

    Text lb;
    public void onChangeLb(int m) {
        lb.text = m.ToString();
    }

    // Use this for initialization
    void Start() {
        lb = GetComponent<Text>();
    }
}
