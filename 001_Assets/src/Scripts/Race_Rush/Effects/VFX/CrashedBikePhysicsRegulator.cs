/*
 * Ensures a Rigidbody on any GameObject this is added to; it declares no members.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class CrashedBikePhysicsRegulator : MonoBehaviour
{
}
