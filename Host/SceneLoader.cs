// Unity's loader, the plain way: a scene's or prefab's serialized fields are never left empty. An empty serialized
// field of a component type gets that component on a child object (a GameObject or Transform field, an empty child); a type already on the way down from the tree's
// root is not made again (so cycles end), nor is a manager or a GUI popup already in the tree (a scene holds one of
// each; a prefab holds none). A data asset type gets one asset of that type, and art, sound and other assets a blank placeholder; a data
// asset's reference to a prefab, and a field named as a prefab, get a prefab (active, under an inactive holder) holding that component. Empty strings, arrays, lists and serializable classes are made
// empty, and an array's empty elements of a serializable class each an instance, as Unity's deserializer makes them. Create the tree inactive and activate it once filled, so that Awake and
// OnEnable come after the fields are set.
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
            List<Component> before = new List<Component>(go.GetComponents<Component>());
            T component = go.AddComponent<T>();
            foreach (Component added in go.GetComponents<Component>())
            {
                if (!before.Contains(added))
                {
                    Fill(added);
                }
            }
            return component;
        }

        private static readonly Dictionary<Type, Object> assets = new Dictionary<Type, Object>();

        /* A data asset of the type, loaded once: its fields filled, then its Awake and OnEnable sent. */
        public static T Asset<T>() where T : Object
        {
            return (T)Asset(typeof(T));
        }

        private static Object Asset(Type type)
        {
            Object asset;
            if (!assets.TryGetValue(type, out asset) || asset == null)
            {
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = type.Name;
                assets[type] = asset;
                if (!(asset is ScriptableObject))
                {
                    return asset;
                }
                FillObject(asset, null, new Dictionary<Type, Component>(), new List<Component>(), 0);
                foreach (string message in new[] { "Awake", "OnEnable" })
                {
                    type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(asset, null);
                }
            }
            return asset;
        }

        private static readonly Dictionary<Type, Component> prefabs = new Dictionary<Type, Component>();
        private static readonly HashSet<GameObject> prefabRoots = new HashSet<GameObject>();

        public static T Prefab<T>() where T : Component
        {
            return (T)Prefab(typeof(T));
        }

        /* A data asset's reference to a prefab: an object holding the component, as PrefabRoot makes it. */
        private static Component Prefab(Type type)
        {
            Component prefab;
            if (!prefabs.TryGetValue(type, out prefab) || prefab == null)
            {
                GameObject root = PrefabRoot(type.Name);
                prefab = type == typeof(Transform) ? root.transform : root.AddComponent(type);
                prefabs[type] = prefab;
                Fill(prefab);
            }
            return prefab;
        }

        /* A prefab's root: active, as a Unity prefab is, so that its copies are; under an inactive holder kept across
           scenes (an asset: no scene holds it, no scene load unloads it), so that it never wakes itself. */
        public static GameObject PrefabRoot(string name)
        {
            GameObject holder = new GameObject("Prefab holder");
            holder.SetActive(false);
            Object.DontDestroyOnLoad(holder);
            prefabRoots.Add(holder);
            GameObject go = new GameObject(name);
            go.transform.SetParent(holder.transform, false);
            return go;
        }

        /* A prefab of the game's assets: the parts that layout puts on objects of their own, then the component, each
           filled. The actor a part belongs to and the targets a part picks are set at run time: empty in the prefab. */
        public static T Prefab<T>(string name, Action<GameObject> layout) where T : Component
        {
            GameObject go = PrefabRoot(name);
            layout?.Invoke(go);
            T made = go.GetComponent<T>() ?? Add<T>(go);
            foreach (Component c in go.GetComponentsInChildren<Component>(true))
            {
                if (!(c is Transform))
                {
                    Fill(c); // the layout's parts, and those the loader reached too deep to fill
                }
            }
            foreach (RRParticipant phantom in go.GetComponentsInChildren<RRParticipant>(true))
            {
                if (phantom != made)
                {
                    Object.DestroyImmediate(phantom.gameObject);
                }
            }
            foreach (Component part in go.GetComponentsInChildren<Component>(true))
            {
                foreach (string field in new[] { "targetBikeTransformWeAreMagneting", "currentTargetToAttack_transform" })
                {
                    FieldInfo f = part.GetType().GetField(field);
                    if (f != null && f.GetValue(part) is Transform target && target != null)
                    {
                        Object.DestroyImmediate(target.gameObject);
                        f.SetValue(part, null);
                    }
                }
            }
            return made;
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
            FillObject(component, component.gameObject, tree, new List<Component> { component }, 0);
        }

        private static void FillObject(object target, GameObject owner, Dictionary<Type, Component> tree, List<Component> path, int depth)
        {
            if (depth > 8)
            {
                return;
            }
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object current = f.GetValue(target);
                    if (IsSerialized(f) && current != null && IsSerializableClass(f.FieldType))
                    {
                        FillObject(current, owner, tree, path, depth + 1); // made by its initializer: its fields are still deserialized
                    }
                    if (IsSerialized(f) && current is Array array && IsSerializableClass(array.GetType().GetElementType()))
                    {
                        for (int i = 0; i < array.Length; i++)
                        {
                            array.SetValue(array.GetValue(i) ?? Make(array.GetType().GetElementType(), f.Name, owner, tree, path, depth), i); // each element deserialized
                        }
                    }
                    if (!IsSerialized(f) || !IsEmpty(current))
                    {
                        continue;
                    }
                    object value = Make(f.FieldType, f.Name, owner, tree, path, depth);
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

        private static bool IsSerializableClass(Type type)
        {
            return type.IsClass && type.IsSerializable && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null;
        }

        private static bool IsEmpty(object value)
        {
            return value == null || (value is Object && (Object)value == null);
        }

        private static bool IsOneInAScene(Type type)
        {
            if (typeof(GUIPopup).IsAssignableFrom(type))
            {
                return true;
            }
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(BradaNo.Tools.Manager<>))
                {
                    return true;
                }
            }
            return false;
        }

        private static object Make(Type type, string name, GameObject owner, Dictionary<Type, Component> tree, List<Component> path, int depth)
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
            if (typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject) && !type.IsAbstract && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Asset(type);
            }
            if ((type == typeof(GameObject) || type == typeof(Transform)) && owner != null)
            {
                GameObject empty = new GameObject(name);
                empty.transform.SetParent(owner.transform, false);
                return type == typeof(GameObject) ? (object)empty : empty.transform;
            }
            if (typeof(Component).IsAssignableFrom(type) && (owner == null || name.EndsWith("Prefab", StringComparison.OrdinalIgnoreCase)))
            {
                return type.IsAbstract ? null : Prefab(type);
            }
            if (typeof(Component).IsAssignableFrom(type) && owner != null)
            {
                if (type.IsAbstract || type == typeof(Component))
                {
                    return null;
                }
                Component existing = path.Find(c => type.IsInstanceOfType(c));
                if (existing == null)
                {
                    tree.TryGetValue(type, out existing);
                }
                if (existing != null || (IsOneInAScene(type) && prefabRoots.Contains(owner.transform.root.gameObject)))
                {
                    return existing;
                }
                GameObject child = new GameObject(name);
                child.transform.SetParent(owner.transform, false);
                Component made = child.AddComponent(type);
                if (IsOneInAScene(type) && !tree.ContainsKey(type))
                {
                    tree[type] = made;
                }
                path.Add(made);
                foreach (Component added in child.GetComponents<Component>())
                {
                    FillObject(added, child, tree, path, depth + 1);
                }
                path.RemoveAt(path.Count - 1);
                return made;
            }
            if (IsSerializableClass(type))
            {
                object made = Activator.CreateInstance(type);
                FillObject(made, owner, tree, path, depth + 1);
                return made;
            }
            return null;
        }
    }
}
