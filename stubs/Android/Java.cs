// Stands in for the Java runtime pieces the SDK stand-ins share: class names, java.util.ArrayList and the Android main thread's message queue.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Android
{
    /// The Java class a C# stand-in stands in for ("a.b.C$Inner").
    [AttributeUsage(AttributeTargets.Class)]
    public class JavaAttribute : Attribute
    {
        public readonly string Name;
        public JavaAttribute(string name) { Name = name; }
    }

    [Java("java.util.ArrayList")]
    public class JavaList
    {
        readonly List<object> items;
        public JavaList(params object[] items) { this.items = new List<object>(items); }
        public int size() { return items.Count; }
        public object get(int index) { return items[index]; }
    }

    /// Runs posted work on later frames, one step a frame, as callbacks from the Java side arrive.
    public class Looper : MonoBehaviour
    {
        static Looper runner;

        public static void Post(params Action[] steps)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("AndroidLooper");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<Looper>();
            }
            runner.StartCoroutine(Run(steps));
        }

        /// Calls the proxy's Java callbacks in order, one a frame.
        public static void Play(AndroidJavaProxy listener, params (string method, object[] args)[] callbacks)
        {
            Post(Array.ConvertAll(callbacks, c => (Action)(() => listener.Invoke(c.method, c.args))));
        }

        static IEnumerator Run(Action[] steps)
        {
            foreach (Action step in steps)
            {
                yield return null;
                step();
            }
        }
    }
}
