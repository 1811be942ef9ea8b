using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BikeOnBikeColliderMoveScript : MonoBehaviour
{
	public Transform bikeToKeepTrackOf;
	private Vector3 bikeLocalCenterPoint;

	private void Start()
	{
		// Captured once at start; every reposition is an offset from this local point, so it never
		// drifts.
		bikeLocalCenterPoint = transform.localPosition;
		StartCoroutine(RepositionColliderLoop());
	}

	private IEnumerator RepositionColliderLoop()
	{
		while (true)
		{
			RepositionCollider();
			// Repositions every 3 seconds rather than every frame; the loop stops only when this
			// object is deactivated or destroyed.
			yield return new WaitForSeconds(3.0f);
		}
	}

	private void RepositionCollider()
	{
		Vector3 localPositionOfOtherBike = transform.InverseTransformPoint(bikeToKeepTrackOf.position);

		//If the bike is essentially to our left or right, set it to our local center point
		if (Mathf.Abs(localPositionOfOtherBike.x) > Mathf.Abs(localPositionOfOtherBike.z))
		{
			transform.localPosition = bikeLocalCenterPoint;
		}
		//If the bike is behind...
		else if (localPositionOfOtherBike.z < 0.0f)
		{
			transform.localPosition = bikeLocalCenterPoint + new Vector3(0.0f, 0.0f, -0.8f);
		}
		//Else it must be in front...
		else
		{
			transform.localPosition = bikeLocalCenterPoint + new Vector3(0.0f, 0.0f, 0.8f);
		}
	}
}
