/*
 * Keeps a fixed-size array of the player's own colliders. Colliders are added into empty (null)
 * slots and removed by nulling their slots, and the array never grows.
 */
using UnityEngine;

/// <summary>
/// This script should be attached to players. This allows them to not get hurt by their own melee weapons.
/// </summary>
public class DontHurtYourselfScript : MonoBehaviour
{
    [Tooltip("Any objects in this array will not be able to be hit by this player's bullets or melee attacks. We'll put our player's body and bike in this array at runtime, for example.")]
    public Collider[] selfColliders;

    public void AddAdditionalSelfCollider(Collider newCollider)
    {
        // Fills the first null slot only. If every slot is taken the collider isn't stored, a
        // warning is logged and RRUtility.ErrorPause is called. Duplicates are not checked.
        bool success = false;
        for (int i = 0; i < selfColliders.Length; i++)
        {
            if (selfColliders[i] == null)
            {
                selfColliders[i] = newCollider;
                success = true;
                break;
            }
        }

        if (!success)
        {
            BradaNo.Tools.Logging.PDLogger.LogWarning(this, "There was no place to add collider " + newCollider.name + " to the array of self colliders in " + this.name);
            RRUtility.ErrorPause();
        }
    }

    public void AddAdditionalSelfColliders(Collider[] newColliders)
    {
        // Counts how many new colliders have been placed. Example: slots [A, null, B, null] with
        // new [X, Y, Z] become [A, X, B, Y]; the count ends at 2, below 3, so Z is dropped with a
        // warning.
        int startingIndex = 0;
        for (int i = 0; i < selfColliders.Length; i++)
        {
            if (selfColliders[i] == null && newColliders.Length > startingIndex)
            {
                selfColliders[i] = newColliders[startingIndex];
                startingIndex = startingIndex + 1;
            }
        }

        if (startingIndex < newColliders.Length)
        {
            BradaNo.Tools.Logging.PDLogger.LogWarning(this, "There weren't enough empty self collider slots in " + this.name);
        }
    }

    public void RemoveOldHelmetCollider(Collider helmetCollider)
    {
        for (int i = 0; i < selfColliders.Length; i++)
        {
            // Clears every slot holding this collider, which frees those slots for later
            // additions.
            if (selfColliders[i] != null && selfColliders[i] == helmetCollider)
            {
                selfColliders[i] = null;
            }
        }
    }

}
