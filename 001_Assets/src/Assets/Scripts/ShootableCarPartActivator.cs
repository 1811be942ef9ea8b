/*
 * Turns a car's shootable part colliders on while a TAGVehicle collider is inside this trigger,
 * and off when it leaves; when enabling, it passes this trigger's position.
 */
using UnityEngine;

public class ShootableCarPartActivator : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        var vehicle = other.GetComponent<TAGVehicle>();
        if (vehicle != null) {
            SetCarPartColliderState(vehicle, true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        var vehicle = other.GetComponent<TAGVehicle>();
        if (vehicle != null) {
            SetCarPartColliderState(vehicle, false);
        }
    }

    private void SetCarPartColliderState(TAGVehicle vehicle, bool enabled)
    {
        // Searches the vehicle's object and its parents, so any collider on the car works;
        // vehicles with no CarMainColliderScript above them are ignored.
        var colliderScript = vehicle.GetComponentInParent<CarMainColliderScript>();
        if (colliderScript != null) {
            if (enabled) {
                colliderScript.EnableShootableCarPartColliders(transform.position);
            } else {
                colliderScript.DisableCarPartCollidersBecauseOutofLOSWithGun();
            }
        }
    }
}
