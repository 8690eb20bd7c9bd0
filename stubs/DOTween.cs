// Stand-in for DOTween (DG.Tweening): the DO… shortcuts the game calls, run every frame by a hidden updater object.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only Linear and OutQuad exist in this stub, and Eased treats every ease other than OutQuad
    /// as linear; DOTween's own Ease enum offers many more curves.
    /// </summary>
    public enum Ease { Linear, OutQuad }

    public enum LoopType { Restart, Yoyo, Incremental }

    /// <summary>
    /// Only two of DOTween's rotate modes exist here; its WorldAxisAdd and LocalAxisAdd modes are
    /// absent.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360 }

    public enum PathType { Linear }

    public enum PathMode { Full3D }

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal TweenCallback onComplete;
        internal TweenCallback onUpdate;

        internal abstract bool Update(float deltaTime);
    }

    // One tween: `begin` reads the start value (on the first update, as DOTween does), `apply` sets the
    // value for an eased progress 0..1 of the current loop, `advance` moves start and end by one change
    // (incremental loops).
    public class Tweener : Tween
    {
        readonly Action begin;
        readonly Action<float> apply;
        readonly Action advance;
        bool started;
        float elapsed;
        int completedLoops;

        internal Tweener(UnityEngine.Object target, float duration, Action begin, Action<float> apply, Action advance)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
            this.advance = advance;
            TweenUpdater.Add(this);
        }

        // Returns false once the tween is over (completed, or its target destroyed).
        internal override bool Update(float deltaTime)
        {
            if (target == null)
            {
                return false;
            }
            if (!started)
            {
                started = true;
                begin();
            }
            elapsed += deltaTime;
            // The small margin lets a 1 s tween end on frame 60 despite float sums of 1/60.
            while (duration <= 0f || elapsed >= duration - 0.0001f)
            {
                Apply(1f);
                completedLoops++;
                if (duration <= 0f || (loops >= 0 && completedLoops >= Math.Max(loops, 1)))
                {
                    if (onUpdate != null) onUpdate();
                    if (onComplete != null) onComplete();
                    return false;
                }
                elapsed -= duration;
                if (loopType == LoopType.Incremental && advance != null)
                {
                    advance();
                }
            }
            Apply(Mathf.Clamp01(elapsed / duration));
            if (onUpdate != null) onUpdate();
            return true;
        }

        // A yoyo's odd loops play the same curve backwards.
        void Apply(float t)
        {
            bool backwards = loopType == LoopType.Yoyo && completedLoops % 2 == 1;
            if (backwards)
            {
                t = 1f - t;
            }
            apply(Eased(t));
        }

        float Eased(float t)
        {
            if (ease == Ease.OutQuad)
            {
                return 1f - (1f - t) * (1f - t);
            }
            return t;
        }
    }

    // The hidden object that advances every running tween once a frame by Time.deltaTime.
    internal class TweenUpdater : MonoBehaviour
    {
        static TweenUpdater instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (instance == null)
            {
                GameObject go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideAndDontSave;
                DontDestroyOnLoad(go);
                instance = go.AddComponent<TweenUpdater>();
            }
            instance.tweens.Add(tween);
        }

        void Update()
        {
            // Tweens made by callbacks during this pass start on the next frame.
            foreach (Tween tween in tweens.ToArray())
            {
                bool running;
                try
                {
                    running = tween.Update(Time.deltaTime);
                }
                catch (Exception e)
                {
                    Messages.PrintException(e);
                    running = false;
                }
                if (!running)
                {
                    tweens.Remove(tween);
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        // loops -1 repeats for ever; OnComplete runs after the last loop.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero, change = Vector3.zero;
            return new Tweener(t, duration,
                () => { from = t.position; change = endValue - from; },
                p => t.position = Snap(from + change * p, snapping),
                () => from += change);
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero, change = Vector3.zero;
            return new Tweener(t, duration,
                () => { from = t.localPosition; change = endValue - from; },
                p => t.localPosition = Snap(from + change * p, snapping),
                () => from += change);
        }

        // Only y moves; x and z keep whatever they are.
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            float from = 0f, change = 0f;
            return new Tweener(t, duration,
                () => { from = t.localPosition.y; change = endValue - from; },
                p =>
                {
                    Vector3 v = t.localPosition;
                    v.y = snapping ? Mathf.Round(from + change * p) : from + change * p;
                    t.localPosition = v;
                },
                () => from += change);
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero, change = Vector3.zero;
            return new Tweener(t, duration,
                () => { from = t.localScale; change = endValue - from; },
                p => t.localScale = from + change * p,
                () => from += change);
        }

        // The punch is an offset from the start scale that swings out, back past the start (by
        // elasticity) and dies away; vibrato is the number of swings. The scale ends where it began.
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Vector3 from = Vector3.zero;
            int swings = Math.Max(vibrato, 1);
            return new Tweener(t, duration,
                () => from = t.localScale,
                p =>
                {
                    float wave = Mathf.Sin(p * Mathf.PI * 2f * swings);
                    if (wave < 0f) wave *= elasticity;
                    t.localScale = from + punch * (wave * (1f - p));
                },
                null).SetEase(Ease.Linear);
        }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, endValue, duration, mode, false);
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, endValue, duration, mode, true);
        }

        // Fast takes the shortest way to the end rotation; FastBeyond360 turns each euler angle by the
        // full difference, so (0,360,0) from (0,0,0) is one whole turn.
        static Tweener Rotate(Transform t, Vector3 endValue, float duration, RotateMode mode, bool local)
        {
            Vector3 from = Vector3.zero, change = Vector3.zero;
            Quaternion fromQ = Quaternion.identity, toQ = Quaternion.identity;
            return new Tweener(t, duration,
                () =>
                {
                    from = Clean(local ? t.localEulerAngles : t.eulerAngles);
                    change = endValue - from;
                    fromQ = local ? t.localRotation : t.rotation;
                    toQ = Quaternion.Euler(endValue);
                },
                p =>
                {
                    Quaternion q = mode == RotateMode.FastBeyond360
                        ? Quaternion.Euler(from + change * p)
                        : Quaternion.Slerp(fromQ, toQ, p);
                    if (local) t.localRotation = q; else t.rotation = q;
                },
                () =>
                {
                    from += change;
                    fromQ = toQ;
                    toQ = Quaternion.Euler(from + change);
                });
        }

        // An angle read back as 359.9999 is taken as 0, so it does not add a spurious whole turn.
        static Vector3 Clean(Vector3 euler)
        {
            if (euler.x > 359.999f) euler.x = 0f;
            if (euler.y > 359.999f) euler.y = 0f;
            if (euler.z > 359.999f) euler.z = 0f;
            return euler;
        }

        public static Tweener DORotateQuaternion(this Transform t, Quaternion endValue, float duration)
        {
            Quaternion from = Quaternion.identity;
            return new Tweener(t, duration,
                () => from = t.rotation,
                p => t.rotation = Quaternion.Slerp(from, endValue, p),
                null);
        }

        // A linear path from the current position through the points, at an even speed.
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // The pathType, pathMode, resolution and gizmoColor arguments are never read, so the
            // path is always straight segments. DOTween also offers curved path types.
            Vector3[] points = new Vector3[path.Length + 1];
            float[] lengths = new float[path.Length + 1];
            Array.Copy(path, 0, points, 1, path.Length);
            return new Tweener(t, duration,
                () =>
                {
                    points[0] = t.position;
                    for (int i = 1; i < points.Length; i++)
                    {
                        lengths[i] = lengths[i - 1] + (points[i] - points[i - 1]).magnitude;
                    }
                },
                p =>
                {
                    float total = lengths[lengths.Length - 1];
                    float at = total * p;
                    int i = 1;
                    while (i < points.Length - 1 && lengths[i] < at) i++;
                    if (i >= points.Length)
                    {
                        t.position = points[0];
                        return;
                    }
                    float segment = lengths[i] - lengths[i - 1];
                    float f = segment > 0f ? (at - lengths[i - 1]) / segment : 1f;
                    t.position = Vector3.Lerp(points[i - 1], points[i], f);
                },
                null);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = 0f, change = 0f;
            return new Tweener(target, duration,
                () => { from = target.alpha; change = endValue - from; },
                p => target.alpha = from + change * p,
                () => from += change);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            float from = 0f, change = 0f;
            return new Tweener(target, duration,
                () => { from = target.color.a; change = endValue - from; },
                p =>
                {
                    Color c = target.color;
                    c.a = from + change * p;
                    target.color = c;
                },
                () => from += change);
        }
    }
}

// HomeWindow imports this namespace but uses nothing from it; a namespace exists only with a type in it.
namespace DG.Tweening.Plugins.Options
{
    internal static class NamespaceMarker
    {
    }
}
