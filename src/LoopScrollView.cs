using UnityEngine;

/// <summary>
/// Scroll list: fills its content (the first child of its first child) with one copy of the item
/// per index, spacing apart, and hands each copy and its index to the update callback.
/// </summary>
public class LoopScrollView : MonoBehaviour {
    public void Show(int count, GameObject item, Callback<GameObject, int> onUpdate, int spacing) {
        Transform content = transform.GetChild(0).GetChild(0);
        for (int i = 0; i < count; i++) {
            GameObject go = CreateObject.AddChild(content.gameObject, item);
            go.transform.localPosition = new Vector3(0, -i * spacing, 0);
            onUpdate(go, i);
        }
    }
}
