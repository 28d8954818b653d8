// Stand-in for the Unity engine: Renderer and its kinds (sprite, mesh, skinned mesh, trail), MeshFilter and UnityEngine.Rendering. They hold their data and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        bool instanced;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        /// <summary>
        /// Unlike Unity, which bounds the geometry drawn, a renderer with nothing to measure gives
        /// a zero-size box at its transform's position.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        /// <summary>The shared material; reading material gives this renderer its own copy first, as Unity does.</summary>
        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; instanced = false; }
        }
        public Material material
        {
            get
            {
                if (shared.Length == 0) shared = new Material[] { new Material(Shader.Find("Standard")) };
                instance();
                return shared[0];
            }
            set { sharedMaterial = value; instanced = true; }
        }

        void instance()
        {
            if (instanced) return;
            for (int i = 0; i < shared.Length; i++)
                if (shared[i] != null) { shared[i] = new Material(shared[i]); shared[i].name = shared[i].name + " (Instance)"; }
            instanced = true;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Bounds b = sprite.bounds;
                // Unlike Unity, whose world bounds follow rotation, this moves the sprite's local
                // box to the object's position and scales only its size by lossyScale. For
                // example, centre (0, 0.5), size (1, 1), scale 2 at (3, 0) gives centre (3, 0.5),
                // size (2, 2).
                return new Bounds(transform.position + b.center, Vector3.Scale(b.size, transform.lossyScale));
            }
        }
    }

    public class MeshRenderer : Renderer
    {
        public override Bounds bounds
        {
            get
            {
                MeshFilter[] fs = GetComponents<MeshFilter>();
                MeshFilter f = fs.Length > 0 ? fs[0] : null;
                if (f == null || f.sharedMesh == null) return base.bounds;
                Bounds b = f.sharedMesh.bounds;
                return new Bounds(transform.position + b.center, Vector3.Scale(b.size, transform.lossyScale));
            }
        }
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        /// <summary>Drops the trail's points (none are kept here).</summary>
        public void Clear() { }
    }

    public class MeshFilter : Component
    {
        Mesh shared;
        bool instanced;
        public Mesh sharedMesh { get { return shared; } set { shared = value; instanced = false; } }
        public Mesh mesh
        {
            get
            {
                if (shared == null) { shared = new Mesh(); instanced = true; }
                if (!instanced) { shared = Mesh.Copy(shared); instanced = true; }
                return shared;
            }
            set { shared = value; instanced = true; }
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
}
