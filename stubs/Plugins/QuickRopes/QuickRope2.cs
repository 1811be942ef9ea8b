// Stand-in for the QuickRopes asset's QuickRope2 (with BasicRopeTypes and RopeColliderType): a rope of rigidbody
// joints laid from a start point to an end point. Each fixed step it keeps neighbouring joints no farther apart
// than the joint spacing (a link whose pull exceeds the break force breaks for good), holds its ends at the two
// points and carries the objects attached to its joints.
using System.Collections.Generic;
using UnityEngine;

public enum BasicRopeTypes
{
    Junked
}

public enum RopeColliderType
{
    None,
    StandardCapsule
}

public class QuickRope2 : MonoBehaviour
{
    private struct Attachment
    {
        public GameObject go;
        public int jointIndex;
        public Vector3 offset;
    }

    public GameObject startPoint;
    public GameObject endPoint;
    public BasicRopeTypes ropeType;
    public RopeColliderType colliderType;
    public float jointSpacing;
    public float ropeWidth;
    public float jointBreakForce;
    public PhysicMaterial physicMaterial;
    /* Passes of the spacing constraint each fixed step. */
    public int constraintIterations = 1;
    /* Whether the first and last joints stay at the start and end points. */
    public bool constrainEnds;

    public List<GameObject> Joints = new List<GameObject>();

    private readonly List<Attachment> attachments = new List<Attachment>();
    private readonly List<Vector3> lastPositions = new List<Vector3>();
    private readonly HashSet<int> brokenLinks = new HashSet<int>();

    public static QuickRope2 CreateNewRope(GameObject startPoint, GameObject endPoint, BasicRopeTypes ropeType, float jointSpacing,
        RopeColliderType colliderType, float ropeWidth, float jointMass, float jointDrag, int constraintIterations, bool constrainEnds,
        float jointBreakForce, PhysicMaterial physicMaterial)
    {
        GameObject ropeObject = new GameObject("QuickRope");
        ropeObject.layer = startPoint.layer;
        QuickRope2 rope = ropeObject.AddComponent<QuickRope2>();
        rope.startPoint = startPoint;
        rope.endPoint = endPoint;
        rope.ropeType = ropeType;
        rope.colliderType = colliderType;
        rope.jointSpacing = jointSpacing;
        rope.ropeWidth = ropeWidth;
        rope.jointBreakForce = jointBreakForce;
        rope.physicMaterial = physicMaterial;
        rope.constraintIterations = Mathf.Max(1, constraintIterations);
        rope.constrainEnds = constrainEnds;

        Vector3 start = startPoint.transform.position;
        Vector3 span = endPoint.transform.position - start;
        int links = jointSpacing > 0f ? Mathf.Max(1, Mathf.RoundToInt(span.magnitude / jointSpacing)) : 1;
        Quaternion alongRope = RotationFromUp(span);
        for (int i = 0; i <= links; i++)
        {
            GameObject joint = new GameObject("Joint_" + i);
            joint.layer = ropeObject.layer;
            joint.transform.SetParent(ropeObject.transform);
            joint.transform.position = start + span * ((float)i / links);
            joint.transform.rotation = alongRope;
            Rigidbody body = joint.AddComponent<Rigidbody>();
            body.mass = jointMass;
            body.drag = jointDrag;
            if (colliderType == RopeColliderType.StandardCapsule)
            {
                CapsuleCollider capsule = joint.AddComponent<CapsuleCollider>();
                capsule.radius = ropeWidth * 0.5f;
                capsule.height = jointSpacing + ropeWidth;
                capsule.sharedMaterial = physicMaterial;
            }
            rope.Joints.Add(joint);
            rope.lastPositions.Add(joint.transform.position);
        }
        return rope;
    }

