using UnityEngine;

/// <summary>
/// Sits on the collider that a car uses to hit bikes. Bikes that crash into it read the car's rigidbody from here.
/// </summary>
public class CarOnBikeColliderScript : ColliderScript
{
	private void Awake()
	{
		if (associatedRigidbody == null)
		{
			associatedRigidbody = GetComponentInParent<Rigidbody>();
		}
	}
}
