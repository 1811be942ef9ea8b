/*
 * Tracks the rival AI bikes inside this object's trigger. A bike is added on entry only if its
 * actor has no TAGPlayer, its team differs from this bike's, and its team is not
 * DoNotAttackThisTeam.
 */
using System.Collections.Generic;
using UnityEngine;

public class NearbyAIBikeDetector : MonoBehaviour
{
	public List<RRBike> AIBikesInRange = new List<RRBike>();

	[SerializeField]
	private AIBikeController thisBikeController;

	private void OnTriggerEnter(Collider other)
	{
		RRBike component = other.GetComponent<RRBike>();
		if (component != null && component.AssociatedActor.GetComponent<TAGPlayer>() == null && component.AIBikeController.aiTeam != thisBikeController.aiTeam && component.AIBikeController.aiTeam != RRParticipant.Allegiance.DoNotAttackThisTeam)
		{
			AIBikesInRange.Add(component);
		}
	}

	private void OnTriggerExit(Collider other)
	{
		RRBike component = other.GetComponent<RRBike>();
		// Removal applies no team checks, so any leaving bike is dropped.
		if (component != null)
		{
			AIBikesInRange.Remove(component);
		}
	}

	private void OnDisable()
	{
		AIBikesInRange.Clear();
	}

	public void RRDeactuate()
	{
		AIBikesInRange.Clear();
	}
}
