using UnityEngine;

/// <summary>
/// Sits on the bike's main collider, so whatever hits the bike can find the actor riding it.
/// </summary>
public class BikeColliderScript : MonoBehaviour
{
	[System.NonSerialized]
	public RRActor associatedActor;
}
