/*
 * Helper for the editor. When IsSaveColor is ticked, the next Update loads the texture
 * "CubePng/<numeric value of mEItmType>" from Resources, tints the material with mColor through
 * ColorItem and clears the flag, so this runs once.
 */
using UnityEngine;

public class EditorItem : MonoBehaviour {
    public EItemType mEItmType;

    public ColorItem colorItem;


    public bool IsSaveColor;

    public EItemColor mColor = EItemColor.eRed;

    // Use this for initialization
    private void Start() {
    }

    // Update is called once per frame
    private void Update() {
        if (IsSaveColor) {
            IsSaveColor = false;
            GetComponent<MeshRenderer>().material.mainTexture = Resources.Load("CubePng/" + (int) mEItmType) as Texture;
            colorItem = new ColorItem(mColor);
            GetComponent<MeshRenderer>().material.color = colorItem.color;
        }
    }
}
