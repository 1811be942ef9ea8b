/*
 * Captures a transform's parent, position and rotation in a serializable value and writes them
 * back onto a transform later. The local flag chosen at capture decides which space Apply uses, so
 * a cache taken in world space is reapplied in world space. Scale is not captured.
 */
using UnityEngine;

[System.Serializable]
public struct TransformCache
{
    public bool local;
    public Transform parent;
    public Vector3 position;
    public Quaternion rotation;

    public TransformCache(Vector3 position, Quaternion rotation, Transform parent = null, bool local = true)
    {
        this.local = local;
        this.parent = parent;
        this.position = position;
        this.rotation = rotation;
    }

    public TransformCache(Transform transform, bool local = true)
    {
        this.local = local;
        parent = transform.parent;
        if (local)
        {
            position = transform.localPosition;
            rotation = transform.localRotation;
        }
        else
        {
            position = transform.position;
            rotation = transform.rotation;
        }
    }

    public void Apply(Transform transform, bool applyParent = true)
    {
        // The parent is assigned before position and rotation, so local values are applied
        // relative to the new parent.
        if (applyParent)
            transform.parent = parent;
        if (local)
        {
            transform.localPosition = position;
            transform.localRotation = rotation;
        }
        else
        {
            transform.position = position;
            transform.rotation = rotation;
        }
    }

    /// <summary>
    /// Leaves the local flag as it was.
    /// </summary>
    public void Reset()
    {
        parent = null;
        position = Vector3.zero;
        rotation = Quaternion.identity;
    }
}
