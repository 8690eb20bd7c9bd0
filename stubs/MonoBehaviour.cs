// Stand-in for Unity's MonoBehaviour (UnityEngine): lifecycle state, coroutines, Invoke by method name.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool enableCalled;
        internal Action updateCall, lateUpdateCall;
        internal bool callsResolved;

        // Runs the routine to its first yield now; it resumes in the frame step. Refused on an inactive object.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: the routine is null");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        // Starts this behaviour's IEnumerator method of that name; only such a coroutine stops by name.
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            Coroutine co = StartCoroutine((IEnumerator)method.Invoke(this, null));
            if (co != null) co.methodName = methodName;
            return co;
        }

        // As in Unity, stops only the coroutines started by name (StartCoroutine(string)).
        public void StopCoroutine(string methodName) { Coroutines.StopNamed(this, methodName); }

        public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Invokes.Add(this, methodName, time, repeatRate); }
        public void CancelInvoke(string methodName) { Invokes.Cancel(this, methodName); }
    }
}