    /* The object moves with the joint from then on; moveToJoint puts it on the joint, else it keeps its offset. */
    public void AttachObject(GameObject obj, int jointIndex, bool moveToJoint)
    {
        Vector3 jointPosition = Joints[jointIndex].transform.position;
        Attachment attachment = new Attachment { go = obj, jointIndex = jointIndex };
        attachment.offset = moveToJoint ? Vector3.zero : obj.transform.position - jointPosition;
        obj.transform.position = jointPosition + attachment.offset;
        attachments.Add(attachment);
    }

    private void FixedUpdate()
    {
        int count = Joints.Count;
        if (count == 0)
        {
            return;
        }
        Vector3[] positions = new Vector3[count];
        bool[] pinned = new bool[count];
        for (int i = 0; i < count; i++)
        {
            positions[i] = Joints[i].transform.position;
        }
        if (constrainEnds)
        {
            Pin(startPoint, 0, positions, pinned);
            Pin(endPoint, count - 1, positions, pinned);
        }
        for (int pass = 0; pass < constraintIterations; pass++)
        {
            for (int i = 0; i + 1 < count; i++)
            {
                Vector3 link = positions[i + 1] - positions[i];
                float length = link.magnitude;
                if (length <= jointSpacing || length < 1e-6f || (pinned[i] && pinned[i + 1]) || brokenLinks.Contains(i))
                {
                    continue;
                }
                if (pass == 0 && IsOverBreakForce(i, length - jointSpacing))
                {
                    brokenLinks.Add(i);
                    continue;
                }
                Vector3 correction = link * ((length - jointSpacing) / length);
                if (pinned[i])
                {
                    positions[i + 1] -= correction;
                }
                else if (pinned[i + 1])
                {
                    positions[i] += correction;
                }
                else
                {
                    positions[i] += correction * 0.5f;
                    positions[i + 1] -= correction * 0.5f;
                }
            }
        }
        for (int i = 0; i < count; i++)
        {
            Joints[i].transform.position = positions[i];
            Rigidbody body = Joints[i].GetComponent<Rigidbody>();
            if (body != null && Time.fixedDeltaTime > 0f)
            {
                body.velocity = (positions[i] - lastPositions[i]) / Time.fixedDeltaTime;
            }
            lastPositions[i] = positions[i];
        }
        for (int a = attachments.Count - 1; a >= 0; a--)
        {
            if (attachments[a].go == null)
            {
                attachments.RemoveAt(a);
                continue;
            }
            attachments[a].go.transform.position = positions[attachments[a].jointIndex] + attachments[a].offset;
        }
    }

    /* The force that pulls the link's joints back together, taken as the lighter joint's mass times the
       acceleration that closes the stretch within one fixed step. */
    private bool IsOverBreakForce(int link, float stretch)
    {
        if (jointBreakForce <= 0f || Time.fixedDeltaTime <= 0f)
        {
            return false;
        }
        Rigidbody first = Joints[link].GetComponent<Rigidbody>();
        Rigidbody second = Joints[link + 1].GetComponent<Rigidbody>();
        float mass = Mathf.Min(first != null ? first.mass : 0f, second != null ? second.mass : 0f);
        return mass * stretch / (Time.fixedDeltaTime * Time.fixedDeltaTime) > jointBreakForce;
    }

    private static void Pin(GameObject point, int index, Vector3[] positions, bool[] pinned)
    {
        if (point != null)
        {
            positions[index] = point.transform.position;
            pinned[index] = true;
        }
    }

    /* The rotation that turns the joint's up axis (a capsule's length) along the rope. */
    private static Quaternion RotationFromUp(Vector3 direction)
    {
        Vector3 axis = Vector3.Cross(Vector3.up, direction);
        if (axis.sqrMagnitude < 1e-10f)
        {
            return Vector3.Dot(Vector3.up, direction) < 0f ? Quaternion.AngleAxis(180f, Vector3.right) : Quaternion.identity;
        }
        float angle = Mathf.Acos(Mathf.Clamp(Vector3.Dot(Vector3.up, direction.normalized), -1f, 1f)) * Mathf.Rad2Deg;
        return Quaternion.AngleAxis(angle, axis);
    }
}
