// Stand-in for Unity's Input and Screen (UnityEngine): the mouse as the host sets it before each frame, and the screen size.
namespace UnityEngine
{
    public static class Input
    {
        private static Vector3 mouse;
        private static bool held, down, up;

        public static Vector3 mousePosition { get { return mouse; } }
        public static bool multiTouchEnabled { get; set; }

        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

        // Called by the host before a frame step; edges are seen for that one frame.
        public static void SetMouse(Vector3 position, bool pressed)
        {
            mouse = position;
            if (pressed && !held) down = true;
            if (!pressed && held) up = true;
            held = pressed;
        }

        internal static void EndFrame()
        {
            down = false;
            up = false;
        }

        internal static void Reset()
        {
            mouse = Vector3.zero;
            held = down = up = false;
            multiTouchEnabled = true;
        }

        static Input() { multiTouchEnabled = true; }
    }

    public static class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }

        static Screen()
        {
            width = 1080;
            height = 1920;
        }
    }
}
