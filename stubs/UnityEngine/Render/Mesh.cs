// Stand-in for the Unity engine: Mesh, the vertex data a MeshFilter holds (nothing is uploaded or drawn).
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = value == null ? new Vector3[0] : (Vector3[])value.Clone(); RecalculateBounds(); } }
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Bounds bounds { get; set; }

        public void RecalculateBounds()
        {
            if (verts.Length == 0) { bounds = new Bounds(); return; }
            Vector3 min = verts[0], max = verts[0];
            foreach (Vector3 v in verts)
            {
                if (v.x < min.x) min.x = v.x; if (v.y < min.y) min.y = v.y; if (v.z < min.z) min.z = v.z;
                if (v.x > max.x) max.x = v.x; if (v.y > max.y) max.y = v.y; if (v.z > max.z) max.z = v.z;
            }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }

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
