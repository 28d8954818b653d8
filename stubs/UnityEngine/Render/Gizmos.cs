// Stand-in for the Unity engine: Gizmos, the editor's debug drawing; here it keeps its colour and draws nothing.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
