using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of copies of one prefab, kept inactive under root. It makes initSize copies at once and
/// more on demand while fewer than maxSize exist; past that NextAvailableObject gives null.
/// </summary>
public class GOPool {
    private GameObject mPrefab;
    private int mMaxSize;
    private Transform mRoot;
    private int mCount;
    private Stack<GameObject> mAvailable = new Stack<GameObject>();

    public GOPool(string poolName, GameObject prefab, int initSize, int maxSize, Transform root) {
        mPrefab = prefab;
        mMaxSize = maxSize;
        mRoot = root;
        for (int i = 0; i < initSize; i++) {
            mAvailable.Push(NewObject());
        }
    }

    private GameObject NewObject() {
        GameObject go = CreateObject.AddChild(mRoot.gameObject, mPrefab);
        go.SetActive(false);
        mCount++;
        return go;
    }

    public GameObject NextAvailableObject() {
        GameObject go = null;
        if (mAvailable.Count > 0) {
            go = mAvailable.Pop();
        } else if (mCount < mMaxSize) {
            go = NewObject();
        }
        if (go != null) {
            go.SetActive(true);
        }
        return go;
    }

    public void ReturnObjectToPool(string poolName, GameObject go) {
        go.SetActive(false);
        go.transform.SetParent(mRoot, false);
        mAvailable.Push(go);
    }
}
