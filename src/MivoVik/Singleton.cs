/*
 * Two generic singleton bases. Singleton<T> lazily creates a plain T with double-checked locking.
 * UnitySingleton<T> finds or creates a component T, and its Awake keeps the first instance across
 * scene loads and destroys later copies.
 */
using UnityEngine;

/// <summary>
/// 单例类
/// </summary>
/// 
namespace MivoVik
{
    /// <summary>
    /// The new() constraint gives T a public parameterless constructor, which Instance uses to
    /// build the shared object on first access.
    /// </summary>
    public abstract class Singleton<T> where T : new()
    {
        private static T _instance;
        private static object _lock = new object();

        protected Singleton()
        {
        
        }

        public static T Instance
        {
            get
            {
                // Checked again inside the lock, so threads racing past the first check create
                // only one T.
                if (_instance == null)
                {
                    lock (_lock)
                    {
                        if(_instance == null)
                        {
                            _instance = new T();
                        }
                    }
                }
                return _instance;
            }
        }

    }
}

/// <summary>
/// Unity单例
/// </summary>
namespace MivoVik
{
    public class UnitySingleton<T> : MonoBehaviour where T : Component
    {
        private static T _instance;
        
        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Prefers a component already in a scene; otherwise it makes a hidden, unsaved
                    // GameObject and adds T to it.
                    _instance = FindObjectOfType(typeof(T)) as T;
                    if (_instance == null)
                    {
                        GameObject obj = new GameObject();
                        obj.hideFlags = HideFlags.HideAndDontSave;
                        _instance = (T)obj.AddComponent(typeof(T));
                    }
                }

                return _instance;
            }
        }

        public virtual void Awake()
        {
            // The first instance registered keeps the slot (Instance may have stored it already).
            // Any later copy destroys its own GameObject.
            DontDestroyOnLoad(gameObject);
            if (_instance == null)
            {
                _instance = this as T;
            }
            else if (_instance != this)
            {
                Destroy(gameObject);
            }
        }
    }
}
