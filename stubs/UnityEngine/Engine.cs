// Stand-in for the Unity engine: the frame loop the host drives (Engine), the simulated clock (Time) and keys (Input).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public float due; }
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroys = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Action> posted = new List<Action>();

        public static bool QuitRequested;
        public static Action<string> Log = s => Console.Error.WriteLine(s);
        static string root;
        public static string ResourcesRoot { get => root ??= FindResources(); set => root = value; }

        static string FindResources()
        {
            var env = Environment.GetEnvironmentVariable("VV_RESOURCES");
            if (!string.IsNullOrEmpty(env)) return env;
            return FindUp(Path.Combine("src", "Assets", "Resources"));
        }

        // The folder rel under the nearest ancestor of the working or program folder that has it; rel itself if none has.
        public static string FindUp(string rel)
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, rel))) return Path.Combine(d.FullName, rel);
            return rel;
        }

        public static void Post(Action a) => posted.Add(a);

        public static void Frame(float dt = 0.02f)
        {
            Time.Advance(dt);
            Input.NextFrame();
            var now = posted.ToList(); posted.Clear();
            foreach (var a in now) Try(a);
            foreach (var m in Live().Where(m => !m.started))
                if (m.isActiveAndEnabled && !m.destroyed) { m.started = true; if (m.Call("Start").result is IEnumerator e) m.StartCoroutine(e); }
            Each("Update");
            RunCoroutines(false);
            foreach (var i in invokes.Where(i => i.due <= Time.time).ToList())
            {
                if (!invokes.Remove(i)) continue;
                if (!i.owner.Call(i.method).found) Log("[error] Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
            }
            if (Time.deltaTime > 0) { Each("FixedUpdate"); Physics.Step(Time.deltaTime); }
            Each("LateUpdate");
            foreach (var a in Object.FindObjectsOfType<Animator>()) a.Step();
            RunCoroutines(true);
            foreach (var d in destroys.ToList()) { destroys.Remove(d); DestroyNow(d); }
        }

        public static void Reset()
        {
            foreach (var g in objects) { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }
            objects.Clear(); destroys.Clear(); coroutines.Clear(); invokes.Clear(); posted.Clear();
            Resources.Clear(); SceneManagement.SceneManager.builders.Clear(); Input.NextFrame(); Input.NextFrame();
            Time.Reset(); PlayerPrefs.prefs = null; Physics.Reset(); QuitRequested = false; Random.rng = new System.Random(0);
        }

        static MonoBehaviour[] Live() => Object.FindObjectsOfType<MonoBehaviour>();
        static void Each(string method)
        {
            foreach (var m in Live()) if (m.started && m.isActiveAndEnabled) m.Call(method);
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToList()) if (c.Ready(endOfFrame)) c.Step();
        }
        internal static void Try(Action a) { try { a(); } catch (Exception e) { Exception(e); } }
        internal static void Exception(Exception e) => Log("[exception] " + e);

        // Awake/OnEnable (or OnDisable) for the behaviours of g and its active children, parents first.
        internal static void Activate(GameObject g, bool on)
        {
            foreach (var m in g.components.OfType<MonoBehaviour>().ToList()) m.Activate(on);
            foreach (var c in g.transform.children.ToList()) if (c.gameObject.self) Activate(c.gameObject, on);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (var c in g.transform.children.ToList()) DestroyNow(c.gameObject);
                bool active = g.activeInHierarchy;
                foreach (var c in g.components.ToList()) Kill(c, active);
                g.transform._parent?.children.Remove(g.transform);
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (o is Component c && !(c is Transform)) { Kill(c, c.gameObject.activeInHierarchy); c.gameObject.components.Remove(c); }
        }
        static void Kill(Component c, bool active)
        {
            if (c is MonoBehaviour m)
            {
                if (active && m._enabled) m.Call("OnDisable");
                if (m.awoken) m.Call("OnDestroy");
                m.StopAllCoroutines();
                m.CancelInvoke();
            }
            c.destroyed = true;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;

        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt * timeScale;
            time += deltaTime; realtimeSinceStartup += dt;
        }
        internal static void Reset() { deltaTime = time = realtimeSinceStartup = 0; frameCount = 0; timeScale = 1f; }
    }

    public enum KeyCode { None = 0, Escape = 27, Space = 32, A = 97 }

    public static class Input
    {
        static HashSet<KeyCode> queued = new HashSet<KeyCode>(), now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        // A press holds the key down during the next frame (pressed before each frame, it stays held); it is released in the frame after.
        public static void Press(KeyCode k) => queued.Add(k);
        internal static void NextFrame() { before = now; now = queued; queued = new HashSet<KeyCode>(); }
        public static bool GetKey(KeyCode k) => now.Contains(k);
        public static bool GetKeyUp(KeyCode k) => before.Contains(k) && !now.Contains(k);
    }
}
