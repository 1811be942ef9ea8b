/*
 * Copies a rider's physical setup onto other riders. UpdateRiderPrefab takes the RRRiderAttributes
 * on this object as the source and lists every GameObject in its hierarchy, then does the same for
 * each non-null target rider. Each target object is paired with every source object of the same
 * name, and for each pair the helpers copy joint settings, local position, Rigidbody settings and
 * collider shapes. Collider types are made to match before collider values are copied, so the
 * collider helpers find a component on both sides.
 */
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;

/// <summary>
/// Lets you copy all aspects of a rider's body (usually so you can apply changes to all riders).
/// </summary>
public class RiderGenerator_CopySettings : MonoBehaviour
{
    /// <summary>
    /// Null entries are skipped and not counted.
    /// </summary>
    [SerializeField]
    private RRRiderAttributes[] ridersWeAreCopyingTo; // of entire rider structures (including bike maybe, if we are clever)

    public void UpdateRiderPrefab()
    {
        RRRiderAttributes copyingFrom = GetComponent<RRRiderAttributes>();

        if (copyingFrom == null)
        {
            PDLogger.Log(
                "Nothing could be copied because no RRRiderAttributes script could be found on this object. Make sure this script is on a rider.");
            return;
        }

        // Counts non-null targets processed, whether or not any names matched.
        int numberRiderGeneratorObjectsChangeable = 0;
        // Built once and reused for every target.
        GameObject[] fromObjects = BuildListOfGameObjectsOfRider(copyingFrom);

        for (int i = 0; i < ridersWeAreCopyingTo.Length; i++)
        {
            RRRiderAttributes copyingTo = ridersWeAreCopyingTo[i];
            if (copyingTo == null)
            {
                continue;
            }
            numberRiderGeneratorObjectsChangeable++;

            GameObject[] toObjects = BuildListOfGameObjectsOfRider(ridersWeAreCopyingTo[i]);

            foreach (GameObject toObject in toObjects)
            {
                // Every name match is applied, so if the source has two objects with a target's
                // name, the later one in hierarchy order overwrites the earlier.
                for (int j = 0; j < fromObjects.Length; j++)
                {
                    GameObject fromObject = fromObjects[j];
                    // Matching is by exact GameObject name only, not by hierarchy path.
                    if (fromObject.name == toObject.name)
                    {
                        CopyCharacterJointAttributes(fromObject, toObject);
                        CopyFixedJointAttributes(fromObject, toObject);
                        // Only local position is copied; rotation and scale stay as they are.
                        CopyLocalPosition(fromObject, toObject);
                        CopyRigidbodyAttributes(fromObject, toObject);
                        // Must run before the three collider copies, which only write when both
                        // sides already have that collider type.
                        MakeSureCollidersAreSameType(fromObject, toObject);
                        CopySphereColliderAttributes(fromObject, toObject);
                        CopyCapsuleColliderAttributes(fromObject, toObject);
                        CopyBoxColliderAttributes(fromObject, toObject);
                    }
                }
            }
        }
        PDLogger.Log("Desired values copied from our rider to " + numberRiderGeneratorObjectsChangeable +
                  " other riders.");
    }

    private static GameObject[] BuildListOfGameObjectsOfRider(RRRiderAttributes rider)
    {
        // Includes the rider's own transform first, then its descendants; by default inactive
        // children are skipped, so their objects are never matched.
        Transform[] t = rider.transform.GetComponentsInChildren<Transform>();

        GameObject[] g = new GameObject[t.Length];
        for (int i = 0; i < t.Length; i++)
        {
            g[i] = t[i].gameObject;
        }
        return g;
    }

    private static void CopyFixedJointAttributes(GameObject copyingFrom, GameObject copyingTo)
    {
        FixedJoint from = copyingFrom.GetComponent<FixedJoint>();
        FixedJoint to = copyingTo.GetComponent<FixedJoint>();
        // Copied only when both objects already have the joint; no joint is added or removed here.
        if (from && to)
        {
            to.breakForce = from.breakForce;
            to.breakTorque = from.breakTorque;
            to.enableCollision = from.enableCollision;
            to.enablePreprocessing = from.enablePreprocessing;
        }
    }

    private static void CopyCharacterJointAttributes(GameObject copyingFrom, GameObject copyingTo)
    {
        CharacterJoint from = copyingFrom.GetComponent<CharacterJoint>();
        CharacterJoint to = copyingTo.GetComponent<CharacterJoint>();
        // Same both-sides rule as the fixed joint; connectedBody is not copied, so each target
        // joint keeps its own link.
        if (from && to)
        {
            to.anchor = from.anchor;
            to.autoConfigureConnectedAnchor = from.autoConfigureConnectedAnchor;
            to.connectedAnchor = from.connectedAnchor;
            to.swingAxis = from.swingAxis;
            to.twistLimitSpring = from.twistLimitSpring;
            to.lowTwistLimit = from.lowTwistLimit;
            to.highTwistLimit = from.highTwistLimit;
            to.swingLimitSpring = from.swingLimitSpring;
            to.swing1Limit = from.swing1Limit;
            to.swing2Limit = from.swing2Limit;
            to.enableProjection = from.enableProjection;
            to.projectionDistance = from.projectionDistance;
            to.projectionAngle = from.projectionAngle;
            to.breakForce = from.breakForce;
            to.breakTorque = from.breakTorque;
            to.enableCollision = from.enableCollision;
            to.enablePreprocessing = from.enablePreprocessing;
        }
    }

