/*
 * Attaches and detaches a rope between an actor's bike and the scene, toggling on each JumpJets
 * press. In fake mode, the rope is pinned to the nearest attach point and drawn by a two-point
 * LineRenderer, and FixedUpdate pulls the bike toward that point. In dynamic mode, the
 * start-to-end distance is recorded when the rope is created, and FixedUpdate pulls the bike back
 * only when it strays farther than that. The flags fakeRopeActive, fakeRopeSetup and ropeCreated
 * decide which of these paths run each frame.
 */
using UnityEngine;

public class QuickRopesTestScript2 : MonoBehaviour
{
    public bool useFakeRope = true;

    public GameObject ropeHangPoint;
    public Transform[] fakeRopeAttachPoints;

    /// <summary>
    /// With the defaults, a bike 20 units from the point gets min(20/40, 1) * 10 = 5 units/s² of
    /// acceleration; from 40 units outward it stays capped at 10.
    /// </summary>
    public float MaxFakeRopePullForce = 10f;
    /// <summary>
    /// Acceleration per unit of overstretch: with the default, 0.2 units past the created length
    /// gives 0.2 * 25 = 5 units/s².
    /// </summary>
    public float ropeTautForceMultiplier = 25f;
    public float ropePullForceMultiplier = 35f;
    public float FakeRopeLengthForMaxPullForce = 40f;

    public float RetractVelocity = 12f;

    public GameObject ropeStartPoint;
    public GameObject ropeEndPoint;

    Vector3 currentFakeRopeAttachPoint;
    LineRenderer fakeRopeLineRenderer;
    public Material fakeRopeMaterial;
    public bool fakeRopeActive = false;
    /// <summary>
    /// Stays true after the first attach, so the LineRenderer is added only once and later attaches
    /// just re-enable it.
    /// </summary>
    public bool fakeRopeSetup = false;

    public GameObject swingingCube;

    public RRActor actorToAttach;

    float ropeLengthOnCreate;
    bool ropeCreated = false;

    private void Update()
    {
        if (Input.GetKeyDown (KeyCode.F))
        {
            NewDynamicRopeOnCube();
        }

        if (Input.GetKey (KeyCode.G))
        {
        }
        if (Input.GetKey (KeyCode.H))
        {
        }

        // The same press toggles the rope: it attaches if none is active and detaches otherwise.
        if (actorToAttach.ActorController.JumpJets.Pressed)
        {
            if (useFakeRope)
            {
                if (fakeRopeActive == false)
                {
                    NewFakeRopeOnActor();
                }
                else
                {
                    DetachFakeRopeFromActor();
                }
            }
            else
            {
                if (ropeCreated == false)
                {
                    NewDynamicRopeOnActor();
                }
                else
                {
                    // Cleared here so FixedUpdate stops calling PullRopeTaut from the next physics
                    // step.
                    ropeCreated = false;
                    DetachRopeFromActor();
                }
            }
        }

        if (fakeRopeActive)
        {
            UpdateFakeRopeLineRenderer();
        }
    }

    private void FixedUpdate()
    {
        if (fakeRopeActive)
        {
            UpdateFakeRopeLineRenderer();

            PullActorTowardFakeRope();
        }

        if (ropeCreated)
        {
            PullRopeTaut();
        }
    }

    void PullActorTowardRope()
    {
        var vec = actorToAttach.VehicleTransform.position - currentFakeRopeAttachPoint;

        // Constant acceleration toward the point, whatever the distance.
        actorToAttach.Bike.Rigidbody.AddForce(-vec.normalized * ropePullForceMultiplier, ForceMode.Acceleration);
    }

    void PullActorTowardFakeRope()
    {
        var vec = actorToAttach.VehicleTransform.position - currentFakeRopeAttachPoint;

        float dist = vec.magnitude;

        // Acceleration mode ignores the bike's mass, so the pull scales only with distance, up to
        // the cap.
        actorToAttach.Bike.Rigidbody.AddForce(-vec.normalized * Mathf.Min(dist / FakeRopeLengthForMaxPullForce, 1) * MaxFakeRopePullForce, ForceMode.Acceleration);
    }

