// Stand-in for NGUI's UIRoot: the top of a UI tree. Broadcast calls the named method (no arguments)
// on every behaviour under every active root that declares it, as Unity's BroadcastMessage does.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    private static readonly List<UIRoot> roots = new List<UIRoot>();

    private void OnEnable() { roots.Add(this); }
    private void OnDisable() { roots.Remove(this); }

    public static void Broadcast(string funcName)
    {
        foreach (UIRoot root in roots.ToArray())
        {
            if (root == null)
            {
                continue;
            }
            foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true))
            {
                MethodInfo method = FindMethod(mb.GetType(), funcName);
                if (method == null)
                {
                    continue;
                }
                try
                {
                    method.Invoke(mb, null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException, mb);
                }
            }
        }
    }

    private static MethodInfo FindMethod(System.Type type, string name)
    {
        for (System.Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
            if (m != null)
            {
                return m;
            }
        }
        return null;
    }
}
