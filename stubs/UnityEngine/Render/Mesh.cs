// Stand-in for the Unity engine: Mesh, the vertex data a MeshFilter holds (nothing is uploaded or drawn).
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Bounds bounds { get; set; }

        internal static Mesh Copy(Mesh m)
        {
            Mesh c = new Mesh();
            c.name = m.name;
            c.verts = (Vector3[])m.verts.Clone();
            c.triangles = (int[])m.triangles.Clone();
            c.uv = (Vector2[])m.uv.Clone();
            c.colors = (Color[])m.colors.Clone();
            c.bounds = m.bounds;
            return c;
        }
    }
}