    private static void CopyLocalPosition(GameObject copyingFrom, GameObject copyingTo)
    {
        copyingTo.transform.localPosition = copyingFrom.transform.localPosition;
    }

    private static void CopyRigidbodyAttributes(GameObject copyingFrom, GameObject copyingTo)
    {
        Rigidbody from = copyingFrom.GetComponent<Rigidbody>();
        Rigidbody to = copyingTo.GetComponent<Rigidbody>();
        // Unlike joints, a missing target Rigidbody is added; a target Rigidbody with no source
        // counterpart is kept.
        if (from)
        {
            if (to == null)
            {
                to = copyingTo.AddComponent<Rigidbody>();
            }
            to.mass = from.mass;
            to.drag = from.drag;
            to.angularDrag = from.angularDrag;
            to.useGravity = from.useGravity;
            to.isKinematic = from.isKinematic;
            to.interpolation = from.interpolation;
            to.collisionDetectionMode = from.collisionDetectionMode;
            to.constraints = from.constraints;
        }
    }

    /// <summary>
    /// For sphere, box and capsule in turn, it adds the type to the target when the source has it
    /// and removes it when the source lacks it.
    /// </summary>
    private static void MakeSureCollidersAreSameType(GameObject copyingFrom, GameObject copyingTo)
    {
        //if i have a sphere and they don't, add one
        if (copyingFrom.GetComponent<SphereCollider>())
        {
            if (copyingTo.GetComponent<SphereCollider>() == null)
            {
                copyingTo.AddComponent<SphereCollider>();
            }
        } //if they have one and i don't, remove theirs
        else if (copyingTo.GetComponent<SphereCollider>())
        {
            // DestroyImmediate removes it at once, so the GetComponent calls later in this pass
            // already see the change; only the first collider of that type is removed per call.
            DestroyImmediate(copyingTo.GetComponent<SphereCollider>());
        }

        //if i have a box and they don't, add one
        if (copyingFrom.GetComponent<BoxCollider>())
        {
            if (copyingTo.GetComponent<BoxCollider>() == null)
            {
                copyingTo.AddComponent<BoxCollider>();
            }
        } //if they have one and i don't, remove theirs
        else if (copyingTo.GetComponent<BoxCollider>())
        {
            DestroyImmediate(copyingTo.GetComponent<BoxCollider>());
        }

        //if i have a capsule and they don't, add one
        if (copyingFrom.GetComponent<CapsuleCollider>())
        {
            if (copyingTo.GetComponent<CapsuleCollider>() == null)
            {
                copyingTo.AddComponent<CapsuleCollider>();
            }
        } //if they have one and i don't, remove theirs
        else if (copyingTo.GetComponent<CapsuleCollider>())
        {
            DestroyImmediate(copyingTo.GetComponent<CapsuleCollider>());
        }
    }

    private static void CopySphereColliderAttributes(GameObject copyingFrom, GameObject copyingTo)
    {
        SphereCollider from = copyingFrom.GetComponent<SphereCollider>();
        SphereCollider to = copyingTo.GetComponent<SphereCollider>();
        if (from && to)
        {
            to.isTrigger = from.isTrigger;
            // Assigns the same physic material asset to both colliders.
            to.sharedMaterial = from.sharedMaterial;
            to.center = from.center;
            to.radius = from.radius;
        }
    }

    /// <summary>
    /// Besides the shared settings, copies height and direction, the index of the capsule's axis.
    /// </summary>
    private static void CopyCapsuleColliderAttributes(GameObject copyingFrom, GameObject copyingTo)
    {
        CapsuleCollider from = copyingFrom.GetComponent<CapsuleCollider>();
        CapsuleCollider to = copyingTo.GetComponent<CapsuleCollider>();
        if (from && to)
        {
            to.isTrigger = from.isTrigger;
            to.sharedMaterial = from.sharedMaterial;
            to.center = from.center;
            to.radius = from.radius;
            to.height = from.height;
            to.direction = from.direction;
        }
    }

    /// <summary>
    /// Copies size in place of a radius, along with the shared collider settings.
    /// </summary>
    private static void CopyBoxColliderAttributes(GameObject copyingFrom, GameObject copyingTo)
    {
        BoxCollider from = copyingFrom.GetComponent<BoxCollider>();
        BoxCollider to = copyingTo.GetComponent<BoxCollider>();
        if (from && to)
        {
            to.isTrigger = from.isTrigger;
            to.sharedMaterial = from.sharedMaterial;
            to.center = from.center;
            to.size = from.size;
        }
    }
}
