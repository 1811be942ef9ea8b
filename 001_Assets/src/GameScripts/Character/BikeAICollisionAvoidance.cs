using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Triggerbox in front of an AI bike: while a car is in it, the AI knows there is an obstacle ahead and
/// updates its steering at once to get around it.
/// </summary>
public class BikeAICollisionAvoidance : MonoBehaviour
{
    private AIBikeController aiBikeController;
    private readonly List<RRCar> carsInZone = new List<RRCar>();

    void Awake()
    {
        RRActorUnchangingElements unchangingElements = GetComponentInParent<RRActorUnchangingElements>();
        if (unchangingElements != null)
        {
            aiBikeController = unchangingElements.myAIBikeController;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        RRCarReferences carReferences = other.GetComponent<RRCarReferences>();
        if (carReferences != null && carReferences.RRCar != null && !carsInZone.Contains(carReferences.RRCar))
        {
            carsInZone.Add(carReferences.RRCar);
        }
    }

    void OnTriggerExit(Collider other)
    {
        RRCarReferences carReferences = other.GetComponent<RRCarReferences>();
        if (carReferences != null)
        {
            carsInZone.Remove(carReferences.RRCar);
        }
    }

    void FixedUpdate()
    {
        carsInZone.RemoveAll(car => car == null || !car.gameObject.activeInHierarchy);
        if (carsInZone.Count > 0 && aiBikeController != null)
        {
            aiBikeController.isAnObstacleInFrontOfUs = true;
        }
    }

    void OnDisable()
    {
        carsInZone.Clear();
    }
}
