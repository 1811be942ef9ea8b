using UnityEngine;

/// <summary>
/// Sits on the collider of a piece of a car (a door, a hood, a bumper). The piece has no rigidbody of its own, so we point it at the car's.
/// </summary>
public class CarPartColliderScript : ColliderScript
{
	private void Awake()
	{
		if (associatedRigidbody == null)
		{
			associatedRigidbody = GetComponentInParent<Rigidbody>();
		}
	}
}
