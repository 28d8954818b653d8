// Stand-in for the Unity engine: Input with no device behind it. The mouse is the Player's pointer (its drag command
// presses, moves and releases it through SetPointer); no key or button axis is ever down.
namespace UnityEngine
{
    public static class Input
    {
        static Vector3 pointer;
        static bool held;
        static int downFrame = -1, upFrame = -1;

        /// <summary>The Player's pointer at a screen point, pressed or not: a change shows from the next frame on.</summary>
        public static void SetPointer(Vector3 position, bool pressed)
        {
            pointer = position;
            if (pressed != held)
            {
                if (pressed) downFrame = Engine.FrameCount + 1;
                else upFrame = Engine.FrameCount + 1;
            }
            held = pressed;
        }

        public static Vector3 mousePosition { get { return pointer; } }
        public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.FrameCount == downFrame; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && Engine.FrameCount == upFrame; }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetButton(string buttonName) { return false; }
    }

    public enum KeyCode { Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57 }
}
