using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Trigger zone in front of an AI bike: keeps the other AI bikes that are right in front of it, so the AI can change lanes.
/// </summary>
public class BikeAIInFrontDetector : MonoBehaviour
{
    [System.NonSerialized]
    public List<RRBike> AIBikesInRange = new List<RRBike>();

    private RRBike ownBike;

    void Awake()
    {
        ownBike = GetComponentInParent<RRBike>();
    }

    void OnTriggerEnter(Collider other)
    {
        RRBike bike = other.GetComponent<RRBike>();
        if (bike != null && bike != ownBike && bike.AssociatedActor != null && !bike.AssociatedActor.IsPlayer && !AIBikesInRange.Contains(bike))
        {
            AIBikesInRange.Add(bike);
        }
    }

    void OnTriggerExit(Collider other)
    {
        RRBike bike = other.GetComponent<RRBike>();
        if (bike != null)
        {
            AIBikesInRange.Remove(bike);
        }
    }

    void Update()
    {
        AIBikesInRange.RemoveAll(bike => bike == null || bike.IsKnockedOffBike || !bike.gameObject.activeInHierarchy);
    }

    void OnDisable()
    {
        AIBikesInRange.Clear();
    }
}
