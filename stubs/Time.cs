// Stand-in for Unity's Time (UnityEngine): game time advanced by the frame step, 1/60 s a frame.
namespace UnityEngine
{
    public static class Time
    {
        private static long frames;
        private static float delta;
        // Real time spent suspended (Engine.Suspend): it counts in realtimeSinceStartup only.
        private static double suspended;

        public static float deltaTime { get { return delta; } }
        public static float time { get { return (float)timeExact; } }
        public static float realtimeSinceStartup { get { return (float)(timeExact + suspended); } }
        public static int frameCount { get { return (int)frames; } }

        // Exact game time (frames / 60), so timers of whole frames don't drift.
        internal static double timeExact { get { return frames * (double)Engine.FrameTime; } }

        internal static void Advance(float dt)
        {
            frames++;
            delta = dt;
        }

        internal static void Suspend(double seconds)
        {
            suspended += seconds;
        }

        internal static void Reset()
        {
            frames = 0;
            delta = 0f;
            suspended = 0;
        }
    }
}
