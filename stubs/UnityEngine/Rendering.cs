// Stand-in of the engine's renderers, materials, shaders, textures, meshes and particles (Unity 4 era API shape,
// written from the game's calls): each keeps what is set on it and draws nothing. A material keeps its properties
// by name; a renderer's bounds come from its mesh and transform; particles are only the ones set or emitted.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] mats;

        public bool enabled { get; set; } = true;
        public bool castShadows { get; set; } = true;
        public bool receiveShadows { get; set; } = true;

        /// <summary>The renderer's materials; a renderer that has none gets one plain material when first asked.</summary>
        public Material[] materials
        {
            get { if (mats == null || mats.Length == 0) mats = new[] { new Material((Shader)null) }; return mats; }
            set { mats = value; }
        }
        public Material material { get { return materials[0]; } set { Material[] m = (Material[])materials.Clone(); m[0] = value; mats = m; } }
        public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
        public Material sharedMaterial { get { return material; } set { material = value; } }

        /// <summary>World bounds; a plain renderer is a point at its position.</summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        /// <summary>The mesh's local bounds moved and scaled into the world (rotation is not applied).</summary>
        protected Bounds WorldBounds(Mesh mesh)
        {
            if (mesh == null) return new Bounds(transform.position, Vector3.zero);
            Vector3 s = Vector3.Scale(mesh.bounds.size, transform.lossyScale);
            return new Bounds(transform.TransformPoint(mesh.bounds.center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
        }
    }

    public sealed class MeshRenderer : Renderer
    {
        public override Bounds bounds { get { MeshFilter f = GetComponent<MeshFilter>(); return WorldBounds(f != null ? f.sharedMesh : null); } }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public override Bounds bounds { get { return WorldBounds(sharedMesh); } }
    }

    public class ParticleRenderer : Renderer
    {
        public float maxParticleSize { get; set; } = 0.25f;
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public sealed class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];

        public Bounds bounds { get; set; }
        /// <summary>Setting the vertices recomputes the bounds, as the engine does.</summary>
        public Vector3[] vertices
        {
            get { return (Vector3[])verts.Clone(); }
            set
            {
                verts = value == null ? new Vector3[0] : (Vector3[])value.Clone();
                if (verts.Length == 0) { bounds = default(Bounds); return; }
                Vector3 lo = verts[0], hi = verts[0];
                foreach (Vector3 v in verts)
                {
                    lo = new Vector3(Math.Min(lo.x, v.x), Math.Min(lo.y, v.y), Math.Min(lo.z, v.z));
                    hi = new Vector3(Math.Max(hi.x, v.x), Math.Max(hi.y, v.y), Math.Max(hi.z, v.z));
                }
                bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
            }
        }
        public int vertexCount { get { return verts.Length; } }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();
        static readonly Dictionary<string, float> globalFloats = new Dictionary<string, float>();

        /// <summary>The shader of that name (the same one each time).</summary>
        public static Shader Find(string name)
        {
            if (!known.TryGetValue(name, out Shader s)) known[name] = s = new Shader { name = name };
            return s;
        }
        public static void SetGlobalFloat(string propertyName, float value) { globalFloats[propertyName] = value; }
        public static float GetGlobalFloat(string propertyName) { return globalFloats.TryGetValue(propertyName, out float v) ? v : 0f; }
    }

    /// <summary>Keeps its properties by name ("_Color" for color, "_MainTex" for mainTexture). A copy made with
    /// Instantiate or new Material(source) has its own properties from then on.</summary>
    public class Material : Object
    {
        // Replaced, never changed in place, so a shallow copy never shares a later change.
        Dictionary<string, object> props = new Dictionary<string, object> { { "_Color", Color.white } };

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; props = source.props; name = source.name; }

        public Shader shader { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

        void Set(string key, object value) { props = new Dictionary<string, object>(props) { [key] = value }; }
        T Get<T>(string key) { return props.TryGetValue(key, out object v) && v is T t ? t : default(T); }

        public bool HasProperty(string propertyName) { return props.ContainsKey(propertyName); }
        public void SetFloat(string propertyName, float value) { Set(propertyName, value); }
        public float GetFloat(string propertyName) { return Get<float>(propertyName); }
        public void SetColor(string propertyName, Color color) { Set(propertyName, color); }
        public Color GetColor(string propertyName) { return Get<Color>(propertyName); }
        public void SetVector(string propertyName, Vector4 vector) { Set(propertyName, vector); }
        public Vector4 GetVector(string propertyName) { return Get<Vector4>(propertyName); }
        public void SetTexture(string propertyName, Texture texture) { Set(propertyName, texture); }
        public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName); }
        public void SetTextureOffset(string propertyName, Vector2 offset) { Set(propertyName + " offset", offset); }
        public Vector2 GetTextureOffset(string propertyName) { return Get<Vector2>(propertyName + " offset"); }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    /// <summary>Keeps its pixels (transparent black at first); Apply uploads nothing.</summary>
    public sealed class Texture2D : Texture
    {
        readonly Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
        public Color GetPixel(int x, int y) { return pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)]; }
        public void Apply() { }
    }

    public sealed class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        public int depth { get; set; }
        public bool isCubemap { get; set; }
    }

    /// <summary>Legacy emitter: keeps whether it emits and its emission range.</summary>
    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
        public float minEmission { get; set; } = 50f;
        public float maxEmission { get; set; } = 50f;
    }

    public sealed class ParticleAnimator : Component { }

    /// <summary>Keeps whether it plays and the live particles; nothing moves or dies on its own. Emit adds
    /// particles of startColor; SetParticles replaces them.</summary>
    public sealed class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
            public Color32 color { get; set; }
        }

        readonly List<Particle> live = new List<Particle>();
        bool playing;

        public Color startColor { get; set; } = Color.white;
        public bool enableEmission { get; set; } = true;
        public bool isPlaying { get { return playing; } }
        public int particleCount { get { return live.Count; } }

        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        public void Clear() { live.Clear(); }
        public void Emit(int count)
        {
            for (int i = 0; i < count; i++) live.Add(new Particle { position = transform.position, color = startColor });
        }
        /// <summary>Copies as many live particles as fit and returns how many it copied.</summary>
        public int GetParticles(Particle[] particles)
        {
            int n = Math.Min(particles.Length, live.Count);
            live.CopyTo(0, particles, 0, n);
            return n;
        }
        public void SetParticles(Particle[] particles, int size) { live.Clear(); live.AddRange(particles.Take(size)); }
    }
}
