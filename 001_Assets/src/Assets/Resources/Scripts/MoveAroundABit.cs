/*
 * Moves the object every frame along MoveVectorAndSpeed, scaled by frame time, so the vector means
 * units per second.
 */
using UnityEngine;

public class MoveAroundABit : MonoBehaviour
{
    [Tooltip("The direction (and speed) that our object should move, every frame")]
    public Vector3 MoveVectorAndSpeed;

    void Update()
    {
        transform.position = transform.position + MoveVectorAndSpeed * Time.deltaTime;
    }
}
