// Stand-in for Unity's coroutine scheduler and yield instructions (UnityEngine), plus the Invoke timer list.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        // What the routine waits for: the frame it yielded in, a time, a condition or another coroutine.
        internal int waitFrame;
        internal double waitUntil;
        internal Func<bool> waitCondition;
        internal Coroutine waitCoroutine;
        internal string methodName;
        internal Coroutine() { }
    }

    internal static class Coroutines
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour mb, IEnumerator routine)
        {
            if (mb == null || !mb.gameObject.LiveAndActive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (mb == null ? "" : mb.gameObject.name) + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.owner = mb;
            co.stack.Push(routine);
            running.Add(co);
            Advance(co);
            return co;
        }

        // Runs the routine to its next yield and records what it waits for.
        private static void Advance(Coroutine co)
        {
            co.waitCondition = null;
            co.waitCoroutine = null;
            co.waitUntil = 0;
            co.waitFrame = Time.frameCount;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Messages.PrintException(e);
                    Finish(co);
                    return;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) Finish(co);
                    continue;
                }
                object cur = top.Current;
                // Only WaitForSeconds, WaitUntil, another Coroutine and a nested enumerator are
                // told apart here, and Unity's WaitForEndOfFrame and WaitForFixedUpdate do not
                // exist in this stub; any other yielded value, null included, waits one frame, as
                // an unrecognised value does in Unity.
                if (cur is WaitForSeconds)
                {
                    co.waitUntil = Time.timeExact + ((WaitForSeconds)cur).seconds;
                }
                else if (cur is WaitUntil)
                {
                    co.waitCondition = ((WaitUntil)cur).predicate;
                }
                else if (cur is Coroutine)
                {
                    co.waitCoroutine = (Coroutine)cur;
                }
                else if (cur is IEnumerator)
                {
                    co.stack.Push((IEnumerator)cur);
                    continue;
                }
                return;
            }
        }

        private static void Finish(Coroutine co)
        {
            co.done = true;
            co.stack.Clear();
            running.Remove(co);
        }

        private static bool Ready(Coroutine co)
        {
            if (Time.frameCount <= co.waitFrame) return false;
            if (co.waitCondition != null)
            {
                try { return co.waitCondition(); }
                catch (Exception e)
                {
                    Messages.PrintException(e);
                    Finish(co);
                    return false;
                }
            }
            if (co.waitCoroutine != null) return co.waitCoroutine.done;
            return Time.timeExact >= co.waitUntil - 1e-6;
        }

        // One resume pass per frame, in start order; routines started during the pass wait for the next frame.
        internal static void Step()
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done) continue;
                if (co.owner == null || !co.owner.gameObject.LiveAndActive)
                {
                    Finish(co);
                    continue;
                }
                if (Ready(co)) Advance(co);
            }
        }

        internal static void StopAll(MonoBehaviour mb)
        {
            foreach (Coroutine co in running.ToArray())
                if (ReferenceEquals(co.owner, mb)) Finish(co);
        }

        internal static void StopNamed(MonoBehaviour mb, string methodName)
        {
            foreach (Coroutine co in running.ToArray())
                if (ReferenceEquals(co.owner, mb) && co.methodName == methodName) Finish(co);
        }

        internal static void Reset() { running.Clear(); }
    }

    internal static class Invokes
    {
        private sealed class Call
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float rate;
            public bool cancelled;
        }

        private static readonly List<Call> calls = new List<Call>();

        internal static void Add(MonoBehaviour mb, string method, float time, float rate)
        {
            Call c = new Call();
            c.owner = mb;
            c.method = method;
            c.due = Time.timeExact + Math.Max(0f, time);
            c.rate = rate;
            calls.Add(c);
        }

        internal static void Cancel(MonoBehaviour mb, string method)
        {
            foreach (Call c in calls.ToArray())
                if (ReferenceEquals(c.owner, mb) && (method == null || c.method == method))
                {
                    c.cancelled = true;
                    calls.Remove(c);
                }
        }

        // Fires every call that is due, earliest first; a repeating call is rescheduled by its rate.
        // As in Unity, calls go on while the behaviour is disabled or its object inactive; destroying it ends them.
        internal static void Step()
        {
            double now = Time.timeExact + 1e-6;
            List<Call> due = new List<Call>();
            foreach (Call c in calls) if (c.due <= now) due.Add(c);
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (Call c in due)
            {
                if (c.cancelled) continue;
                if (c.owner == null)
                {
                    calls.Remove(c);
                    continue;
                }
                if (c.rate > 0f) c.due += c.rate;
                else calls.Remove(c);
                System.Reflection.MethodInfo m = Messages.Find(c.owner.GetType(), c.method, new object[0]);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + c.owner.GetType().Name + "." + c.method + " couldn't be called.");
                    continue;
                }
                Messages.Call(c.owner, m, new object[0]);
            }
        }

        internal static void Reset() { calls.Clear(); }
    }
}
