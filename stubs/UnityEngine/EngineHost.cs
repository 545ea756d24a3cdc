// Stand-in of the engine's player loop: keeps the scene's objects and runs the frames, calling the scripts'
// messages in the engine's order (Awake, OnEnable, Start, FixedUpdate, Update, coroutines and invokes,
// LateUpdate, OnGUI, end of frame, destroys, level loads). Time advances by a fixed frame length, so a run repeats exactly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameLength = 1f / 30f;
        /// <summary>Builds a scene's objects after Application.LoadLevel(name) has cleared the old scene.</summary>
        public static Action<string> OnLoadLevel;
        public static bool QuitRequested { get; set; }
        /// <summary>Every line the game logged (Debug.Log/LogWarning/LogError), in order.</summary>
        public static readonly List<string> LogLines = new List<string>();
        public static bool EchoLog = true;
        public static string PersistentDataPath
        {
            get { if (!Directory.Exists(dataPath)) Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; }
        }
        /// <summary>
        /// Unity's persistentDataPath is a per-platform folder named after the company and product;
        /// here it comes from the PROGRAM_DATA_PATH environment variable or else a folder in the
        /// system temp directory, which is created on first read.
        /// </summary>
        static string dataPath = Environment.GetEnvironmentVariable("PROGRAM_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "program-data");

        internal static string pendingLevel;
        internal static AsyncOperation pendingLoad;
        internal static float levelLoadTime;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static Dictionary<string, Type> typesByName;

        internal class PendingInvoke { public string method; public float due; public float rate; }

        internal static void Register(GameObject go) { objects.Add(go); }
        internal static IEnumerable<GameObject> AllObjects() { return objects.Where(g => !g.destroyed).ToList(); }

        internal static void Write(string prefix, object message)
        {
            string line = prefix + (message == null ? "Null" : message.ToString());
            LogLines.Add(line);
            if (EchoLog) Console.WriteLine(line);
        }

        /// <summary>Destroys every object and clears input, time and pending work: a fresh, empty scene.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) if (!go.destroyed) DestroyNow(go);
            objects.Clear(); destroyQueue.Clear(); LogLines.Clear();
            Input.Clear();
            pendingLevel = null; pendingLoad = null; QuitRequested = false; OnLoadLevel = null;
            Time.time = 0f; Time.deltaTime = 0f; Time.frameCount = 0; Time.realtimeSinceStartup = 0f; Time.timeScale = 1f; levelLoadTime = 0f;
            Application.loadedLevelName = "";
        }

        /// <summary>Loads a scene at once, as the engine does at the first frame: clears what is not kept, names it, builds it.</summary>
        public static void LoadLevelNow(string name)
        {
            foreach (GameObject go in objects.ToList())
                if (!go.destroyed && go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
            objects.RemoveAll(g => g.destroyed);
            Application.loadedLevelName = name;
            levelLoadTime = Time.time;
            OnLoadLevel?.Invoke(name);
        }

        public static void RunFrames(int n) { for (int i = 0; i < n && !QuitRequested; i++) RunFrame(); }
        public static void RunSeconds(float seconds) { RunFrames((int)Math.Ceiling(seconds / FrameLength)); }

        public static void RunFrame()
        {
            // Unlike Unity, where deltaTime and realtimeSinceStartup follow the wall clock, every
            // frame advances time by exactly FrameLength: time and deltaTime are scaled by
            // timeScale, and realtimeSinceStartup takes the unscaled length.
            float dt = FrameLength * Time.timeScale;
            Time.frameCount++;
            Time.deltaTime = dt;
            Time.time += dt;
            Time.realtimeSinceStartup += FrameLength;

            List<MonoBehaviour> live = Behaviours();
            foreach (MonoBehaviour mb in live)
                if (!mb.started && Runs(mb)) { mb.started = true; Call(mb, "Start"); }

            live = Behaviours();
            // Unity runs FixedUpdate zero or more times per frame on its own fixed timestep; here
            // it runs exactly once per frame whenever timeScale is above zero, so fixed and frame
            // steps coincide.
            if (Time.timeScale > 0f)
            {
                foreach (MonoBehaviour mb in live) if (Runs(mb)) Call(mb, "FixedUpdate");
                StepCoroutines(live, typeof(WaitForFixedUpdate));
            }
            foreach (MonoBehaviour mb in live) if (Runs(mb)) Call(mb, "Update");
            StepInvokes(live);
            StepCoroutines(live, null);
            foreach (MonoBehaviour mb in live) if (Runs(mb)) Call(mb, "LateUpdate");
            // Unity also calls OnGUI for input events such as mouse and keyboard events; here each
            // script gets only one Layout and one Repaint pass per frame.
            foreach (EventType type in new[] { EventType.Layout, EventType.Repaint })
            {
                Event.current = new Event { type = type };
                foreach (MonoBehaviour mb in live) if (Runs(mb)) Call(mb, "OnGUI");
            }
            Event.current = null;
            StepCoroutines(live, typeof(WaitForEndOfFrame));

            foreach (var d in destroyQueue.Where(d => d.at <= Time.time).ToList()) { destroyQueue.Remove(d); if (!d.obj.destroyed) DestroyNow(d.obj); }
            objects.RemoveAll(g => g.destroyed);
            if (pendingLevel != null)
            {
                string level = pendingLevel; AsyncOperation load = pendingLoad;
                pendingLevel = null; pendingLoad = null;
                LoadLevelNow(level);
                if (load != null) load.isDone = true;
            }
            Input.EndFrame();
        }

        static List<MonoBehaviour> Behaviours() { return objects.Where(g => !g.destroyed).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList(); }
        static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

        internal static void EnsureAwake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Call(mb, "Awake");
            Call(mb, "Main");
        }

        // ------------------------------------------------------------------------------------------
        // Messages

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (methods.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethodDefinition);
            return methods[key] = m;
        }

        /// <summary>Calls a message on one script if it has it; a coroutine message starts as a coroutine. True if it had it.</summary>
        internal static bool Call(Component target, string message, object arg = null, bool withArg = false)
        {
            MethodInfo m = withArg ? FindMethod(target.GetType(), message, 1) ?? FindMethod(target.GetType(), message, 0) : FindMethod(target.GetType(), message, 0);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e, null);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            catch (ArgumentException ex) { Debug.LogException(ex); }
            return true;
        }

        internal static bool Deliver(GameObject go, string methodName, object value)
        {
            bool got = false;
            foreach (Component c in go.components.ToList())
                if (!c.destroyed && c is MonoBehaviour) got |= Call(c, methodName, value, true);
            return got;
        }

        internal static bool IsNamed(Type t, string name) { return t.Name == name || t.FullName == name; }

        internal static Type FindType(string name)
        {
            if (typesByName == null)
            {
                typesByName = new Dictionary<string, Type>();
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                    foreach (Type t in SafeTypes(a)) if (typeof(Component).IsAssignableFrom(t)) typesByName[t.Name] = t;
            }
            typesByName.TryGetValue(name, out Type found);
            return found;
        }
        static Type[] SafeTypes(Assembly a) { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } }

        // ------------------------------------------------------------------------------------------
        // Coroutines and invokes

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var co = new Coroutine { owner = owner, methodName = methodName };
            co.stack.Push(routine);
            owner.coroutines.Add(co);
            Advance(co);
            return co;
        }

        /// <summary>Runs a coroutine to its next wait.</summary>
        static void Advance(Coroutine co)
        {
            co.waitingFor = null;
            co.advancedFrame = Time.frameCount;
            while (!co.finished && co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); co.finished = true; break; }
                if (co.finished) break;
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                co.waitingFor = y ?? "frame";
                return;
            }
            co.finished = true;
            co.owner.coroutines.Remove(co);
        }

        static bool Ready(Coroutine co, Type phase)
        {
            object w = co.waitingFor;
            if (phase == typeof(WaitForEndOfFrame)) return w is WaitForEndOfFrame;
            if (co.advancedFrame >= Time.frameCount) return false;
            if (phase != null) return w != null && w.GetType() == phase;
            switch (w)
            {
                case WaitForFixedUpdate _: case WaitForEndOfFrame _: return false;
                case WaitForSeconds _: return Time.time >= co.resumeAt - 1e-5f;
                case Coroutine inner: return inner.finished;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        static void StepCoroutines(List<MonoBehaviour> live, Type phase)
        {
            foreach (MonoBehaviour mb in live)
            {
                if (mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
                foreach (Coroutine co in mb.coroutines.ToList())
                {
                    if (co.finished) { mb.coroutines.Remove(co); continue; }
                    if (Ready(co, phase)) Advance(co);
                }
            }
        }

        static void StepInvokes(List<MonoBehaviour> live)
        {
            foreach (MonoBehaviour mb in live)
            {
                if (!Runs(mb)) continue;
                foreach (PendingInvoke inv in mb.invokes.ToList())
                {
                    if (inv.due > Time.time + 1e-5f || !mb.invokes.Contains(inv)) continue;
                    if (inv.rate > 0f) inv.due += inv.rate; else mb.invokes.Remove(inv);
                    Call(mb, inv.method);
                }
            }
        }

        // ------------------------------------------------------------------------------------------
        // Destroying and copying

        internal static void ScheduleDestroy(Object obj, float at) { destroyQueue.Add((obj, at)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList()) DestroyComponent(c);
                go.destroyed = true;
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c) { DestroyComponent(c); c.gameObject.components.Remove(c); }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                if (mb.awoken) Call(mb, "OnDestroy");
                mb.coroutines.Clear(); mb.invokes.Clear();
            }
            c.destroyed = true;
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return original.CloneShallow();
            var map = new Dictionary<object, object>();
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            foreach (Transform t in copy.transform.SelfAndDescendants().ToList())
                foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                    if (t.gameObject.activeInHierarchy) { EnsureAwake(mb); if (mb.enabled) Call(mb, "OnEnable"); }
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            if (!source.activeSelf) copy.SetActive(false);
            map[source] = copy; map[source.transform] = copy.transform;
            if (parent != null) copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.owner = copy;
                copy.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in source.transform.children.ToList()) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            // Unity's Instantiate copies only serialized fields and deep-copies serializable plain
            // objects; here every non-readonly instance field declared below the engine base
            // classes is copied, private ones included, and only references to objects in the
            // copied tree are remapped, so a value such as a list stays shared with the original.
            for (Type t = from.GetType(); t != null && !engineBases.Contains(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(from);
                    if (v != null && map.TryGetValue(v, out object mapped)) v = mapped;
                    if (!f.IsInitOnly) f.SetValue(to, v);
                }
        }
    }
}
