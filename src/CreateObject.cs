/*
 * Spawns and clears Unity objects and snaps vectors to coarse steps. AddChild and SetParent
 * reparent an object and reset its local transform, while ClearChild and ClearList destroy objects
 * back to front. The getKeep methods round each vector component on its own, and getzero snaps a
 * value to half units.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class CreateObject {
    public static GameObject AddChild(GameObject parent, GameObject prefab) {
        // The clone takes the prefab's name, which drops the "(Clone)" suffix so callers can find
        // it by the prefab's name.
        GameObject go = GameObject.Instantiate(prefab) as GameObject;
        if (go != null) {
            go.name = prefab.name;
            if (parent != null) {
                Transform t = go.transform;
                // Passing false keeps local values instead of world ones, and the next three lines
                // reset them so the child sits on the parent's origin.
                t.SetParent(parent.transform, false);
                t.localPosition = Vector3.zero;
                t.localRotation = Quaternion.identity;
                t.localScale = Vector3.one;
            }

            // For UI prefabs, the prefab's anchored position is copied over the zeroed local
            // position so the clone keeps its designed placement.
            if (prefab.GetComponent<RectTransform>() != null) {
                RectTransform gouiRt = prefab.GetComponent<RectTransform>();
                RectTransform keepRt = go.GetComponent<RectTransform>();
                keepRt.anchoredPosition = gouiRt.anchoredPosition;
            }
        }
        return go;
    }

    public static void SetParent(Transform parent, GameObject prefab) {
        if (parent != null) {
            Transform t = prefab.transform;
            // This moves the given object itself, not a copy, and does nothing when parent is
            // null.
            t.SetParent(parent);
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
        }
    }



    public static void ClearChild(Transform go) {
        if (go == null) {
            return;
        }
        for (int i = go.childCount - 1; i >= 0; i--) {
            GameObject.Destroy(go.GetChild(i).gameObject);
        }
    }

    public static void ClearList(List<GameObject> go) {
        if (go == null) {
            return;
        }
        for (int i = go.Count - 1; i >= 0; i--) {
            GameObject.Destroy(go[i].gameObject);
        }
        go.Clear();
    }

    /// <summary>
    /// 获得兄弟节点
    /// </summary>
    public static GameObject Peer(Transform go, string subnode) {
        // Looks up a sibling by name or path under the same parent and returns null when none
        // matches.
        Transform tChild = go.parent.Find(subnode);
        if (tChild == null) {
            return null;
        }
        return tChild.gameObject;
    }


    public static Vector3 getKeepDecimals(Vector3 vec) {
        //System.MidpointRounding 四舍五入方法
        float X = (float)Math.Round(vec.x, 1, MidpointRounding.AwayFromZero);
        float Y = (float)Math.Round(vec.y, 1, MidpointRounding.AwayFromZero);
        float Z = (float)Math.Round(vec.z, 1, MidpointRounding.AwayFromZero);
        return new Vector3(X, Y, Z);
    }

    /// <summary>
    /// 取整
    /// </summary>
    public static Vector3 getKeepInt(Vector3 vec) {
        int X = (int)Math.Round(vec.x, 0, MidpointRounding.AwayFromZero);
        int Y = (int)Math.Round(vec.y, 0, MidpointRounding.AwayFromZero);
        int Z = (int)Math.Round(vec.z, 0, MidpointRounding.AwayFromZero);
        return new Vector3(X, Y, Z);
    }

    public static Vector3 getKeepZeroFive(Vector3 vec) {
        return new Vector3(getzero(vec.x), getzero(vec.y), getzero(vec.z));
    }

    public static float getzero(float _f) {
        // Only the first decimal digit is inspected. For 1.37, ff is 13, sx is 3 and sdx is 10; sx
        // becomes 5, giving 1.5. For -2.81, sx is 8 and becomes 10, giving -3. Hundredths are
        // truncated first, so 1.29 yields 1.0.
        int ff = (int)Math.Abs(_f * 10);
        int sx = ff % 10;
        int sdx = ff - sx;
        if (sx < 2.5f) {//小于0.25        丢掉0.25
            sx = 0;
        }
        else if (sx >= 2.5f && sx < 7.5f) {// 0.25——0.75
            sx = 5;
        }
        else//大于0.75    进位0.75
        {
            sx = 10;
        }
        ff = sdx + sx;
        if (_f >= 0)
            return ff / 10f;
        else
            return -(ff / 10f);
    }
}
