using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The trigger around a bike that keeps track of the other bikes it is touching, so that when our bike gets kicked
/// into them, they get bumped along with it.
/// </summary>
public class BikeOnBikeColliderScript : MonoBehaviour
{
	[Tooltip("The collider that touches other bikes. If it's left blank, we'll use the collider on this object.")]
	public Collider bikeOnBikeCollider;

	private RRActor associatedActor;
	private readonly List<RRBike> bikesWeAreCollidingWith = new List<RRBike>();

	public void SetupBikeOnBikeCollider(RRActor actor)
	{
		associatedActor = actor;
		actor.Bike.bikeOnBikeCollider = this; // the bike turns us off and on when it crashes and respawns
		if (bikeOnBikeCollider == null)
		{
			bikeOnBikeCollider = GetComponent<Collider>();
		}
		bikesWeAreCollidingWith.Clear();
	}

	public void ToggleBikeOnBikeColliderBecauseKnockedOffBikeOrRespawned(bool colliderToggle)
	{
		if (bikeOnBikeCollider != null)
		{
			bikeOnBikeCollider.enabled = colliderToggle;
		}
		if (!colliderToggle)
		{
			bikesWeAreCollidingWith.Clear();
		}
	}

	/// <summary>
	/// Called the moment our bike gets kicked (or crit kicked): every bike we're touching right now gets bumped the way we were kicked.
	/// </summary>
	public void checkWhoWeAreCollidingWithForCritKickOrKickStartup()
	{
		for (int i = bikesWeAreCollidingWith.Count - 1; i >= 0; i--)
		{
			if (bikesWeAreCollidingWith[i] == null)
			{
				bikesWeAreCollidingWith.RemoveAt(i);
				continue;
			}
			BumpBikeIfWeAreBeingKicked(bikesWeAreCollidingWith[i]);
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		RRBike otherBike = GetOtherBike(other);
		if (otherBike == null || bikesWeAreCollidingWith.Contains(otherBike))
		{
			return;
		}
		bikesWeAreCollidingWith.Add(otherBike);

		//A bike that's flying sideways from a kick bumps whatever it runs into
		BumpBikeIfWeAreBeingKicked(otherBike);
	}

	private void OnTriggerExit(Collider other)
	{
		RRBike otherBike = GetOtherBike(other);
		if (otherBike != null)
		{
			bikesWeAreCollidingWith.Remove(otherBike);
		}
	}

	private RRBike GetOtherBike(Collider other)
	{
		if (associatedActor == null)
		{
			return null;
		}
		RRBike otherBike = other.GetComponentInParent<RRBike>();
		if (otherBike == null || otherBike == associatedActor.Bike || otherBike.AssociatedActor == null)
		{
			return null;
		}
		return otherBike;
	}

	private void BumpBikeIfWeAreBeingKicked(RRBike otherBike)
	{
		RRBike ourBike = associatedActor.Bike;
		if (ourBike == null || !ourBike.IsBeingKicked || ourBike.IsKnockedOffBike)
		{
			return;
		}

		//Only a bike that was kicked itself (or crit kicked) passes the kick on, so bumps don't chain down a whole pack of bikes
		if (ourBike.wereWeBumpedBySomeoneWhoWasKicked && !ourBike.isBeingCritKicked)
		{
			return;
		}

		if (otherBike.IsKnockedOffBike || otherBike.IsBeingKicked)
		{
			return;
		}

		otherBike.isBeingCritKicked = ourBike.isBeingCritKicked;
		otherBike.WeWereKicked(ourBike.kickedDirectionForNextFixedUpdate, ourBike.sideOfEnemyThatKickedUs, true);
	}
}
