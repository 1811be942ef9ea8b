using UnityEngine;
using System.Collections;
using BradaNo.Tools.Logging;

/// <summary>
/// A rider's ragdoll: off (kinematic, animated) while he rides, on (physics) when he falls off his bike, tumbling the
/// way he was thrown until he lies still.
/// </summary>
public class RagdollController : MonoBehaviour {
	public enum SpinDirection {
		None,
		Forward,
		Backward
	}

	private const float SettledSpeed = 0.5f;
	private const float MinimumSecondsBeforeSettling = 0.5f;

	[Tooltip("Torque that tumbles the body forward or backward while it falls.")]
	public float spinTorque = 6f;
	public RagdollBones bones = new RagdollBones();
	[Tooltip("The ragdoll's hips: its main rigidbody, that forces are applied to.")]
	public Rigidbody ragdollRootBone;
	public Transform ragdollHead;
	public SkinnedMeshRenderer skinnedMeshRenderer;

	[System.NonSerialized]
	public RRActor associatedActor;

	public bool IsRagdollOn { get; private set; }
	public bool IsAnimating { get; private set; }

	private Rigidbody[] bodies;
	private Collider[] bodyColliders;
	private Animator animator;
	private SpinDirection spinDirection;
	private bool settleWhenStill;
	private float momentAnimationStarted;

	void Awake() {
		RRInitialize();
	}

	public void RRInitialize() {
		bodies = GetComponentsInChildren<Rigidbody>(true);
		bodyColliders = ragdollRootBone != null ? ragdollRootBone.GetComponentsInChildren<Collider>(true) : new Collider[0];
		animator = GetComponent<Animator>();
		if (ragdollRootBone == null) {
			PDLogger.LogWarning(this, "Asset-This ragdoll has no root bone assigned.");
		}
		SetPhysics(false);
	}

	/// <summary>
	/// Turn the ragdoll on (physics takes the body over) or off, after the given delay.
	/// </summary>
	public void ToggleRagdoll(bool ragdollOn, float delay) {
		StopAllCoroutines();
		if (delay > 0f) {
			StartCoroutine(ToggleRagdollAfterDelay(ragdollOn, delay));
		}
		else {
			SetRagdoll(ragdollOn);
		}
	}

	/// <summary>
	/// Tumble the body in the given direction while it falls, until it lies still.
	/// </summary>
	public void AnimateRagdollUntilSettled(SpinDirection spinDirection) {
		StartAnimating(spinDirection, true);
	}

	/// <summary>
	/// Tumble the body until it is told to stop (the ragdoll is turned off or deactuated), e.g. while it is dragged away.
	/// </summary>
	public void AnimateUntilToldToStop(SpinDirection spinDirection) {
		StartAnimating(spinDirection, false);
	}

	public void ApplyGettingShotForceToBody(Vector3 positionOfAttacker, float force) {
		if (ragdollRootBone == null) {
			return;
		}
		Vector3 away = ragdollRootBone.position - positionOfAttacker;
		away.y = Mathf.Max(away.y, 0f);
		ragdollRootBone.AddForce(away.normalized * force, ForceMode.Impulse);
	}

	public void RRDeactuateRagdollController() {
		StopAllCoroutines();
		IsAnimating = false;
		SetRagdoll(false);
	}

	public void RRTeardown() {
		RRDeactuateRagdollController();
		associatedActor = null;
	}

	// A pooled ragdoll goes back to the pool switched off.
	void OnDisable() {
		RRDeactuateRagdollController();
	}

	void FixedUpdate() {
		if (!IsAnimating || !IsRagdollOn || ragdollRootBone == null) {
			return;
		}
		if (settleWhenStill && Time.time > momentAnimationStarted + MinimumSecondsBeforeSettling
			&& ragdollRootBone.velocity.magnitude < SettledSpeed) {
			IsAnimating = false;
			return;
		}
		if (spinDirection != SpinDirection.None) {
			Vector3 axis = associatedActor != null ? associatedActor.VehicleTransform.right : transform.right;
			float sign = spinDirection == SpinDirection.Forward ? 1f : -1f;
			ragdollRootBone.AddTorque(axis * sign * spinTorque, ForceMode.Acceleration);
		}
	}

	private IEnumerator ToggleRagdollAfterDelay(bool ragdollOn, float delay) {
		yield return new WaitForSeconds(delay);
		SetRagdoll(ragdollOn);
	}

	private void StartAnimating(SpinDirection spinDirection, bool settleWhenStill) {
		this.spinDirection = spinDirection;
		this.settleWhenStill = settleWhenStill;
		momentAnimationStarted = Time.time;
		IsAnimating = true;
	}

	private void SetRagdoll(bool ragdollOn) {
		if (ragdollOn == IsRagdollOn) {
			return;
		}
		if (!ragdollOn) {
			IsAnimating = false;
		}
		if (IsStandInForOptimizedRider) {
			TakeOverFromRider(ragdollOn);
		}
		SetPhysics(ragdollOn);

		// The body flies on with the speed the rider had on his bike.
		if (ragdollOn && associatedActor != null && associatedActor.Bike != null && associatedActor.Bike.Rigidbody != null) {
			Vector3 bikeVelocity = associatedActor.Bike.Rigidbody.velocity;
			foreach (Rigidbody body in bodies) {
				body.velocity = bikeVelocity;
			}
		}
	}

	// A generic ragdoll from the spawn pool falls in place of a rider who has none of his own.
	private bool IsStandInForOptimizedRider {
		get {
			return associatedActor != null && associatedActor.RiderAttributes != null
				&& associatedActor.RiderAttributes.DEBUG_IsOptimized && associatedActor.RiderAttributes.gameObject != gameObject;
		}
	}

	private void TakeOverFromRider(bool ragdollOn) {
		RRRiderAttributes rider = associatedActor.RiderAttributes;
		if (ragdollOn) {
			transform.position = rider.transform.position;
			transform.rotation = rider.transform.rotation;
			if (associatedActor.helmet != null && bones.head != null) {
				associatedActor.helmet.transform.SetParent(bones.head);
				associatedActor.helmet.transform.localPosition = Vector3.zero;
				associatedActor.helmet.transform.localRotation = Quaternion.identity;
			}
		}
		if (rider.bodyMeshRenderer != null) {
			rider.bodyMeshRenderer.enabled = !ragdollOn;
		}
		if (skinnedMeshRenderer != null) {
			skinnedMeshRenderer.enabled = ragdollOn;
		}
	}

	private void SetPhysics(bool ragdollOn) {
		IsRagdollOn = ragdollOn;
		if (animator != null) {
			animator.enabled = !ragdollOn;
		}
		if (bodies != null) {
			foreach (Rigidbody body in bodies) {
				body.isKinematic = !ragdollOn;
			}
		}
		if (bodyColliders != null) {
			foreach (Collider bodyCollider in bodyColliders) {
				bodyCollider.enabled = ragdollOn;
			}
		}
	}
}
