/*
 * Loads a GameObject prefab from Resources by path and passes it, with the parent's GameObject, to
 * CreateObject.AddChild, returning that call's result.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadUIGameObject
{
    /// <summary>
    /// 已经加载的界面，提供重用
    /// </summary>
    public static Dictionary<string, GameObject> loadUIGoDic = new Dictionary<string, GameObject>();

    public LoadUIGameObject()
    {
    }

    public static GameObject LoadUiGo(Transform parent,string path)
    {
        // An empty path is only logged; the load still goes ahead.
        if (path==string.Empty)
        {
            Debug.LogError("没找到path");
        }
        GameObject obj = Resources.Load(path, typeof(GameObject)) as GameObject;
        return CreateObject.AddChild(parent.gameObject, obj);
    }
}
