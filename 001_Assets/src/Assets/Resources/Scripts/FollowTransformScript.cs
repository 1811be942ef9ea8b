/*
 * Keeps this object at a fixed offset from another transform; the offset is captured when
 * SetTransform is called, and Update reapplies it every frame.
 */
using UnityEngine;

public class FollowTransformScript : MonoBehaviour
{
    private Transform transformToFollow;
    private Vector3 positionOffset;

    public void SetTransform(Transform theTransform)
    {
        transformToFollow = theTransform;
        positionOffset = transform.position - transformToFollow.position;
    }

    private void Update()
    {
        if (transformToFollow != null)
        {
            transform.position = transformToFollow.position + positionOffset;
        }
    }
}
