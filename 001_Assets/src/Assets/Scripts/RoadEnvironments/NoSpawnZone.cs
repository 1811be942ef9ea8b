/*
 * Keeps a static registry of every zone of this type that has awoken and not been destroyed,
 * exposed read-only, along with a lazily cached box collider.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

public class NoSpawnZone : TriggerZone {

    protected override Color GizmoColor { get { return new Color(1f, 0f, 0f, 0.3f); } }

    private BoxCollider boxCollider;
    public BoxCollider BoxCollider {
        get {
            if (boxCollider == null) boxCollider = GetComponent<BoxCollider>();
            return boxCollider;
        }
    }
    
    private static List<NoSpawnZone> allInstances = new List<NoSpawnZone>();
    private static ReadOnlyCollection<NoSpawnZone> allInstancesRO;

    /// <summary>
    /// A read only copy of all the currently enabled NoSpawnZone's in the scene.
    /// </summary>
    public static ReadOnlyCollection<NoSpawnZone> AllInstances {
        get {
            // The wrapper is created once and views the live list, so later additions and removals
            // show through it.
            if (allInstancesRO == null) allInstancesRO = allInstances.AsReadOnly();
            return allInstancesRO;
        }
    }

    void Awake() {
        // Membership follows Awake and OnDestroy, not enabling or disabling.
        allInstances.Add(this);
    }

    void OnDestroy() {
        allInstances.Remove(this);
    }
}
