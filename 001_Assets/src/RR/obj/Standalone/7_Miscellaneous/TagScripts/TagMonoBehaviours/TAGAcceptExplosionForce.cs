/*
 * Empty-behaviour marker on a collider; its single field names a Rigidbody elsewhere for explosion
 * force.
 */
using UnityEngine;

public class TAGAcceptExplosionForce : MonoBehaviour 
{
	[Tooltip("If this collider doesn't have a rigidbody on it directly, we can place a rigidbody here for the explosion force to be applied to.")]
	public Rigidbody OptionalRigidbody;
}
