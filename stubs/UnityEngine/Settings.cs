// Stand-in of the engine's static settings and immediate-mode helpers (Unity 4 era API shape, written from the game's
// calls): Screen, QualitySettings and RenderSettings keep what is set; Physics has no world, so its casts hit nothing;
// Gizmos and GUI draw nothing. Also the engine enums these and the components use.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool lockCursor { get; set; }
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public sealed class QualitySettings
    {
        public static int pixelLightCount { get; set; } = 2;
        public static AnisotropicFiltering anisotropicFiltering { get; set; } = AnisotropicFiltering.Enable;
        public static int shadowCascades { get; set; } = 2;
        public static float shadowDistance { get; set; } = 40f;
        public static ShadowProjection shadowProjection { get; set; } = ShadowProjection.StableFit;
        public static int vSyncCount { get; set; } = 1;
    }

    public sealed class RenderSettings
    {
        public static bool fog { get; set; }
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static float fogDensity { get; set; } = 0.01f;
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static Material skybox { get; set; }
    }

    /// <summary>There is no physics world: every cast misses.</summary>
    public sealed class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = default(RaycastHit); return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = default(RaycastHit); return false; }
    }

    public sealed class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    /// <summary>The GUI event being handled: OnGUI runs once for each, a layout then a repaint every frame.</summary>
    public sealed class Event
    {
        public static Event current { get; internal set; }
        public EventType type { get; internal set; }
    }

    public enum EventType { Repaint = 7, Layout = 8 }

    public class GUI
    {
        static GUISkin current, builtIn;
        /// <summary>Setting null brings back the built-in skin, as the engine does.</summary>
        public static GUISkin skin
        {
            get { if (current == null) current = builtIn ?? (builtIn = new GUISkin()); return current; }
            set { current = value; }
        }
        public static void Box(Rect position, string text) { }
        public static void Box(Rect position, GUIContent content, GUIStyle style) { }
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
    }

    public class GUIContent
    {
        public static GUIContent none { get; } = new GUIContent();
    }

    public sealed class GUISkin : ScriptableObject
    {
        readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();
        /// <summary>The skin's style of that name ("Label", "Box", ...), made on first ask and kept.</summary>
        public GUIStyle GetStyle(string styleName)
        {
            if (!styles.TryGetValue(styleName, out GUIStyle style)) styles[styleName] = style = new GUIStyle();
            return style;
        }
    }

    public sealed class GUIStyle
    {
        public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
        public int fontSize { get; set; }
        public bool richText { get; set; }
        public bool wordWrap { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        /// <summary>Height of one text line: the font size (12 when 0, the default font) plus line spacing.</summary>
        public float lineHeight { get { return (float)System.Math.Round((fontSize > 0 ? fontSize : 12) * 1.25); } }
    }

    public sealed class GUIStyleState
    {
        public Texture2D background { get; set; }
    }

    public enum AnimationBlendMode { Blend = 0, Additive = 1 }
    public enum AnisotropicFiltering { Disable = 0, Enable = 1, ForceEnable = 2 }
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    [System.Flags] public enum CollisionFlags { None = 0, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }
    [System.Flags] public enum DepthTextureMode { None = 0, Depth = 1 }
    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    [System.Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }
    public enum ShadowProjection { CloseFit = 0, StableFit = 1 }
    public enum TextAnchor { UpperLeft = 0, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
}
