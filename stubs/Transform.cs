// Stand-in for Unity's Transform and RectTransform (UnityEngine): TRS hierarchy, sibling order, Find by path, Space.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component
    {
        internal Vector3 lp = Vector3.zero;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = Quaternion.Normalize(value); } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return parentT == null ? lp : parentT.TransformPoint(lp); }
            set { lp = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? lr : parentT.rotation * lr; }
            set { lr = Quaternion.Normalize(parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value); }
        }

        /// <summary>
        /// World Euler angles can only be read here, while Unity's eulerAngles can also be set to
        /// rotate in world space.
        /// </summary>
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

        // Scale as seen from the world, ignoring skew from rotated, non-uniformly scaled parents.
        internal Vector3 LossyScale { get { return parentT == null ? ls : Vector3.Scale(parentT.LossyScale, ls); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = lp + lr * Vector3.Scale(ls, p);
            return parentT == null ? v : parentT.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = parentT == null ? p : parentT.InverseTransformPoint(p);
            return DivScale(Quaternion.Inverse(lr) * (v - lp), ls);
        }

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

        internal Vector3 InverseTransformVector(Vector3 v)
        {
            Vector3 r = parentT == null ? v : parentT.InverseTransformVector(v);
            return DivScale(Quaternion.Inverse(lr) * r, ls);
        }

        private static Vector3 DivScale(Vector3 v, Vector3 s)
        {
            return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = lr * q;
            else rotation = q * rotation;
        }

        /// <summary>
        /// The parent here can only be read, and reparenting goes through SetParent; in Unity,
        /// assigning parent works like SetParent(value) and keeps the world position.
        /// </summary>
        public Transform parent { get { return parentT; } }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentT != null) t = t.parentT;
                return t;
            }
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT)) return;
            for (Transform t = p; t != null; t = t.parentT)
                if (t == this)
                {
                    Debug.LogError("SetParent: a transform can't be the child of itself or of its descendants");
                    return;
                }
            bool wasActive = go.LiveAndActive;
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = LossyScale;
            Detach();
            parentT = p;
            if (p != null) p.children.Add(this);
            else if (!go.isAsset) Engine.AddRoot(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                ls = p == null ? ws : DivScale(ws, p.LossyScale);
            }
            Engine.MarkOrderDirty();
            bool nowActive = go.LiveAndActive;
            if (wasActive && !nowActive)
            {
                // The tree was active under its old parent and is not any more.
                Lifecycle.Deactivate(Lifecycle.ActiveTree(go));
            }
            else if (!wasActive && nowActive) Lifecycle.Activate(go);
        }

        // Removes this transform from its parent's children or the scene roots.
        internal void Detach()
        {
            if (parentT != null) parentT.children.Remove(this);
            else Engine.RemoveRoot(this);
            parentT = null;
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }

        // Moves this transform to the end of its parent's children (or of the scene roots).
        public void SetAsLastSibling()
        {
            List<Transform> list = parentT != null ? parentT.children : (go.isAsset ? null : Engine.rootList);
            if (list == null || !list.Remove(this)) return;
            list.Add(this);
            Engine.MarkOrderDirty();
        }

        // A child by name, or a path of names separated by '/'; inactive children count.
        public Transform Find(string n)
        {
            if (n == null) return null;
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform ch in t.children)
                    if (ch.go.name == part && !ch.go.destroyed) { next = ch; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        internal void CopyFrom(Transform src)
        {
            lp = src.lp;
            lr = src.lr;
            ls = src.ls;
        }

        // AddComponent<RectTransform>() on an object that has a plain Transform swaps it in place.
        internal static void ReplaceWithRect(GameObject g)
        {
            Transform old = g.transformComp;
            RectTransform rt = new RectTransform();
            rt.go = g;
            rt.CopyFrom(old);
            rt.parentT = old.parentT;
            List<Transform> sib = old.parentT != null ? old.parentT.children : (g.isAsset ? null : Engine.rootList);
            if (sib != null)
            {
                int i = sib.IndexOf(old);
                if (i >= 0) sib[i] = rt;
            }
            foreach (Transform ch in old.children)
            {
                ch.parentT = rt;
                rt.children.Add(ch);
            }
            old.children.Clear();
            old.destroyed = true;
            g.components[0] = rt;
            g.transformComp = rt;
            Engine.MarkOrderDirty();
        }
    }

    public sealed class RectTransform : Transform
    {
        internal RectTransform() { }

        // With centred anchors and pivot, as the game's views are laid out, this is the local x/y.
        public Vector2 anchoredPosition
        {
            get { return new Vector2(lp.x, lp.y); }
            set { lp = new Vector3(value.x, value.y, lp.z); }
        }
    }

    internal class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
