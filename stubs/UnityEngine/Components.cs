// Stand-in of the engine's components for animation, audio, camera, light, GUI elements and terrain (Unity 4 era
// API shape, written from the game's calls): each keeps what is set on it and draws or plays nothing. Play/Stop are
// remembered, so a script or a test can ask what is playing; an audio clip's time runs with the frames and a clip
// that does not loop ends after its length.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class TrackedReference { }

    public sealed class AnimationClip : Object
    {
        /// <summary>Settable here, so a scene or a test can give a clip its length.</summary>
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public sealed class AnimationState : TrackedReference
    {
        internal AnimationState(string name, AnimationClip clip, WrapMode wrapMode) { this.name = name; this.clip = clip; this.wrapMode = wrapMode; }

        public string name { get; private set; }
        public AnimationClip clip { get; private set; }
        /// <summary>True while the state plays.</summary>
        public bool enabled { get; set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float weight { get; set; }
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationBlendMode blendMode { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
        /// <summary>Mixing only changes how poses blend, and nothing is posed here.</summary>
        public void AddMixingTransform(Transform mix) { }
    }

    /// <summary>Keeps one state per animation name, made when first asked for; Play marks a state playing.</summary>
    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();

        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s = states.FirstOrDefault(x => x.name == name);
                if (s == null) states.Add(s = new AnimationState(name, null, wrapMode));
                return s;
            }
        }
        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(x => x.name == newName);
            states.Add(new AnimationState(newName, clip, wrapMode));
        }

        /// <summary>Plays the default clip (or else the first state); false when there is neither.</summary>
        public bool Play()
        {
            string name = clip != null ? clip.name : states.Select(s => s.name).FirstOrDefault();
            return name != null && Play(name);
        }
        /// <summary>Plays a state and stops the others of its layer; its time is kept.</summary>
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            foreach (AnimationState s in states) if (s != state && s.layer == state.layer) s.enabled = false;
            state.enabled = true;
            state.weight = 1f;
            return true;
        }
        public void CrossFade(string animation) { Play(animation); }
        public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; } }
        public bool IsPlaying(string name) { return states.Any(s => s.name == name && s.enabled); }
        public bool isPlaying { get { return states.Any(s => s.enabled); } }
        public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }
    }

    public sealed class AudioClip : Object
    {
        /// <summary>Seconds; settable here, so a scene or a test can give a clip its length (0: unknown, never ends).</summary>
        public float length { get; set; }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    /// <summary>Plays nothing. A played source reports isPlaying until Stop or Pause, or until a clip that does
    /// not loop has run its length; time runs with the engine's real time (not scaled by Time.timeScale).</summary>
    public sealed class AudioSource : Behaviour
    {
        bool playing, paused;
        float offset, startedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }

        float Elapsed { get { return playing ? offset + (Time.realtimeSinceStartup - startedAt) : offset; } }
        bool Ended { get { return !loop && clip != null && clip.length > 0f && Elapsed >= clip.length; } }

        public bool isPlaying { get { return playing && !Ended; } }
        public float time
        {
            get
            {
                if (Ended) return 0f;
                return loop && clip != null && clip.length > 0f ? Elapsed % clip.length : Elapsed;
            }
            set { offset = value; startedAt = Time.realtimeSinceStartup; }
        }

        /// <summary>Starts from the beginning, or goes on from where Pause left it.</summary>
        public void Play()
        {
            if (!paused) offset = 0f;
            paused = false;
            playing = true;
            startedAt = Time.realtimeSinceStartup;
        }
        public void Pause()
        {
            if (!isPlaying) return;
            offset = Elapsed;
            playing = false;
            paused = true;
        }
        public void Stop() { playing = paused = false; offset = 0f; }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    /// <summary>A perspective camera: Camera.main is the first enabled camera tagged "MainCamera"; the screen
    /// conversions use fieldOfView, rect and the Screen size.</summary>
    public sealed class Camera : Behaviour
    {
        public static Camera main { get { return FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); } }

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public DepthTextureMode depthTextureMode { get; set; }
        /// <summary>The viewport, as fractions of the screen.</summary>
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public Rect pixelRect { get { Rect r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); } }
        public float aspect { get { Rect p = pixelRect; return p.height > 0f ? p.width / p.height : 1f; } }

        float HalfHeight { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

        /// <summary>Pixels from the viewport's lower left; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformDirection(position - transform.position);
            float h = HalfHeight;
            Rect p = pixelRect;
            float nx = local.x / (local.z * h * aspect), ny = local.y / (local.z * h);
            return new Vector3(p.x + (nx + 1f) * 0.5f * p.width, p.y + (ny + 1f) * 0.5f * p.height, local.z);
        }
        /// <summary>A ray from the near plane through the pixel.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Rect p = pixelRect;
            float h = HalfHeight;
            float nx = (position.x - p.x) / p.width * 2f - 1f, ny = (position.y - p.y) / p.height * 2f - 1f;
            Vector3 local = new Vector3(nx * h * aspect, ny * h, 1f);
            return new Ray(transform.position + transform.TransformDirection(local * nearClipPlane), transform.TransformDirection(local));
        }
        /// <summary>Nothing is drawn; the texture is left as it is.</summary>
        public bool RenderToCubemap(RenderTexture cubemap, int faceMask) { return cubemap != null; }
    }

    public sealed class Flare : Object { }

    public sealed class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public Flare flare { get; set; }
    }

    public class GUIElement : Behaviour { }

    public sealed class GUIText : GUIElement
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public sealed class GUITexture : GUIElement
    {
        public Texture texture { get; set; }
        public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    }

    public sealed class TerrainData : Object { }

    public sealed class Terrain : MonoBehaviour { }
}
