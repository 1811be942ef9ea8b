// Stand-in for Unity's UnityEngine.GameObject: a named object in the scene holding a Transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;
        private bool isActiveSelf = true;

        public int layer;
        public string tag = "Untagged";

        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true, null) { }

        internal GameObject(string name, bool active, Transform parent)
        {
            this.name = name;
            isActiveSelf = active;
            transform = new Transform();
            transform.Attach(this);
            components.Add(transform);
            if (parent != null)
            {
                transform.SetParent(parent, false);
            }
            EngineLoop.Register(this);
        }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return isActiveSelf; } }

        public bool activeInHierarchy
        {
            get { return isActiveSelf && !isDestroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == isActiveSelf)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            isActiveSelf = value;
            if (activeInHierarchy != wasActive)
            {
                ActiveChanged(activeInHierarchy);
            }
        }

        internal void ActiveChanged(bool nowActive)
        {
            if (nowActive)
            {
                AwakeTree();
                return;
            }
            foreach (Component c in components.ToArray())
            {
                (c as Behaviour)?.HierarchyDeactivated();
            }
            for (int i = 0; i < transform.childCount; i++)
            {
                GameObject child = transform.GetChild(i).gameObject;
                if (child.activeSelf)
                {
                    child.ActiveChanged(false);
                }
            }
        }

        /* Sends Awake and OnEnable to the behaviours of this active tree that haven't had them. */
        internal void AwakeTree()
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                (c as Behaviour)?.HierarchyActivated();
            }
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.AwakeTree();
            }
        }

        internal Component AddComponentWithoutMessages(Type componentType)
        {
            if (componentType == typeof(RectTransform))
            {
                return EnsureRectTransform();
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.Attach(this);
            components.Add(component);
            return component;
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.m_Type0) == null)
                {
                    AddComponent(required.m_Type0);
                }
            }
            Component component = AddComponentWithoutMessages(componentType);
            if (activeInHierarchy)
            {
                (component as Behaviour)?.HierarchyActivated();
            }
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.isDestroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in components)
            {
                if (c is T && !c.isDestroyed)
                {
                    result.Add((T)(object)c);
                }
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> result = new List<T>();
            CollectInChildren(result, includeInactive);
            return result.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            result.Clear();
            CollectInChildren(result, includeInactive);
        }

        private void CollectInChildren<T>(List<T> result, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            result.AddRange(GetComponents<T>());
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.CollectInChildren(result, includeInactive);
            }
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    found.AddRange(t.gameObject.GetComponents<T>());
                }
            }
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    T found = t.gameObject.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        internal override void DestroyNow()
        {
            if (isDestroyed)
            {
                return;
            }
            if (activeInHierarchy)
            {
                ActiveChanged(false);
            }
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                transform.GetChild(i).gameObject.DestroyNow();
            }
            foreach (Component c in components.ToArray())
            {
                if (!(c is Transform))
                {
                    c.DestroyNow();
                }
            }
            transform.SetParent(null, false);
            transform.isDestroyed = true;
            isDestroyed = true;
            EngineLoop.Unregister(this);
        }
    }
}
