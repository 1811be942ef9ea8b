using BradaNo.Tools;
using BradaNo.Tools.Logging;
using System.Collections;
using System.Collections.Generic;
using ReorderableArrayExtensions;
using System;
using System.Linq;
using Random = UnityEngine.Random;
using UnityEngine;

/// <summary>
/// Specifies a piece of a DestroyedMesh object.
/// </summary>
public class DestroyedMeshPiece : MonoBehaviour
{
	/// <summary>
	/// Describes how each specific physical pieces fades after hitting an object.
	/// </summary>
	private enum FadeMethod
	{
		/// <summary>
		/// The piece stays where it lands until it is reset.
		/// </summary>
		None,
		FadeAway,
		ShrinkAway,
	}

	[SerializeField]
	private bool useMeshCollider;

	/// <summary>
	/// For getting and setting the mesh that generates the model.
	/// </summary>
	[SerializeField, HideInInspector]
	private MeshFilter meshFilter;

	/// <summary>
	/// Determines the ground shape that a flying piece of mesh physical interacts with.
	/// By default, this is set to a cube whose size is determined by the bounds of the mesh.
	/// </summary>
	[SerializeField, HideInInspector]
	private BoxCollider boxCollider;

	/// <summary>
	/// Alternative to box collider. Presumably more accurate, but more expensive.
	/// </summary>
	[HideInInspector]
	[SerializeField]
	private MeshCollider meshCollider;

	/// <summary>
	/// The local position of this DestroyedMeshPiece when this Monobehaviour was first enabled.
	/// </summary>
	[HideInInspector]
	[SerializeField]
	private Vector3 originalPosition;

	/// <summary>
	/// The local rotation of this DestroyedMeshPiece when this Monobehaviour was first enabled.
	/// </summary>
	[HideInInspector]
	[SerializeField]
	private Quaternion originalRotation;

	/// <summary>
	/// The local scale of this DestroyedMeshPiece when this Monobehaviour was first enabled.
	/// </summary>
	[SerializeField, HideInInspector]
	private Vector3 originalScale;

	/// <summary>
	/// The alpha of the main material when the object is first activated.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	private float originalAlpha;

	/// <summary>
	/// Whether or not the destroyed mesh piece is already activated
	/// </summary>
	[SerializeField]
	[HideInInspector]
	private bool isActivated;

	/// <summary>
	/// Describes how this physical fades after hitting a surface.
	///
	/// Note: FadeAway requires an object with a transparent shader and material. Shrink away uses localScale
	///       to make the object smaller, which can be infamously impactful on performance.
	/// </summary>
	[TooltipAttribute("Note: FadeAway requires a material that uses a transparent shader and exposes a color property. Shrink away annihilates performance because it changes the physical size of the objects.")]
	[SerializeField]
	private FadeMethod fadeMethod = FadeMethod.ShrinkAway;

	[SerializeField, HideInInspector]
	private Renderer _renderer;

	[SerializeField, HideInInspector]
	private Rigidbody _rigidbody;

