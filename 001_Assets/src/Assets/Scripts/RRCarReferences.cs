/*
 * Holds an inspector-assigned car object and rigidbody, and exposes each through a read-only
 * property.
 */
using UnityEngine;

public class RRCarReferences : MonoBehaviour 
{
	[Tooltip("This script just stores a reference to this object for whatever purpose we need it for.")]
	public RRCar myCarObject;

	[SerializeField, Tooltip("This script just stores a reference to a rigidbody for whatever purpose we need it for.")]
	private Rigidbody myRigidbody;

	public RRCar RRCar
	{
		get{return myCarObject;}
	}

	/// <summary>
	/// Explosions use this to reach the car's collider script, and skip the car when it is null.
	/// </summary>
	public Rigidbody Rigidbody
	{
		get{return myRigidbody;}
	}
}
