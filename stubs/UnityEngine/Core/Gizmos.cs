// Stand-in for the Unity engine: Gizmos, the editor's scene-view drawing; the player draws none of it.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
