/*
 * Spins a UI menu in response to drags. Each drag event rotates the first child and the "btn-menu"
 * child about Z by a fifth of the pointer's offset from a reference point. That point is set at
 * drag start and re-set when the mTime countdown runs out, which also resets the rotation of every
 * item under the first child. onRound places children on a 200-unit circle, 36° apart.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.EventSystems;

public class MoveSetting : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
    public Vector2 vecBegin;
	// Use this for initialization
    public float mTime;
    Transform itemRoot;
    Transform btnMenu;
	void Start () {
        itemRoot = transform.GetChild(0);
        btnMenu = transform.Find("btn-menu");
	}

    public void OnBeginDrag(PointerEventData eventData) {
        vecBegin = eventData.position;
    }

    Dictionary<string, Vector3> dic;
    public void OnDrag(PointerEventData eventData) {
        

        // The larger axis of movement wins: horizontal offsets rotate by +dx/5, vertical ones by
        // -dy/5, and equal offsets rotate nothing. The offset is measured from vecBegin, so dx=50
        // adds 10° on every event until vecBegin moves.
        if (Mathf.Abs(eventData.position.x - vecBegin.x) > Mathf.Abs(eventData.position.y - vecBegin.y)) {

            itemRoot.Rotate(Vector3.forward*(eventData.position.x-vecBegin.x)/5, Space.Self);
            btnMenu.Rotate(Vector3.forward*(eventData.position.x-vecBegin.x) / 5, Space.Self);
        }
        else if (Mathf.Abs(eventData.position.x - vecBegin.x) < Mathf.Abs(eventData.position.y - vecBegin.y)) {

            itemRoot.Rotate(-Vector3.forward*(eventData.position.y-vecBegin.y)/5, Space.Self);
            btnMenu.Rotate(-Vector3.forward*(eventData.position.y-vecBegin.y) / 5, Space.Self);
        }

        // mTime drops by the frame time on each drag event while above 0.1; once at or below, it
        // is zeroed, so every later event takes this branch and re-bases vecBegin until mTime is
        // set again.
        if (mTime > 0.1f) {
            mTime -= Time.deltaTime;
        } else {
            mTime = 0;
            vecBegin = eventData.position;
            for (int i = 0; i < itemRoot.childCount; i++) {
                // Resets each item's world rotation to identity, undoing the spin their parent
                // passes down.
                itemRoot.GetChild(i).rotation =new Quaternion(0,0,0,1);
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData) {
        
    }

    void onRound(Transform mRoot) {
        Vector2 mVec = new Vector2(0, 0);//圆点
        float r = 200;//半径
        float m = 36;
        for (int i = 0; i < mRoot.childCount; i++) {
            // Child i sits at i·36°: child 0 at (200, 0), child 1 at about (161.8, 117.6).
            m = i * 36;
            Debug.Log(m);
            float posX = mVec.x + r * Mathf.Cos(m * 0.017453292f);
            float posY = mVec.y + r * Mathf.Sin(m * 0.017453292f);
            Debug.Log(posX);
            mRoot.GetChild(i).localPosition = new Vector3(posX, posY, 0);
        }
    }
}
