// Stands in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name;
        public virtual string name { get => _name; set => _name = value; }
        internal static bool Alive(Object o) => o is not null && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";
        internal Object Copy() => (Object)MemberwiseClone();

        public static void Destroy(Object o, float t = 0) { if (Alive(o)) Engine.Doomed.Add((Time.time + t, o)); }
        public static void DontDestroyOnLoad(Object o)
        {
            var g = o as GameObject ?? (o as Component)?.gameObject;
            if (Alive(g)) Engine.Mark(g.transform.root.gameObject, true);
        }
        public static T Instantiate<T>(T original, Transform parent = null, bool instantiateInWorldSpace = false) where T : Object
            => (T)Engine.Clone(original, parent, instantiateInWorldSpace);
        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
            => Engine.Objects.ToArray().Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.comps.Cast<Object>().Prepend(g)).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool active = true, asset, ddol;
        /// <summary>
        /// Any string is accepted here and by the tag searches, unlike Unity, which throws for a
        /// tag not defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Engine.Objects.Add(this);
            foreach (var t in components) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }
        public Transform transform => (Transform)comps[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parentT is null || transform.parentT.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Refresh(this);
        }

        Component Attach(Component c) { c.go = this; comps.Add(c); return c; }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            if (t == typeof(RectTransform) || t == typeof(Transform))
            {
                if (t == typeof(RectTransform) && transform is not RectTransform) transform.Swap(new RectTransform());
                return transform;
            }
            var c = Attach((Component)Activator.CreateInstance(t, true));
            Engine.Refresh(this);
            return c;
        }
        public Component GetComponent(Type t) => comps.FirstOrDefault(t.IsInstanceOfType);
        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
        internal IEnumerable<GameObject> Tree(bool inactive)
        {
            if (!inactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var c in transform.children.ToArray())
                foreach (var g in c.gameObject.Tree(inactive)) yield return g;
        }
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.comps.OfType<T>()).ToArray();
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t is not null; t = t.parentT)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T>() is T c) return c;
            return default;
        }

        /// <summary>Active objects only; "a/b" matches an object b whose parent is named a ("/a" = a is a root).</summary>
        public static GameObject Find(string name)
        {
            var segs = name.Split('/');
            foreach (var g in Engine.Objects.ToArray())
            {
                if (!g.activeInHierarchy || g.name != segs[^1]) continue;
                var t = g.transform;
                int i = segs.Length - 2;
                for (; i >= 0 && segs[i] != ""; i--)
                {
                    t = t.parentT;
                    if (t is null || t.name != segs[i]) break;
                }
                if (i < 0 || (segs[i] == "" && i == 0 && t.parentT is null)) return g;
            }
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

        /// <summary>Calls the method (private too) on every MonoBehaviour of this object; not on inactive objects.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool any = false;
            if (activeInHierarchy)
                foreach (var c in comps.OfType<MonoBehaviour>().ToArray())
                    if (Engine.Method(c.GetType(), methodName) is not null) { any = true; Engine.Send(c, methodName, value); }
            if (!any) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, live, started;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool on = true;
        public bool enabled
        {
            get => on;
            set { if (on == value) return; on = value; Engine.Refresh(go); }
        }
        public bool isActiveAndEnabled => on && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Engine.Routines.Add(c);
            c.Run();
            return c;
        }

        public void Invoke(string methodName, float time) => Engine.Invokes.Add(new Engine.Call { b = this, m = methodName, at = Time.time + Math.Max(0, time) });
    }
}
