// Stands in for the Unity player itself: the host-facing API (not Unity's) that loads scenes, holds prefabs and steps the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-persistent");
        public static string StreamingAssetsPath = "StreamingAssets", ResourcesPath = "Resources";
        public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static float FrameTime = 0.05f;
        /// <summary>Raised once per frame after Update.</summary>
        public static event Action Frame;

        internal class Call { public MonoBehaviour b; public string m; public float at; }
        internal static readonly List<GameObject> Objects = new List<GameObject>();   // scene objects, creation order
        internal static readonly List<Coroutine> Routines = new List<Coroutine>();
        internal static readonly List<Call> Invokes = new List<Call>();
        internal static readonly List<(float at, Object o)> Doomed = new List<(float, Object)>();
        internal static readonly Dictionary<int, (string name, Action build)> Scenes = new Dictionary<int, (string, Action)>();
        internal static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
        internal static readonly List<AsyncOperation> Loads = new List<AsyncOperation>();
        internal static int Hold;        // > 0 while a scene or a clone is being built: Awake/OnEnable wait for the whole
        static bool inStep;
        static int pendingScene = -1;
        static double fixedTime;

        public static void RegisterScene(int buildIndex, string name, Action build) => Scenes[buildIndex] = (name, build);

        /// <summary>Takes the object out of the scene as an asset: its scripts stop and never run; Resources.Load returns it.</summary>
        public static void RegisterPrefab(string resourcesPath, GameObject prefab)
        {
            foreach (var g in prefab.Tree(true).ToList())
            {
                g.asset = true;
                Objects.Remove(g);
                foreach (var c in g.comps) c.awoken = c.live = c.started = false;
            }
            prefab.transform.SetParent(null, false);
            Routines.RemoveAll(r => r.owner.go.asset);
            Invokes.RemoveAll(r => r.b.go.asset);
            Prefabs[resourcesPath] = prefab;
        }

        public static void Step()
        {
            inStep = true;
            Time.frameCount++;
            // Each frame lasts exactly FrameTime times timeScale in game time, where Unity takes
            // the measured real time of the frame.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.t += Time.deltaTime;
            var comps = Objects.ToArray().SelectMany(g => g.comps.ToArray()).ToArray();
            foreach (var c in comps) if (c.live && !c.started) { c.started = true; Send(c, "Start"); }
            while (fixedTime + Time.fixedDeltaTime <= Time.t + 1e-6)
            {
                fixedTime += Time.fixedDeltaTime;
                float dt = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (var c in comps) if (c.live) Send(c, "FixedUpdate");
                Time.deltaTime = dt;
            }
            foreach (var call in Invokes.ToArray())
            {
                if (call.at > Time.time) continue;
                Invokes.Remove(call);
                if (call.b) Send(call.b, call.m);
            }
            // No LateUpdate is sent; Unity calls LateUpdate on every enabled behaviour after all
            // Update calls.
            foreach (var c in comps) if (c.live) Send(c, "Update");
            try { Frame?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
            foreach (var r in Routines.ToArray()) r.Run();
            Routines.RemoveAll(r => r.done);
            foreach (var d in Doomed.ToArray()) if (d.at <= Time.time) { Doomed.Remove(d); Kill(d.o); }
            foreach (var op in Loads.ToArray())
            {
                // A load waits only for allowSceneActivation and then completes within this Step.
                // Unity loads over several frames, reporting progress, and stops at 0.9 while
                // activation is held back.
                if (!op.allowSceneActivation) continue;
                Loads.Remove(op);
                Load(op.scene);
                op.Finish();
            }
            if (pendingScene >= 0) { int s = pendingScene; pendingScene = -1; Load(s); }
            inStep = false;
        }

        public static void Wait(float seconds)
        {
            double end = Time.t + seconds;
            int n = (int)Math.Ceiling(seconds / FrameTime);
            while (Time.t < end - 1e-4 && (Time.timeScale > 0 || n-- > 0)) Step();
        }

        public static void SendPause(bool paused) => SendAll("OnApplicationPause", paused);
        public static void SendQuit() => SendAll("OnApplicationQuit", null);
        static void SendAll(string m, object arg)
        {
            foreach (var c in Objects.ToArray().SelectMany(g => g.comps.ToArray()).ToArray()) if (c.live) Send(c, m, arg);
        }

        public static void Reset()
        {
            // OnDestroy may make new objects (singletons): kill again until none is left
            for (int i = 0; i < 5 && Objects.Count > 0; i++) foreach (var g in Objects.Where(g => g.transform.parentT is null).ToArray()) Kill(g);
            foreach (var g in Prefabs.Values.Concat(Objects).ToArray()) Kill(g);
            Objects.Clear(); Routines.Clear(); Invokes.Clear(); Doomed.Clear(); Scenes.Clear(); Prefabs.Clear(); Loads.Clear();
            Resources.cache.Clear();
            pendingScene = -1; fixedTime = 0;
            Time.t = 0; Time.deltaTime = 0; Time.frameCount = 0; Time.timeScale = 1;
            SceneManager.active = default;
            PlayerPrefs.Reload();
        }

        // ---- scenes ----
        internal static int SceneIndex(string name) => Scenes.First(s => s.Value.name == name || s.Key.ToString() == name).Key;
        internal static void RequestLoad(int index)
        {
            // Outside a Step the scene is built at once, and inside one it is built at the end of
            // that Step. Unity's SceneManager.LoadScene always finishes on the next frame.
            if (inStep) pendingScene = index; else Load(index);
        }
        internal static void Load(int index)
        {
            foreach (var g in Objects.Where(g => g.transform.parentT is null && !g.ddol).ToArray()) Kill(g);
            var s = Scenes[index];
            SceneManager.active = new Scene { name = s.name };
            Hold++;
            try { s.build?.Invoke(); }
            finally { Hold--; }
            foreach (var g in Objects.Where(g => g.transform.parentT is null).ToArray()) Refresh(g);
        }

        // ---- life cycle ----
        internal static void Mark(GameObject root, bool ddol) { foreach (var g in root.Tree(true)) g.ddol = ddol; }

        /// <summary>Brings every component under g in line with its object's state: Awake once, OnEnable/OnDisable on change.</summary>
        internal static void Refresh(GameObject g)
        {
            if (Hold > 0 || g.asset || g.destroyed) return;
            foreach (var c in g.comps.ToArray())
            {
                if (c.destroyed) continue;
                if (!c.awoken && g.activeInHierarchy) { c.awoken = true; Send(c, "Awake"); }
                bool want = c.awoken && !c.destroyed && g.activeInHierarchy && (c is not Behaviour b || b.on);
                if (!g.activeInHierarchy) foreach (var r in Routines) if (r.owner == c) r.done = true;
                if (want == c.live) continue;
                c.live = want;
                Send(c, want ? "OnEnable" : "OnDisable");
            }
            foreach (var t in g.transform.children.ToArray()) Refresh(t.gameObject);
        }

        internal static void Kill(Object o)
        {
            if (!Object.Alive(o)) return;
            if (o is Transform t) o = t.go;
            var gos = o is GameObject root ? root.Tree(true).ToList() : new List<GameObject>();
            var comps = o is Component one ? new List<Component> { one } : gos.SelectMany(g => g.comps).ToList();
            foreach (var c in comps) if (c.live) { c.live = false; Send(c, "OnDisable"); }
            foreach (var c in comps) if (c.awoken) Send(c, "OnDestroy");
            foreach (var c in comps) c.destroyed = true;
            foreach (var g in gos) { g.destroyed = true; Objects.Remove(g); }
            if (o is Component k) k.go.comps.Remove(k); else ((GameObject)o).transform.parentT?.children.Remove(((GameObject)o).transform);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        /// <summary>An instance method (private or inherited too) with at most one parameter.</summary>
        internal static MethodInfo Method(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out var m)) return m;
            for (var x = t; x is not null && m is null; x = x.BaseType)
                m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(k => k.Name == name && k.GetParameters().Length <= 1);
            return methods[(t, name)] = m;
        }
        internal static void Send(Component c, string name, object arg = null)
        {
            var m = Method(c.GetType(), name);
            if (m is null) return;
            try
            {
                var r = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (Exception ex) { Debug.LogException(ex is TargetInvocationException t ? t.InnerException : ex); }
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent, bool world)
        {
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src is null) { var copy = original.Copy(); copy.name = original.name + "(Clone)"; return copy; }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            Hold++;
            try
            {
                root = CloneTree(src, map);
                foreach (var p in map.ToArray())
                    if (p.Key is Component a && a is not Transform) CopyFields(a, (Component)p.Value, map);
                root.name = src.name + "(Clone)";
                var t = root.transform;
                t.localPosition = parent is not null && !world ? src.transform.localPosition : src.transform.position;
                t.localRotation = parent is not null && !world ? src.transform.localRotation : src.transform.rotation;
                if (parent is not null) t.SetParent(parent, world);
            }
            finally { Hold--; }
            Refresh(root);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CloneTree(GameObject g, Dictionary<object, object> map)
        {
            var n = new GameObject(g.name, g.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
            { active = g.active, tag = g.tag };
            map[g] = n;
            var t = n.transform;
            map[g.transform] = t;
            t.localPosition = g.transform.localPosition; t.localRotation = g.transform.localRotation; t.localScale = g.transform.localScale;
            if (t is RectTransform rt) CopyFields(g.transform, rt, map);
            foreach (var c in g.comps.Skip(1))
            {
                var k = n.AddComponent(c.GetType());
                if (c is Behaviour b) ((Behaviour)k).on = b.on;
                map[c] = k;
            }
            foreach (var child in g.transform.children)
            {
                var ct = CloneTree(child.gameObject, map).transform;
                ct.parentT = t;
                t.children.Add(ct);
            }
            return n;
        }

        static readonly Assembly stubs = typeof(Engine).Assembly;
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Serialized fields as Unity has them: the game's public or [SerializeField] fields; all fields of engine types.</summary>
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && Serializable(f.FieldType) && (from is not Component || t.Assembly == stubs
                        || ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly)))
                        f.SetValue(to, Copy(f.GetValue(from), map));
        }

        static bool Serializable(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
            || (t.IsArray && t.GetArrayRank() == 1 && Serializable(t.GetElementType()))
            || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]))
            || (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t));

        static object Copy(object v, Dictionary<object, object> map)
        {
            if (v is null || v is string || v.GetType().IsValueType) return v;
            // An object reached twice is copied once and stays shared in the clone. Unity
            // serializes plain [Serializable] classes by value, so each reference there gets its
            // own copy.
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Object) return v;
            var t = v.GetType();
            if (v is Array a)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = r;
                for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map), i);
                return r;
            }
            if (v is IList l)
            {
                var r = (IList)Activator.CreateInstance(t);
                map[v] = r;
                foreach (var e in l) r.Add(Copy(e, map));
                return r;
            }
            var n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) is null
                ? System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t) : Activator.CreateInstance(t, true);
            map[v] = n;
            CopyFields(v, n, map);
            return n;
        }
    }

    // ---- coroutines and what they wait on ----
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        bool waiting;
        object wait;
        int frame;
        float until;
        internal Coroutine(MonoBehaviour o, IEnumerator e) { owner = o; stack.Push(e); }

        bool Ready() => !waiting || (Time.frameCount > frame && wait switch
        {
            WaitForSeconds _ => Time.time >= until,
            Coroutine c => c.done,
            AsyncOperation a => a.isDone,
            CustomYieldInstruction y => !y.keepWaiting,
            _ => true
        });

        /// <summary>Runs on until the next wait that is not over (nested enumerators run inside).</summary>
        internal void Run()
        {
            while (!done)
            {
                if (!owner || !owner.go.activeInHierarchy) { done = true; return; }
                if (!Ready()) return;
                waiting = false;
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); done = true; return; }
                if (!more)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    if (done) foreach (var r in Engine.Routines.ToArray()) if (r.waiting && r.wait == this) r.Run();
                    continue;
                }
                wait = top.Current;
                if (wait is IEnumerator e) { stack.Push(e); continue; }
                waiting = true;
                frame = Time.frameCount;
                if (wait is WaitForSeconds w) until = Time.time + w.seconds;
                return;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Unlike Unity's CustomYieldInstruction, this one is not an IEnumerator; Coroutine checks
    /// keepWaiting itself on each later frame.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    /// <summary>Base of scene loads and web requests; a coroutine yielding it waits until isDone.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal int scene;
        bool done;
        public virtual bool isDone => done;
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// isDone becomes true only through Finish; there is no progress value or completed event
        /// as Unity's AsyncOperation has.
        /// </summary>
        protected internal void Finish()
        {
            done = true;
        }
    }
}
