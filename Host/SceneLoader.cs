// Unity's loader, the plain way: a scene's or prefab's serialized fields are never left empty. An empty serialized
// field of a component type gets that component on a child object (once per type in a tree, so cycles end);
// empty strings, arrays, lists and serializable classes are made empty, as Unity's deserializer makes them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
    public static class SceneLoader
    {
        /* Adds the component and fills its serialized fields, as if the scene held them. */
        public static T Add<T>(GameObject go) where T : Component
        {
            T component = go.AddComponent<T>();
            Fill(component);
            return component;
        }

        public static void Fill(Component component)
        {
            Dictionary<Type, Component> tree = new Dictionary<Type, Component>();
            foreach (Component c in component.transform.root.GetComponentsInChildren<Component>(true))
            {
                if (!tree.ContainsKey(c.GetType()))
                {
                    tree[c.GetType()] = c;
                }
            }
            FillObject(component, component.gameObject, tree, 0);
        }

        private static void FillObject(object target, GameObject owner, Dictionary<Type, Component> tree, int depth)
        {
            if (depth > 8)
            {
                return;
            }
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f) || !IsEmpty(f.GetValue(target)))
                    {
                        continue;
                    }
                    object value = Make(f.FieldType, f.Name, owner, tree, depth);
                    if (value != null)
                    {
                        f.SetValue(target, value);
                    }
                }
            }
        }

        private static bool IsSerialized(FieldInfo f)
        {
            return !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
        }

        private static bool IsEmpty(object value)
        {
            return value == null || (value is Object && (Object)value == null);
        }

        private static object Make(Type type, string name, GameObject owner, Dictionary<Type, Component> tree, int depth)
        {
            if (type == typeof(string))
            {
                return string.Empty;
            }
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(type);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract || type == typeof(Transform) || type == typeof(Component))
                {
                    return null;
                }
                Component existing;
                if (tree.TryGetValue(type, out existing))
                {
                    return existing;
                }
                GameObject child = new GameObject(name);
                child.transform.SetParent(owner.transform, false);
                Component made = child.AddComponent(type);
                tree[type] = made;
                FillObject(made, child, tree, depth + 1);
                return made;
            }
            if (type.IsClass && type.IsSerializable && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object made = Activator.CreateInstance(type);
                FillObject(made, owner, tree, depth + 1);
                return made;
            }
            return null;
        }
    }
}
