using UnityEngine;

/// <summary>
/// Marks a collider as a part of a rider that can be hit (head, body). The hit finds the ragdoll bone it belongs to from here.
/// </summary>
public class TAGRiderPart : MonoBehaviour
{
	[Tooltip("The ragdoll rigidbody of this part of the rider. Things that hit or hook this part act on that rigidbody.")]
	public Rigidbody associatedRagdollRigidbody;
}
