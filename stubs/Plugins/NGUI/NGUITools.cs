// Stand-in for NGUI's NGUITools: helpers for building and searching UI trees.
using UnityEngine;

public static class NGUITools
{
    /* A copy of prefab as a child of parent, at the parent's origin, on the parent's layer. */
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        if (parent != null)
        {
            Transform t = go.transform;
            t.SetParent(parent.transform, false);
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static T AddMissingComponent<T>(GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        return comp;
    }

    /* The first T on the object or its parents, active or not. */
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null)
        {
            return null;
        }
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }

    /* The depth a raycast hit on the object is seen at: its widget's depth, or else the topmost (deepest)
       enabled widget below it; 0 with none. */
    public static int CalculateRaycastDepth(GameObject go)
    {
        UIWidget w = go.GetComponent<UIWidget>();
        if (w != null)
        {
            return w.depth;
        }
        bool found = false;
        int depth = 0;
        foreach (UIWidget child in go.GetComponentsInChildren<UIWidget>())
        {
            if (child.enabled && (!found || child.depth > depth))
            {
                depth = child.depth;
                found = true;
            }
        }
        return depth;
    }
}
