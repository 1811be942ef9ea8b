// Stand-in for Unity's UnityEngine.Behaviour and MonoBehaviour: enabling, and the messages
// (Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy) that EngineLoop sends; a message
// written as an IEnumerator (such as IEnumerator Start) runs as a coroutine, as in Unity.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public partial class Behaviour : Component
    {
        private bool isEnabled = true;
        private bool hasAwoken;
        private bool hasEnabled;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (value == isEnabled)
                {
                    return;
                }
                isEnabled = value;
                if (!hasAwoken || !gameObject.activeInHierarchy)
                {
                    return;
                }
                if (value)
                {
                    HierarchyActivated();
                }
                else
                {
                    HierarchyDeactivated();
                }
            }
        }

        public bool isActiveAndEnabled { get { return isEnabled && hasEnabled && !isDestroyed; } }

        internal void HierarchyActivated()
        {
            if (!hasAwoken)
            {
                hasAwoken = true;
                Awoken();
            }
            if (isEnabled && !hasEnabled && !isDestroyed && gameObject.activeInHierarchy)
            {
                hasEnabled = true;
                BecameEnabled();
            }
        }

        internal void HierarchyDeactivated()
        {
            if (hasEnabled)
            {
                hasEnabled = false;
                BecameDisabled();
            }
        }

        internal virtual void Awoken() { }
        internal virtual void BecameEnabled() { }
        internal virtual void BecameDisabled() { }
    }

    public partial class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messageCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal bool hasStarted;

        public static void print(object message) { Debug.Log(message); }

        internal override void Awoken()
        {
            EngineLoop.Register(this);
            SendMessageToSelf("Awake");
        }

        internal override void BecameEnabled() { SendMessageToSelf("OnEnable"); }
        internal override void BecameDisabled() { SendMessageToSelf("OnDisable"); }

        internal void SendDestroyed()
        {
            SendMessageToSelf("OnDestroy");
            EngineLoop.Unregister(this);
        }

        /* Calls the named message on this behaviour if its class (or a base class) declares it. */
        internal bool SendMessageToSelf(string methodName, params object[] args)
        {
            MethodInfo method = FindMessage(GetType(), methodName, args.Length);
            if (method == null)
            {
                return false;
            }
            try
            {
                System.Collections.IEnumerator routine = method.Invoke(this, args.Length == 0 ? null : args) as System.Collections.IEnumerator;
                if (routine != null)
                {
                    StartCoroutine(routine); // a message written as an IEnumerator runs as a coroutine
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException, this);
            }
            return true;
        }

        private static MethodInfo FindMessage(Type type, string methodName, int argCount)
        {
            Dictionary<string, MethodInfo> methods;
            lock (messageCache)
            {
                if (!messageCache.TryGetValue(type, out methods))
                {
                    methods = new Dictionary<string, MethodInfo>();
                    messageCache[type] = methods;
                }
                string key = methodName + "/" + argCount;
                MethodInfo method;
                if (!methods.TryGetValue(key, out method))
                {
                    for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    {
                        foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (m.Name == methodName && m.GetParameters().Length == argCount)
                            {
                                method = m;
                                break;
                            }
                        }
                    }
                    methods[key] = method;
                }
                return method;
            }
        }
    }
}
