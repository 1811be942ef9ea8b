/*
 * Base collider component whose only member is a public reference to an associated Rigidbody,
 * empty unless assigned.
 */
using UnityEngine;

public class ColliderScript : MonoBehaviour
{
	[Tooltip("Feel free to leave this blank. OFTEN SET AT RUNTIME. If we want to get the velocity of the thing that we hit, but it doesn't have a rigidbody, we may need this reference. An example is the arm of a rider or the helmet on a rider.")]
	public Rigidbody associatedRigidbody;
}
