/*
 * Keeps named GameObject pools and type-keyed object pools behind one lazily created singleton.
 * GameObject pools are found by the string given to CreatePool and object pools by the short name
 * of T. Get and Release forward to the matching pool.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class PoolManager {
    static PoolManager instance = null;
    public static PoolManager Instance {
        get {
            if (instance == null) {
                instance = new PoolManager();
            }
            return instance;
        }
    }
    Transform mPoolRoot;
    /// <summary>
    /// Creates a "Pools" holder on first use, and again if the earlier one was destroyed, since a
    /// destroyed Transform compares equal to null.
    /// </summary>
    Transform GetPoolRoot {
        get {
            if (mPoolRoot == null) {
                GameObject go = new GameObject("Pools");
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                mPoolRoot = go.transform;
            }
            return mPoolRoot;
        }
    }
    Dictionary<string, GOPool> dicGoPool = new Dictionary<string, GOPool>();
    Dictionary<string, System.Object> dicGBPool = new Dictionary<string, System.Object>();

    public GOPool CreatePool(string poolName, int initSize, int maxSize, GameObject prefab) {
        GOPool pool = new GOPool(poolName, prefab, initSize, maxSize, GetPoolRoot);
        // Indexer assignment replaces any pool already registered under this name instead of
        // throwing.
        dicGoPool[poolName] = pool;
        return pool;
    }

    public GOPool GetPool(string poolName) {
        if (dicGoPool.ContainsKey(poolName)) {
            return dicGoPool[poolName];
        }
        return null;
    }

    public GameObject Get(string poolName) {
        GameObject go = null;
        if (dicGoPool.ContainsKey(poolName)) {
            GOPool p = dicGoPool[poolName];
            go = p.NextAvailableObject();
            if (go == null) {
                // A missing pool and an exhausted one both yield null; only the log level differs.
                Debug.LogWarning("池中没有可用的对象.: " + poolName);
            }
        }
        else {
            Debug.LogError("指定了无效的池名称: " + poolName);
        }
        return go;
    }
    public void Release(string poolName, GameObject go) {
        if (dicGoPool.ContainsKey(poolName)) {
            GOPool p = dicGoPool[poolName];
            p.ReturnObjectToPool(poolName, go);
        }
        else {
            Debug.LogWarning("指定了无效的池名称: " + poolName);
        }
    }

    public OBPool<T> CreatePool<T>(UnityAction<T> actionOnGet, UnityAction<T> actionOnRelease) where T : class {
        System.Type t = typeof(T);
        OBPool<T> pool = new OBPool<T>(actionOnGet, actionOnRelease);
        // The key is the type's Name without its namespace, and GetPool<T> finds the pool through
        // the same string.
        dicGBPool[t.Name] = pool;
        return pool;
    }

    public OBPool<T> GetPool<T>() where T : class {
        System.Type t = typeof(T);
        OBPool<T> p = null;
        if (dicGBPool.ContainsKey(t.Name)) {
            // The as cast yields null if the entry under this name holds a pool of another type.
            p = dicGBPool[t.Name] as OBPool<T>;
        }
        return p;
    }

    public T Get<T>() where T : class {
        // When no pool for T exists, Get<T> returns null and Release<T> does nothing, without
        // logging.
        OBPool<T> p = this.GetPool<T>();
        if (p != null) {
            return p.Get();
        }
        return null;
    }

    public void Release<T>(T obj) where T : class {
        OBPool<T> p = this.GetPool<T>();
        if (p != null) {
            p.Release(obj);
        }
    }
}