	/// <summary>
	/// Creates the dynamically generated meshes and their physical bodies.
	/// </summary>
	public void Initialize(DestroyMeshOnImpact.DestroyableMeshData originalMeshData, Mesh mesh, Material material, LayerMask layerMask, PhysicMaterial physicsMaterial = null)
	{
		// Each call adds new components, so this is meant to run once per piece. A second call
		// would try to add the same components again.
		isActivated = false;

		// Disable until activated by the DM Combiner's registration process.
		gameObject.SetActive(false);
		
		// Record its local position, rotation, and scale
		originalPosition = this.transform.localPosition;
		// These are captured before anything moves, and FakeDeactivate restores exactly these
		// local values.
		originalRotation = this.transform.localRotation;
		originalScale = this.transform.localScale;

		// Record original alpha value so that it'll fade back into existence if reset/reused
		originalAlpha = material.color.a;

		// Set the physics layer so that there's no weird interactions
		gameObject.layer = layerMask.GetHighestSetBit();
		
		// Render the dynamically generated mesh
		meshFilter = gameObject.AddComponent<MeshFilter>();
		meshFilter.sharedMesh = mesh;
		_renderer = gameObject.AddComponent<MeshRenderer>();
		_renderer.sharedMaterial = material;
		_renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		_renderer.receiveShadows = false;
		_renderer.useLightProbes = originalMeshData.renderer.useLightProbes;
		
		// Create their physics bodies
		_rigidbody = gameObject.AddComponent<Rigidbody>();
		// The body stays kinematic until Activate, so these values only matter once the piece is
		// launched.
		_rigidbody.mass = 1;
		_rigidbody.drag = 1;
		_rigidbody.angularDrag = 0.6f;

		// Activate the game object so that the initializers don't call GetComponents and
		// throw exceptions.
		_rigidbody.isKinematic = true;

		// In this branch the object is turned off and back on around the collider setup, so it
		// ends up active. In the box branch it stays inactive.
		if (useMeshCollider)
		{
			// Use an inexpensive mesh collider based on its visual model.
			gameObject.SetActive(false);
			meshCollider = gameObject.AddComponent<MeshCollider>();
			meshCollider.sharedMesh = mesh;
			// Unity only lets a non-kinematic Rigidbody use a convex MeshCollider, and Activate
			// makes this body non-kinematic.
			meshCollider.convex = true;
			gameObject.SetActive(true);
			if (physicsMaterial != null)
			{
				meshCollider.sharedMaterial = physicsMaterial;
			}
		}
		else
		{
			// Use a box collider (cheap but often boxy). Designers can update overrides to fit better.
			boxCollider = gameObject.AddComponent<BoxCollider>();
			boxCollider.center = mesh.bounds.center;
			// The box is 40% of the mesh bounds and centered on them. For example, a 2×1×1 mesh
			// gets a 0.8×0.4×0.4 box.
			boxCollider.size = 0.4f * mesh.bounds.size;
			if (physicsMaterial != null)
			{
				boxCollider.sharedMaterial = physicsMaterial;
			}
		}
	}

	/// <summary>
	/// Some destroyable objects destroy more than once per lifetime (e.g. truck and drive thru window).
	/// </summary>
	public void FakeDeactivate()
	{
		// Their physics are independent of its location - stop all movement and collision activity.
		if (!isActivated) { return; } // prevents trying to reset positions while objects are in the air.
		// This runs only after Activate. Making the body kinematic stops all motion before the
		// transform is snapped back.
		isActivated = false;
		_rigidbody.isKinematic = true;
		// ShrinkAway disables the collider, so it is turned back on here for reuse.
		if (boxCollider != null) boxCollider.enabled = true;
		if (meshCollider != null) meshCollider.enabled = true;

		// Snap back unit original local position (it might be hanging in the air)
		this.transform.localPosition = originalPosition;
		this.transform.localRotation = originalRotation;
		this.transform.localScale = originalScale;

		// Only FadeAway changes alpha. ShrinkAway's effect is undone by the scale reset above.
		if (fadeMethod == FadeMethod.FadeAway) _renderer.sharedMaterial.SetAlpha(originalAlpha);
	}

	/// <summary>
	/// Interferes at the last bit to manipulate mesh physics bodies before activating
	/// </summary>
	public void Activate(Vector3 impactorVelocity, Vector3 impactorPosition)
	{
		// don't double activate
		if( isActivated )
			return;
		
		// This is set first so any later call returns at the check above.
		isActivated = true;
		
		// Activate this object, hence its children meshes that they'll register themselves with the
		// dynamic mesh combiner.
		gameObject.SetActive(true);

		// cancel any fade operation that may have already began
		StopAllCoroutines();

		// AddForce
		Vector3 position = this.transform.position + meshFilter.sharedMesh.bounds.center;
		// This is the world-space offset from the impact point to the piece's bounds center.
		Vector3 positionFromCenter = position - impactorPosition;
		Vector3 positionFromCenterNormal = positionFromCenter.normalized;
		// Only the part of the impactor velocity along that offset is kept, and y is then replaced
		// with the impactor's own. With velocity (10,0,0), a piece ahead or behind on x gets
		// (10,0,0), while one straight to the side on z gets zero. If the two points coincide,
		// normalized is zero and so is this term.
		positionFromCenter = (positionFromCenterNormal * Vector3.Dot(impactorVelocity, positionFromCenterNormal));
		positionFromCenter.y = impactorVelocity.y;

		// Pieces of the destroyed visual move independently from their physics body (DynamicMeshCombiner)
		// This is intentional to allow designers the freedom to animate superficial details without
		// affecting physics (eg broken door vs metallic door, the wood splinters might fly before the
		// glass shards fall to the ground). 
		_rigidbody.isKinematic = false;
		// The weights are 0.6 and 0.4 × 1.7 = 0.68. For the piece ahead above, (10,0,0) gives
		// (6,0,0) + (6.8,0,0) = (12.8,0,0).
		_rigidbody.velocity = (impactorVelocity * 0.6f) + (positionFromCenter * 0.4f) * 1.7f;
		// The spin uses a random axis with a magnitude of 0.1–0.9 rad/s.
		_rigidbody.angularVelocity = Random.onUnitSphere * Random.Range( 0.1f, 0.9f );

		switch(fadeMethod)
		{
		case FadeMethod.None:
			// my task here is done >:(
			break;
		case FadeMethod.FadeAway:
			// my task isn't done :D
			StartCoroutine(FadeAway());
			break;
		case FadeMethod.ShrinkAway:
			StartCoroutine(ShrinkAway());
			break;
		default:
			// This is reached only if FadeMethod gains a value not handled above.
			PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", fadeMethod.GetType(), fadeMethod);
			break;
		}
	}

