// Stand-in for the Unity engine: Input with no device behind it (the Player drives the game through its
// commands instead): no key or button is ever down, the mouse stays at the origin.
namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetButton(string buttonName) { return false; }
    }

    public enum KeyCode { Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57 }
}
