// Part of the engine stand-in: cameras, materials, shaders, textures, meshes, renderers and animators (values only; nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CubemapFace { Unknown = -1, PositiveX = 0, NegativeX = 1, PositiveY = 2, NegativeY = 3, PositiveZ = 4, NegativeZ = 5 }

    public sealed class Camera : Behaviour
    {
        public enum MonoOrStereoscopicEye { Left = 0, Right = 1, Mono = 2 }

        // Unity's defaults for a new camera: 60 degrees vertical field of view, clip planes 0.3..1000.
        const float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f;

        [SerializeField] Color m_BackGroundColor = new Color(49f / 255f, 77f / 255f, 121f / 255f, 5f / 255f);
        [SerializeField] bool m_Orthographic;
        [SerializeField] float m_OrthographicSize = 5f;
        [SerializeField] RenderTexture m_TargetTexture;
        Matrix4x4 customProjection;
        bool hasCustomProjection;

        // Stand-in only: frames this camera rendered (frame loop, Render, RenderToCubemap).
        public int renderCount { get; private set; }

        // The first enabled camera tagged "MainCamera" on an active GameObject, or null.
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        public Color backgroundColor { get { return m_BackGroundColor; } set { m_BackGroundColor = value; } }
        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }

        float aspect
        {
            get
            {
                if (m_TargetTexture != null && m_TargetTexture.height > 0) return (float)m_TargetTexture.width / m_TargetTexture.height;
                return (float)Screen.width / Screen.height;
            }
        }

        // Camera space follows OpenGL: the camera looks down -z. The matrix is the transform's
        // localToWorld with z flipped (Unity documents worldToCameraMatrix as Scale(1,1,-1) * worldToLocal).
        public Matrix4x4 cameraToWorldMatrix
        {
            get { return transform.localToWorldMatrix * Matrix4x4.Scale(new Vector3(1f, 1f, -1f)); }
        }

        // Built from the field of view (or orthographic size), aspect and clip planes until a
        // matrix is assigned; an assigned matrix then stays.
        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (hasCustomProjection) return customProjection;
                if (m_Orthographic)
                {
                    float h = m_OrthographicSize, w = h * aspect;
                    return Matrix4x4.Ortho(-w, w, -h, h, nearClipPlane, farClipPlane);
                }
                return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
            }
            set
            {
                customProjection = value;
                hasCustomProjection = true;
            }
        }

        // Oblique near-plane projection (Lengyel): the current projection with its third row replaced
        // so that the near plane becomes clipPlane, given in camera space.
        public Matrix4x4 CalculateObliqueMatrix(Vector4 clipPlane)
        {
            Matrix4x4 p = projectionMatrix;
            Vector4 q = p.inverse * new Vector4(Sgn(clipPlane.x), Sgn(clipPlane.y), 1f, 1f);
            Vector4 c = clipPlane * (2f / Vector4.Dot(clipPlane, q));
            p[2, 0] = c.x - p[3, 0];
            p[2, 1] = c.y - p[3, 1];
            p[2, 2] = c.z - p[3, 2];
            p[2, 3] = c.w - p[3, 3];
            return p;
        }

        static float Sgn(float a) { return a > 0f ? 1f : a < 0f ? -1f : 0f; }

        // As Unity documents: the camera's scripts get OnPreRender and OnPostRender around the render.
        public void Render()
        {
            SendToScripts("OnPreRender");
            renderCount++;
            SendToScripts("OnPostRender");
        }

        void SendToScripts(string message)
        {
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
                if (mb.isActiveAndEnabled) EngineLoop.Send(mb, message);
        }

        public bool RenderToCubemap(RenderTexture cubemap, int faceMask, MonoOrStereoscopicEye stereoEye)
        {
            if (cubemap == null) return false;
            renderCount++;
            return true;
        }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> available = new Dictionary<string, Shader>();
        static readonly Dictionary<string, float> globalFloats = new Dictionary<string, float>();
        static readonly Dictionary<string, Vector4[]> globalVectorArrays = new Dictionary<string, Vector4[]>();

        Shader() { }

        // Null unless a shader of that name was made available (the stand-in has no shader files).
        public static Shader Find(string name)
        {
            return name != null && available.TryGetValue(name, out Shader s) ? s : null;
        }

        // Stand-in only: makes a shader of that name available to Find (the same object each time).
        public static Shader Register(string name)
        {
            if (!available.TryGetValue(name, out Shader s))
            {
                s = new Shader();
                s.name = name;
                available[name] = s;
            }
            return s;
        }

        // Integers are stored as floats, as Unity does.
        public static void SetGlobalInt(string name, int value) { globalFloats[name] = value; }

        public static int GetGlobalInt(string name)
        {
            return globalFloats.TryGetValue(name, out float v) ? (int)v : 0;
        }

        // The array keeps the length it was first set with: longer arrays are capped to it.
        public static void SetGlobalVectorArray(string name, List<Vector4> values)
        {
            if (values.Count == 0) return;
            if (!globalVectorArrays.TryGetValue(name, out Vector4[] array))
            {
                array = new Vector4[values.Count];
                globalVectorArrays[name] = array;
            }
            for (int i = 0; i < array.Length && i < values.Count; i++) array[i] = values[i];
        }

        public static void GetGlobalVectorArray(string name, List<Vector4> values)
        {
            values.Clear();
            if (globalVectorArrays.TryGetValue(name, out Vector4[] array)) values.AddRange(array);
        }

        internal static void ResetState()
        {
            available.Clear();
            globalFloats.Clear();
            globalVectorArrays.Clear();
        }
    }

    public class Material : Object
    {
        [SerializeField] Shader m_Shader;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Material(Shader shader)
        {
            m_Shader = shader;
        }

        // A copy of the source's shader, name and properties.
        public Material(Material source)
        {
            m_Shader = source.m_Shader;
            name = source.name;
            foreach (var p in source.floats) floats[p.Key] = p.Value;
            foreach (var p in source.colors) colors[p.Key] = p.Value;
            foreach (var p in source.textures) textures[p.Key] = p.Value;
        }

        public Shader shader { get { return m_Shader; } }

        // The "_Color" property; white until set.
        public Color color
        {
            get { return colors.TryGetValue("_Color", out Color c) ? c : Color.white; }
            set { colors["_Color"] = value; }
        }

        public void SetFloat(string name, float value) { floats[name] = value; }

        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }

        // Integers are stored as floats, as Unity does: GetFloat reads them back.
        public void SetInt(string name, int value) { floats[name] = value; }

        public void SetTexture(string name, Texture value) { textures[name] = value; }

        public Texture GetTexture(string name) { return textures.TryGetValue(name, out Texture t) ? t : null; }
    }

    public class Texture : Object
    {
        [SerializeField] int m_Width;
        [SerializeField] int m_Height;

        protected Texture(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }

        public int width { get { return m_Width; } }
        public int height { get { return m_Height; } }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) : base(width, height) { }
    }

    public class RenderTexture : Texture
    {
        [SerializeField] int m_Depth;

        public RenderTexture(int width, int height, int depth) : base(width, height)
        {
            m_Depth = depth;
        }

        // Stand-in only: true once Release was called.
        public bool released { get; private set; }

        public void Release() { released = true; }

        public void ConvertToEquirect(RenderTexture equirect, Camera.MonoOrStereoscopicEye eye = Camera.MonoOrStereoscopicEye.Mono) { }
    }

    public sealed class Sprite : Object
    {
        Sprite() { }

        // Unity's way to make a sprite from code (the stand-in keeps no pixels).
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(); }
    }

    public sealed class Font : Object
    {
    }

    // The stand-in's meshes behave as imported assets: their bounds follow the vertices.
    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Color[] m_Colors = new Color[0];
        Bounds m_Bounds;

        // Each read returns a new copy, as Unity does.
        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set
            {
                m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0];
                m_Bounds = new Bounds(m_Vertices.Length > 0 ? m_Vertices[0] : Vector3.zero, Vector3.zero);
                foreach (Vector3 v in m_Vertices) m_Bounds.Encapsulate(v);
            }
        }

        public Color[] colors { get { return (Color[])m_Colors.Clone(); } }

        public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }

        public void SetColors(List<Color> inColors)
        {
            if (inColors.Count != m_Vertices.Length)
            {
                Debug.LogError("Mesh.colors is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
                return;
            }
            m_Colors = inColors.ToArray();
        }

        public void MarkModified() { }

        public void UploadMeshData(bool markNoLongerReadable) { }
    }

    public sealed class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;

        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
    }

    public class Renderer : Component
    {
        [SerializeField] Material[] m_Materials = new Material[0];
        // Materials this renderer instantiated itself; runtime only.
        readonly List<Material> instances = new List<Material>();

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        // The first read replaces each shared material with a copy owned by this renderer
        // ("<name> (Instance)"); later reads return the same copies, in a new array each time.
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++)
                {
                    Material m = m_Materials[i];
                    if (m == null || instances.Exists(x => ReferenceEquals(x, m))) continue;
                    var copy = new Material(m);
                    copy.name = m.name + " (Instance)";
                    instances.Add(copy);
                    m_Materials[i] = copy;
                }
                return (Material[])m_Materials.Clone();
            }
            set { sharedMaterials = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] Color m_Color = Color.white;

        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public sealed class LineRenderer : Renderer
    {
        // Unity's new line: two points, (0,0,0) to (0,0,1), in world space, white.
        [SerializeField] Vector3[] m_Positions = { Vector3.zero, new Vector3(0f, 0f, 1f) };
        [SerializeField] bool m_UseWorldSpace = true;
        [SerializeField] Color m_StartColor = Color.white;
        [SerializeField] Color m_EndColor = Color.white;

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { Array.Resize(ref m_Positions, Math.Max(0, value)); }
        }

        public bool useWorldSpace { get { return m_UseWorldSpace; } set { m_UseWorldSpace = value; } }
        public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }
        public Color endColor { get { return m_EndColor; } set { m_EndColor = value; } }

        // Writes the first positionCount points; positionCount does not change.
        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < m_Positions.Length && i < positions.Length; i++) m_Positions[i] = positions[i];
        }

        public Vector3 GetPosition(int index) { return m_Positions[index]; }
    }

    public sealed class TextMesh : Component
    {
        [SerializeField] string m_Text = "";
        [SerializeField] Color m_Color = Color.white;

        public string text { get { return m_Text; } set { m_Text = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class Animator : Behaviour
    {
        // Parameters by name; the stand-in has no controller, so every name is accepted.
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) { floats[name] = value; }

        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }
    }
}
