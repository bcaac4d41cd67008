// Stands in for UnityEngine.Events (UnityEvent, UnityEvent<T>, UnityAction): editor-bound (persistent) calls, then runtime listeners.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A call bound in the editor: method name on a target object, with an optional fixed int argument (mode "Int32").</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string method, mode;
        public int intArgument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        /// <summary>Stub-only: binds target.methodName as the editor's event list would (copied and retargeted by Instantiate).</summary>
        public void AddPersistentListener(Object target, string methodName, int? argument = null)
        {
            var c = new PersistentCall { target = target, method = methodName, mode = argument.HasValue ? "Int32" : null, intArgument = argument ?? 0 };
            (m_PersistentCalls ??= new List<PersistentCall>()).Add(c);
        }

        protected void InvokePersistent(bool hasValue, object value)
        {
            if (m_PersistentCalls == null) return;
            foreach (var c in m_PersistentCalls.ToArray())
            {
                if (c.target == null) continue;
                object[] args = c.mode != null ? new object[] { c.intArgument } : hasValue ? new[] { value } : new object[0];
                MethodInfo m = Engine.Method(c.target.GetType(), c.method);
                if (m == null) throw new MissingMethodException(c.target.GetType().Name, c.method);
                try { m.Invoke(c.target, m.GetParameters().Length == 0 ? null : args); }
                catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] List<UnityAction> calls;
        public void AddListener(UnityAction call) => (calls ??= new List<UnityAction>()).Add(call);
        public void RemoveAllListeners() => calls?.Clear();

        public void Invoke()
        {
            InvokePersistent(false, null);
            if (calls != null) foreach (var c in calls.ToArray()) c();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] List<UnityAction<T0>> calls;
        public void AddListener(UnityAction<T0> call) => (calls ??= new List<UnityAction<T0>>()).Add(call);

        public void Invoke(T0 arg0)
        {
            InvokePersistent(true, arg0);
            if (calls != null) foreach (var c in calls.ToArray()) c(arg0);
        }
    }
}