    void RetractRope()
    {
    }

    void PullRopeTaut ()
    {
        var vec = actorToAttach.VehicleTransform.position - ropeStartPoint.transform.position;

        float dist = vec.magnitude;

        // A slack rope applies no force; only stretching beyond the created length pulls back,
        // like a one-sided spring.
        if (dist > ropeLengthOnCreate)
        {
            float overBy = dist - ropeLengthOnCreate;

            actorToAttach.Bike.Rigidbody.AddForce(-vec.normalized * overBy * ropeTautForceMultiplier, ForceMode.Acceleration);
        }
    }

    void UpdateFakeRopeLineRenderer ()
    {
        fakeRopeLineRenderer.SetPosition(0, actorToAttach.VehicleTransform.position);
        fakeRopeLineRenderer.SetPosition(1, currentFakeRopeAttachPoint);
    }

    void NewDynamicRopeOnActor ()
    {
        ropeEndPoint.transform.position = actorToAttach.VehicleTransform.position + new Vector3(0, 0.3f, 0);

        // Recorded once at creation; PullRopeTaut later compares against this length every physics
        // step.
        ropeLengthOnCreate = (ropeStartPoint.transform.position - ropeEndPoint.transform.position).magnitude;

        ropeCreated = true;
    }

    void NewFakeRopeOnActor ()
    {
        fakeRopeActive = true;
        // Stored as a Vector3 copy, so the anchor stays fixed even if that attach point's
        // transform later moves.
        currentFakeRopeAttachPoint = GetClosestAttachPointForFakeRope();

        if (!fakeRopeSetup)
        {
            fakeRopeSetup = true;

            fakeRopeLineRenderer = gameObject.AddComponent<LineRenderer>();
            fakeRopeLineRenderer.SetWidth(0.04f, 0.04f);
            fakeRopeLineRenderer.material = fakeRopeMaterial;
            fakeRopeLineRenderer.SetVertexCount(2);
            fakeRopeLineRenderer.SetPosition(0, actorToAttach.VehicleTransform.position);
            fakeRopeLineRenderer.SetPosition(1, currentFakeRopeAttachPoint);
        }
        else
        {
            fakeRopeLineRenderer.enabled = true;
        }
    }

    Vector3 GetClosestAttachPointForFakeRope ()
    {
        // Squared distances are compared against this sentinel, so points about 1000 units away or
        // farther are never chosen, and with no qualifying point the method returns Vector3.zero.
        float dist = 999999;

        Vector3 closestPoint = new Vector3();

        for (int i = 0; i < fakeRopeAttachPoints.Length; i++)
        {
            // Strict less-than keeps the earlier point when two are equally close.
            if ((fakeRopeAttachPoints[i].position - actorToAttach.VehicleTransform.position).sqrMagnitude < dist)
            {
                dist = (fakeRopeAttachPoints[i].position - actorToAttach.VehicleTransform.position).sqrMagnitude;

                closestPoint = fakeRopeAttachPoints[i].position;
            }
        }

        return closestPoint;
    }

    void DetachFakeRopeFromActor ()
    {
        fakeRopeActive = false;

        // The renderer is only disabled, so the next attach can re-enable it.
        fakeRopeLineRenderer.enabled = false;
    }

    void DetachRopeFromActor ()
    {
    }

    void NewJointOnActor ()
    {
        var joint = ropeHangPoint.AddComponent<ConfigurableJoint>();

        joint.connectedBody = actorToAttach.Bike.Rigidbody;

        joint.xMotion = ConfigurableJointMotion.Locked;
        joint.yMotion = ConfigurableJointMotion.Locked;
        joint.zMotion = ConfigurableJointMotion.Locked;
    }

    void NewDynamicRopeOnCube ()
    {
        // Only moves the end point 0.3 units above the cube; it does not record a length or set
        // ropeCreated.
        ropeEndPoint.transform.position = swingingCube.transform.position + new Vector3(0, 0.3f, 0);
    }
}
