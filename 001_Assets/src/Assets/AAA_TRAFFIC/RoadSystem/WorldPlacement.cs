/*
 * Serializable pair of a world position and rotation; Empty is the origin with identity rotation.
 */
using UnityEngine;

[System.Serializable]
public struct WorldPlacement
{
    public Vector3 position;
    public Quaternion rotation;

    public static readonly WorldPlacement Empty = new WorldPlacement(Vector3.zero, Quaternion.identity);

    public WorldPlacement(Vector3 position, Quaternion rotation)
    {
        this.position = position;
        this.rotation = rotation;
    }
}
