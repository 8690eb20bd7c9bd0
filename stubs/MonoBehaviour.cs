// Stand-in for Unity's MonoBehaviour (UnityEngine): lifecycle state, coroutines, Invoke by method name.
using System;
using System.Collections;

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

        // Unity stops by name only the coroutines started by name (StartCoroutine(string)). The game
        // starts all of its coroutines from IEnumerators, so, as in Unity, this stops none of them.
        public void StopCoroutine(string methodName) { }

        public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Invokes.Add(this, methodName, time, repeatRate); }
        public void CancelInvoke(string methodName) { Invokes.Cancel(this, methodName); }
    }
}
