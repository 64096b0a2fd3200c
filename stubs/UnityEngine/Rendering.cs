// Stands in for UnityEngine's rendering types (Renderer, Material, Shader, textures, Mesh, Camera, colliders): nothing is drawn, state reads back as set.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material shared;
        [NonSerialized] Material own; // renderer.material makes a per-renderer copy, as Unity does
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get => own ?? shared; set { shared = value; own = null; } }
        public Material material
        {
            get => own ?? (own = shared != null ? (Material)Object.Instantiate(shared) : new Material((Shader)null));
            set { shared = value; own = value; }
        }
        // From the sprite or text on the object, else its BoxCollider, else a unit box at the position.
        public Bounds bounds
        {
            get
            {
                var sprite = (tk2dBaseSprite)owner.components.Find(c => c is tk2dBaseSprite);
                if (sprite != null) return Engine.ToWorld(transform, sprite.GetBounds());
                var text = (tk2dTextMesh)owner.components.Find(c => c is tk2dTextMesh);
                if (text != null) return Engine.ToWorld(transform, text.GetEstimatedMeshBoundsForString(text.text));
                var box = (BoxCollider)owner.components.Find(c => c is BoxCollider);
                if (box != null) return box.bounds;
                return Engine.ToWorld(transform, new Bounds(Vector3.zero, Vector3.one));
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class Shader : Object
    {
        internal Shader() { }
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        /// <summary>
        /// Unity's Shader.Find gives null for a name it does not know. This stub never does: it
        /// makes and keeps a new shader for any name, and makes another if the kept one was
        /// destroyed.
        /// </summary>
        public static Shader Find(string name) => shaders.TryGetValue(name, out var s) && s ? s : shaders[name] = new Shader { name = name };
    }

    public class Material : Object
    {
        Dictionary<string, object> properties = new Dictionary<string, object>();
        internal Shader shader;
        internal Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Color color { get => properties.TryGetValue("_Color", out var c) ? (Color)c : Color.white; set => properties["_Color"] = value; }
        public Texture mainTexture { get => properties.TryGetValue("_MainTex", out var t) ? (Texture)t : null; set => properties["_MainTex"] = value; }
        /// <summary>
        /// Unity answers from the material's shader. Here _Color and _MainTex always count as
        /// present, and any other name counts only once a Set call has stored it.
        /// </summary>
        public bool HasProperty(string propertyName) => propertyName == "_Color" || propertyName == "_MainTex" || properties.ContainsKey(propertyName);
        public void SetColor(string propertyName, Color color) => properties[propertyName] = color;
        public void SetFloat(string propertyName, float value) => properties[propertyName] = value;
        public void SetVector(string propertyName, Vector4 vector) => properties[propertyName] = vector;
        internal override Object ShallowCopy() { var m = (Material)base.ShallowCopy(); m.properties = new Dictionary<string, object>(properties); return m; }
    }

    public enum FilterMode { Bilinear = 1 }
    public enum TextureFormat { ARGB32 = 5 }
    public enum RenderTextureFormat { ARGB32 = 0 }

    public class Texture : Object
    {
        internal int w = 1, h = 1;
        public int width => w;
        public int height => h;
        public int anisoLevel { get; set; } = 1;
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { w = width; h = height; }
        /// <summary>
        /// The format and mipmap arguments are ignored; only the size is kept.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        public void Apply() { }                                       // uploads pixels to the GPU: nothing to upload
        public void ReadPixels(Rect source, int destX, int destY) { } // copies pixels from the screen: nothing is drawn

        // Takes the size from a PNG or JPEG header; other data can't be read: false, the size kept.
        public bool LoadImage(byte[] data)
        {
            if (data == null) return false;
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return true;
            }
            if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
                for (int i = 2; i + 9 < data.Length;)
                {
                    if (data[i] != 0xFF) { i++; continue; }
                    int marker = data[i + 1], len = (data[i + 2] << 8) | data[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = (data[i + 5] << 8) | data[i + 6];
                        w = (data[i + 7] << 8) | data[i + 8];
                        return true;
                    }
                    i += 2 + len;
                }
            return false;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public bool useMipMap { get; set; }
        internal bool created;
        /// <summary>
        /// The depth and format arguments are ignored, and Create succeeds every time.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { w = width; h = height; }
        public bool Create() => created = true;
    }

    public class MovieTexture : Texture
    {
        internal float duration; // a blank movie lasts no time: it plays for the frame it is started in
        int playFrame = -1;
        float playStart;
        internal MovieTexture() { }
        public AudioClip audioClip { get; internal set; } = new AudioClip();
        public bool isReadyToPlay => true;
        public bool isPlaying => playFrame >= 0 && (Time.frameCount == playFrame || Time.realtimeSinceStartup - playStart < duration);
        public void Play() { playFrame = Time.frameCount; playStart = Time.realtimeSinceStartup; }
        public void Stop() => playFrame = -1;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public int[] triangles { get; set; } = new int[0];
        public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
        public Bounds bounds
        {
            get
            {
                if (vertices.Length == 0) return new Bounds();
                Vector3 lo = vertices[0], hi = vertices[0];
                foreach (var v in vertices)
                {
                    lo = new Vector3(Math.Min(lo.x, v.x), Math.Min(lo.y, v.y), Math.Min(lo.z, v.z));
                    hi = new Vector3(Math.Max(hi.x, v.x), Math.Max(hi.y, v.y), Math.Max(hi.z, v.z));
                }
                return new Bounds((lo + hi) * 0.5f, hi - lo);
            }
        }
        internal override Object ShallowCopy() => new Mesh { name = name, vertices = (Vector3[])vertices.Clone(), normals = (Vector3[])normals.Clone(), uv = (Vector2[])uv.Clone(), colors = (Color[])colors.Clone(), triangles = (int[])triangles.Clone() };
    }

    public class MeshFilter : Component
    {
        Mesh shared;
        [NonSerialized] Mesh own; // meshFilter.mesh makes a per-filter copy, as Unity does
        public Mesh sharedMesh { get => own ?? shared; set { shared = value; own = null; } }
        public Mesh mesh { get => own ?? (own = shared != null ? (Mesh)shared.ShallowCopy() : new Mesh()); set { shared = value; own = value; } }
    }

    public enum CameraClearFlags { SolidColor = 2, Depth = 3 }

    public class Camera : Behaviour
    {
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.SolidColor;
        public int cullingMask { get; set; } = -1;
        public RenderTexture targetTexture { get; set; }
        /// <summary>
        /// Unity's aspect can also be set; here it is read-only and is always the screen's width
        /// over its height.
        /// </summary>
        public float aspect => (float)Screen.width / Screen.height;
        public void Render() { } // draws nothing

        // Unity picks the camera tagged MainCamera; the host names it with Player.MainCamera, else the first active one.
        public static Camera main => Player.MainCamera && Player.MainCamera.isActiveAndEnabled ? Player.MainCamera
            : (Camera)Engine.Find(typeof(Camera), false).FirstOrDefault(c => ((Camera)c).enabled);
        public static Camera mainCamera => main;
        public static Camera current => null; // only set while a camera renders, and nothing renders

        internal bool isActiveAndEnabled => enabled && owner.activeInHierarchy;

        // Orthographic, one world unit per pixel, the camera's position at the lower left of the screen (tk2d's camera).
        public Vector3 ScreenToWorldPoint(Vector3 p) { var c = transform.position; return new Vector3(c.x + p.x, c.y + p.y, c.z + p.z); }
        public Vector3 WorldToScreenPoint(Vector3 p) { var c = transform.position; return new Vector3(p.x - c.x, p.y - c.y, p.z - c.z); }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public virtual Bounds bounds => Engine.ToWorld(transform, new Bounds(Vector3.zero, Vector3.one));
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 extents { get => size * 0.5f; set => size = value * 2; }
        public override Bounds bounds => Engine.ToWorld(transform, new Bounds(center, size));
    }
}
