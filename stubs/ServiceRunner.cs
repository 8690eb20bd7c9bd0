// Stand-in helper for the platform services (ads, store): the hidden object on whose frames their delayed answers arrive.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal class ServiceRunner : MonoBehaviour
    {
        class Pending
        {
            public int madeAt;
            public float dueAt;
            public Action action;
        }

        static ServiceRunner instance;

        readonly List<Pending> pending = new List<Pending>();

        // Runs the action in a later frame, once `seconds` of game time have passed (0: the next frame).
        internal static void After(float seconds, Action action)
        {
            if (instance == null)
            {
                GameObject go = new GameObject("[Services]");
                go.hideFlags = HideFlags.HideAndDontSave;
                DontDestroyOnLoad(go);
                instance = go.AddComponent<ServiceRunner>();
            }
            instance.pending.Add(new Pending { madeAt = Time.frameCount, dueAt = Time.time + seconds, action = action });
        }

        void Update()
        {
            foreach (Pending item in pending.ToArray())
            {
                if (Time.frameCount > item.madeAt && Time.time >= item.dueAt - 0.0001f)
                {
                    pending.Remove(item);
                    item.action();
                }
            }
        }
    }
}
