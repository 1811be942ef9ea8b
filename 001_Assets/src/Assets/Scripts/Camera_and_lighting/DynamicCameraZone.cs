using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The triggerbox around a player's bike that the camera uses to decide how far back to zoom when enemies come near:
/// it keeps the enemy bikes riding within it.
/// </summary>
public class DynamicCameraZone : MonoBehaviour
{
	private readonly List<RRBike> bikesInZone = new List<RRBike>();
	private RRActorUnchangingElements ownUnchangingElements;

	void Awake()
	{
		ownUnchangingElements = GetComponentInParent<RRActorUnchangingElements>();
	}

	void OnTriggerEnter(Collider other)
	{
		RRBike bike = other.GetComponent<RRBike>();
		if (bike != null && IsEnemyBike(bike) && !bikesInZone.Contains(bike))
		{
			bikesInZone.Add(bike);
		}
	}

	void OnTriggerExit(Collider other)
	{
		RRBike bike = other.GetComponent<RRBike>();
		if (bike != null)
		{
			bikesInZone.Remove(bike);
		}
	}

	void OnDisable()
	{
		bikesInZone.Clear();
	}

	/// <summary>
	/// Forget the bikers of the zone who have fallen off their bikes or died: the camera needn't keep them in view.
	/// </summary>
	public void CheckForFallenAndDeadBikersInZone()
	{
		bikesInZone.RemoveAll(bike => bike == null || !bike.gameObject.activeInHierarchy || bike.IsKnockedOffBike
			|| bike.AssociatedActor == null || (bike.AssociatedActor.HealthTracker != null && !bike.AssociatedActor.HealthTracker.isAlive));
	}

	/// <summary>
	/// The enemy bike in the zone farthest from its center, or null when there is none.
	/// </summary>
	public Transform GetFarthestBikeInTriggerZone()
	{
		Transform farthest = null;
		float farthestSqrDistance = -1f;
		for (int i = 0; i < bikesInZone.Count; i++)
		{
			if (bikesInZone[i] == null)
			{
				continue;
			}
			float sqrDistance = (bikesInZone[i].transform.position - transform.position).sqrMagnitude;
			if (sqrDistance > farthestSqrDistance)
			{
				farthestSqrDistance = sqrDistance;
				farthest = bikesInZone[i].transform;
			}
		}
		return farthest;
	}

	private bool IsEnemyBike(RRBike bike)
	{
		RRActor actor = bike.AssociatedActor;
		if (actor == null || (ownUnchangingElements != null && actor == ownUnchangingElements.actor))
		{
			return false;
		}
		return actor.IsEnemyOfPlayer;
	}
}
