using UnityEngine;

namespace MivoVik.View
{
    /// <summary>
    /// 窗体基类. The view mResName is loaded under "LoadUI" on the first Show; Hide deactivates a
    /// resident window and releases and destroys any other, which then loads again on its next Show.
    /// Like SetActive, Show and Hide act only on a change of state.
    /// </summary>
    public abstract class BaseWindow
    {
        protected Transform mRoot;
        protected bool mResident;
        protected string mResName;

        public abstract void Init();
        public abstract void Release();
        public abstract void OnEnable();
        public abstract void OnDisable();
        protected abstract void InitWidget();
        protected abstract void ReleaseWidget();
        protected abstract void OnAddListener();
        protected abstract void OnRemoveListener();

        public void Show()
        {
            if (mRoot != null && mRoot.gameObject.activeSelf) return;
            if (mRoot == null)
            {
                mRoot = LoadUIGameObject.LoadUiGo(GameObject.Find("LoadUI").transform, mResName).transform;
                InitWidget();
                OnAddListener();
            }
            mRoot.gameObject.SetActive(true);
            OnEnable();
        }

        public void Hide()
        {
            if (mRoot == null || !mRoot.gameObject.activeSelf) return;
            OnDisable();
            if (mResident)
            {
                mRoot.gameObject.SetActive(false);
            }
            else
            {
                OnRemoveListener();
                ReleaseWidget();
                Object.Destroy(mRoot.gameObject);
                mRoot = null;
            }
        }
    }
}
