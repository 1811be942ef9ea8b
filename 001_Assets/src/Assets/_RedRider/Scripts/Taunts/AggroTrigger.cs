using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A trigger around an actor. When another rider comes into it, we let everyone know that our actor has an enemy (or a friend) nearby.
/// </summary>
public class AggroTrigger : MonoBehaviour
{
	/// <summary>
	/// Raised when an enemy rider comes near an actor. Provided with the actor who has the enemy nearby.
	/// </summary>
	public static event Action<RRActor> EnemyActorNearby_Event;

	/// <summary>
	/// Raised when a rider of the same team comes near an actor. Provided with the actor who has the friend nearby.
	/// </summary>
	public static event Action<RRActor> FriendlyActorNearby_Event;

	private RRActor associatedActor;
	private readonly List<RRActor> actorsNearby = new List<RRActor>();

	private void Awake()
	{
		associatedActor = GetComponentInParent<RRActor>();
		if (associatedActor == null)
		{
			RRActorUnchangingElements unchangingElements = GetComponentInParent<RRActorUnchangingElements>();
			if (unchangingElements != null)
			{
				associatedActor = unchangingElements.actor;
			}
		}
	}

	private void OnDisable()
	{
		actorsNearby.Clear();
	}

	private void OnTriggerEnter(Collider other)
	{
		RRActor otherActor = GetOtherActor(other);
		if (otherActor == null || actorsNearby.Contains(otherActor))
		{
			return;
		}
		actorsNearby.Add(otherActor);

		if (associatedActor.HealthTracker == null || !associatedActor.HealthTracker.isAlive || associatedActor.Bike.IsKnockedOffBike)
		{
			return;
		}

		if (otherActor.allegiance == associatedActor.allegiance)
		{
			if (FriendlyActorNearby_Event != null) { FriendlyActorNearby_Event(associatedActor); }
		}
		else if (otherActor.allegiance != RRParticipant.Allegiance.DoNotAttackThisTeam)
		{
			if (EnemyActorNearby_Event != null) { EnemyActorNearby_Event(associatedActor); }
		}
	}

	private void OnTriggerExit(Collider other)
	{
		RRActor otherActor = GetOtherActor(other);
		if (otherActor != null)
		{
			actorsNearby.Remove(otherActor);
		}
	}

	private RRActor GetOtherActor(Collider other)
	{
		if (associatedActor == null)
		{
			return null;
		}
		RRBike otherBike = other.GetComponentInParent<RRBike>();
		if (otherBike == null || otherBike.AssociatedActor == null || otherBike.AssociatedActor == associatedActor)
		{
			return null;
		}
		return otherBike.AssociatedActor;
	}
}