	/// <summary>
	/// Slowly fades the object away by manipulating its material's alpha value.
	///
	/// This requires that its shader be transparent.
	/// This has a high performance cost because it processes each transparent object's alpha at runtime.
	/// </summary>
	private IEnumerator FadeAway()
	{
		// Hang out around
		yield return new WaitForSeconds( 3f + Random.Range(0,2f)); 
		
		// The piece waits 3–5 s, then fades alpha from originalAlpha to zero over 2 s.
		float duration = 2f;
		float timeLeft = duration;
		
		while( timeLeft > 0f )
		{
			// Any non-special yield value waits one frame.
			yield return true;
			
			timeLeft -= Time.deltaTime;
			// The value is clamped so the last frame writes alpha of exactly zero and the loop
			// ends.
			timeLeft = timeLeft < 0f ? 0f : timeLeft;
			
			float alphaFactor = timeLeft / duration;

			// This is a mutator; SetAlpha(...) needs to store a reference to the cloned material to make more lightweight transformations.
			this.GetComponent<Renderer>().material.SetAlpha(alphaFactor * originalAlpha);
		}
	}
	
	/// <summary>
	/// Slowly fades the object away by making its local scale smaller each frame.
	///
	/// Animating this has an infamously high cost on performance.
	/// </summary>
	private IEnumerator ShrinkAway() // designer can ignore :(
	{
		// Hang out around
		yield return new WaitForSeconds( 4.2f + Random.Range(0,2f)); 

		// Supress issues for when we change scale
		GetComponent<Rigidbody>().isKinematic = true;
		// This is whichever collider Initialize added. It is disabled so the shrinking body stops
		// colliding.
		GetComponent<Collider>().enabled = false;
		
		float duration = 0.8f;
		float timeLeft = duration;
		
		while( timeLeft > 0f )
		{
			yield return true;
			
			timeLeft -= Time.deltaTime;
			timeLeft = timeLeft < 0f ? 0f : timeLeft;
			
			// Epsilon keeps the factor above zero, so the final frame leaves the scale at Epsilon
			// times the original rather than exactly zero.
			float scaleFactor = (timeLeft / duration) + Mathf.Epsilon;
			
			transform.localScale = scaleFactor * originalScale;
		}
	}

	/// <summary>
	/// Gets a random conical direction based on its forward direction.
	///
	/// Why not use Random.rotation?
	/// That will be much more expensive and be broader than we desire.
	/// </summary>
	private Quaternion GetRandomInsideCone(float conicAngle)
	{
		// Vector3.forward is based on the projectiles local coordinate system.
		Quaternion randomAxisRotation = Quaternion.AngleAxis(Random.Range(0, conicAngle), Vector3.up);
		// A zero angle gives the identity rotation, so the result is just a yaw of 0 to conicAngle
		// degrees about the up axis.
		Quaternion additiveRotation = Quaternion.AngleAxis(0, Vector3.forward);
		
		// this is an over-the-top commutative multiplication, which is what forward kinematics is
		return additiveRotation * randomAxisRotation;
	}
}
