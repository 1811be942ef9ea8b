using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;

/// <summary>
/// Swaps a hit object's meshes for pooled shattered copies from DestroyedMeshCreator. Each copy
/// returns to the pool after DelayBeforeDisablingPieces seconds.
/// </summary>
public class DestroyMeshOnImpact : MonoBehaviour
{
	#region Serialized Fields
	[SerializeField]
	private GameObject gameObjectToDetonate;
	
	[Tooltip("This prefab will be instantiated when this object is shattered. We'll put particle effects here, for instance.")]
	[SerializeField]
	private GameObject shatterEffectsPrefab;
	[SerializeField]
	[Tooltip("Our shatterEffectsPrefab will be instantiated here when this object is shattered.")]
	private Transform shatterEffectsPrefabCreatePoint;
	
	[SerializeField]
	[Tooltip("If a player-controlled actor hits this object, his camera should shake when it explodes")]
	private bool shakePlayerCameraOnDetonate = true;
	
	[Tooltip("Max size of object pool for this object type")]
	[SerializeField]
	private int maxObjectPoolSize = 4;
	[SerializeField]
	[Tooltip("Starting size of object pool for this object type")]
	private int startingObjectPoolSize = 4;
	#endregion
	
	#region Private Fields
	private Vector3 impactVelocity;
	
	private bool hasExploded = false;
	#endregion
	
	#region Constants
	private const float DelayBeforeDisablingPieces = 3.0f;
	private const float CameraShakeAmount = 0.07f;
	#endregion
	
	#region Static Fields
	/// <summary>
	/// Static, so it is shared by every instance. Entries are appended in activation order; the
	/// oldest per mesh is found by the lowest remaining timer.
	/// </summary>
	private static List<ActiveDestroyedMesh> activeDestroyedMeshes = new List<ActiveDestroyedMesh>();
	#endregion
	
	/// <summary>
	/// Holds only instances that had a target at Awake; the capacity of 50 just presizes the list.
	/// </summary>
	private static List<DestroyMeshOnImpact> instances = new List<DestroyMeshOnImpact>(50);
	
	private void Awake()
	{
		// Without a target, the instance is never added to Instances.
		if(gameObjectToDetonate == null)
		{
			PDLogger.LogError(this, "Asset-No destruction target has been assigned: " + name);
			return;
		}
		instances.Add(this);
	}
	
	
	private void OnDestroy()
	{
		// ignore if we're quitting the game anyway
		if(RROverseer.IsApplicationQuitting)
		{
			return;
		}
		
		// Skipped during quit, leaving the static list as it is.
		instances.Remove(this);
	}
	
	/// <summary>
	/// The list is static, so this returns every active shattered piece, including ones started by
	/// other instances.
	/// </summary>
	private void OnDisable()
	{
		// when the scene is ending we can just ignore doing any of this stuff
		if(RROverseer.IsSceneEnding)
		{
			return;
		}
		
		// loop backwords (so can remove from the list if necessary)
		for(int i = activeDestroyedMeshes.Count - 1; i >= 0; i--)
		{
			// return ourselves to the pool here if need be
			ReturnDestroyedMeshToPool(activeDestroyedMeshes[i]);
		}
	}
	
	private void OnTriggerEnter(Collider other)
	{
		Rigidbody attachedRb = null;
		// For vehicles, the rigidbody comes from RRCarReferences, since the hit collider may not
		// carry one; other colliders must carry their own.
		if(other.GetComponent<TAGVehicle>() != null)
		{
			RRCarReferences carRefs = other.GetComponent<RRCarReferences>();
			if(carRefs != null)
			{
				attachedRb = carRefs.Rigidbody;
			}
		}
		else
		{
			attachedRb = other.GetComponent<Rigidbody>();
		}
		
		// Hits without a rigidbody or with a kinematic one are ignored entirely: no shatter and no
		// impact effect.
		if(attachedRb != null && !attachedRb.isKinematic)
		{
			impactVelocity = attachedRb.velocity;
			// Shatters at most once per instance; hasExploded is never reset in this class.
			if(!hasExploded)
			{
				hasExploded = true;
				DestroyOurDestructable(other, attachedRb);
			}
			else
			{
				PDLogger.LogWarning(this, "This object has exploded before. It shouldn't be possible to re-trigger it.");
			}
			
			// The impact effect fires on every qualifying hit, not just the first, and only when
			// both colliders carry a TAGSubstance.
			TAGSubstance attackSubstance = GetComponent<TAGSubstance>();
			
			if(attackSubstance == null)
			{
				return;
			}
			
			TAGSubstance impactSubstance = other.GetComponent<TAGSubstance>();
			
			if(impactSubstance == null)
			{
				return;
			}
			
			Manager<ImpactEffectsManager>.Instance.CreateImpactEffect(impactSubstance, attackSubstance, transform, transform.position, transform.rotation);
		}
	}
	
	public static ReadOnlyCollection<DestroyMeshOnImpact> Instances
	{
		get { return instances.AsReadOnly(); }
	}
	
	/// <summary>
	/// Meshes that are eligible to be destroyed/exploded when they're hit. Usually this is → 
	/// all of the meshes that we found in this object and the objects below it in the hierarchy.  
	/// However if they're part of a lodgroup and the first LOD renderer, then we don't count those - they will
	/// be disabled and then re-enabled when this object does its exploding thing (so we don't destroy any
	/// pieces visually that are needed).
	/// </summary>
	public ReadOnlyCollection<DestroyableMeshData> DestroyableMeshes { get; private set; }
	
	/// <summary>
	/// Until this runs, DestroyableMeshes is null, and a hit only disables the collider and LOD
	/// renderers.
	/// </summary>
	public void BuildMeshArray()
	{
		MeshFilter[] meshes = gameObjectToDetonate.GetComponentsInChildren<MeshFilter>();
		List<DestroyableMeshData> list = new List<DestroyableMeshData>();
		for(int i = 0; i < meshes.Length; i++)
		{
			MeshRenderer meshRend = meshes[i].GetComponent<MeshRenderer>();
			if(meshRend != null)
			{
				bool found = false;
				
				LODGroup lodGroup = meshRend.GetComponentInParent<LODGroup>();
				if(lodGroup != null)
				{
					LOD[] lods = lodGroup.GetLODs();
					// A renderer listed in both LOD0 and LOD1 is still skipped, because only
					// levels 1 and up are checked.
					for(int l = 1; l < lods.Length && !found; l++) // skip 0
					{
						found = lods[l].renderers.Contains(meshRend);
					}
				}
				
				// if we found a renderer in any of the lods (render ignores l == 0), then lets skip it right here
				if(found)
				{
					continue;
				}
				
				// if we're part of the static batching system, then log an error and skip it
				if(meshRend.isPartOfStaticBatch)
				{
					PDLogger.LogError(meshes[i], "Asset-" + typeof(DestroyMeshOnImpact) + " does not work with objects marked for static batching: " + meshes[i].name);
					continue;
				}
			}
			
			// MeshFilters with no MeshRenderer skip both the LOD and static-batch checks and can
			// still be listed.
			Mesh mesh = meshes[i].sharedMesh;
			// Two filters sharing one mesh yield a single entry; only the first filter's renderer
			// and object are recorded.
			if(mesh != null && !list.Any( (md) => (md.mesh == mesh) )) // we only want to store unique meshes
			{
				Renderer rend = meshes[i].GetComponent<Renderer>();
				GameObject go = meshes[i].gameObject;
				list.Add(new DestroyableMeshData(mesh, rend, go, maxObjectPoolSize, startingObjectPoolSize));
			}
		}
		
		DestroyableMeshes = list.AsReadOnly();
		
		if(DestroyableMeshes.Count == 0)
		{
			PDLogger.LogWarning(this, "Asset-There are no destroyable meshes on target object: " + gameObjectToDetonate.name);	
		}
	}
	
	private void DestroyOurDestructable(Collider other, Rigidbody otherRigidbody)
	{
		if(shatterEffectsPrefab != null)
		{
			if(shatterEffectsPrefabCreatePoint != null)
			{
				Instantiate(shatterEffectsPrefab, shatterEffectsPrefabCreatePoint.position, shatterEffectsPrefabCreatePoint.rotation);
			}
			else
			{
				PDLogger.LogWarning(this, "No transform point setup to create our shatterable particle effect.");
			}
		}
		
		if(shakePlayerCameraOnDetonate)
		{
			MakePlayerCameraShake(other, impactVelocity);
		}
		
		// turn off our regular root collider
		GetComponent<Collider>().enabled = false;
		
		// turn off renderer for LOD group, if we have one
		LODGroup lodGroup = GetComponent<LODGroup>();
		// With an LODGroup on this object, every child renderer is hidden, not only the
		// destroyable ones.
		if(lodGroup != null)
		{
			lodGroup.enabled = false;
		
			// turn off renderers
			Renderer[] charRenderers = GetComponentsInChildren<Renderer>();
			for(int i = 0; i < charRenderers.Length; i++)
			{
				charRenderers[i].enabled = false;
			}
		}
		
		if(DestroyableMeshes == null)
		{
			return;
		}
		
		// turn off all of our renderers in this object, and child objects
		for(int i = 0; i < DestroyableMeshes.Count; i++)
		{
			DestroyableMeshes[i].renderer.enabled = false;
		}
		
		for(int i = 0; i < DestroyableMeshes.Count; i++)
		{
			// grab the mesh to destroy
			Mesh originalMesh = DestroyableMeshes[i].mesh;
			
			// try to get a destroyed mesh that isn't already destroyed (and so in use) and so isn't in use by others
			DestroyedMesh container = DestroyedMeshCreator.Instance.GetDestroyedMeshContainer(originalMesh);
			// Null means this mesh's pool is exhausted, so the oldest active piece of the same
			// mesh is recycled.
			if(container == null)
			{
				// failed, so get the oldest destroyed mesh that's still in use and reset it, then try to pull it off the shelf
				// it shouldn't be null; and it should only fail the first time
				ActiveDestroyedMesh oldestDestroyedMesh = GetOldestDestroyedMesh(originalMesh);
				if(oldestDestroyedMesh == null)
				{
					// get out if we're out of options
					continue;
				}
				
				// Stops its countdown first so that coroutine can't return the piece again after
				// it is reused.
				if(oldestDestroyedMesh.destroyMeshOnImpactScript != null && oldestDestroyedMesh.returnCoroutine != null)
				{
					oldestDestroyedMesh.destroyMeshOnImpactScript.StopCoroutine(oldestDestroyedMesh.returnCoroutine);
				}
				
				// reset the oldest piece
				ReturnDestroyedMeshToPool(oldestDestroyedMesh);
				activeDestroyedMeshes.Remove(oldestDestroyedMesh);
				
				// try to get the destroyed container again ... we failed last time but hopefully this time it will succeed
				container = DestroyedMeshCreator.Instance.GetDestroyedMeshContainer(originalMesh);
				if(container == null)
				{
					// maybe out of pool items and we have none to reset, so just ignore this piece if that's the case (or something else is wrong)
					continue;
				}
			}
					
			// move the destroyable mesh container to the position of this object
			container.transform.position = transform.position;
			container.transform.rotation = transform.rotation;
			
			// oddly, this isn't actually always the same as the renderer's transform scale
			Vector3 childScale = container.transform.localScale;
			Vector3 parentScale = transform.localScale;
			float threshold = 0.1f;
			// Scale is copied only when some axis differs by more than 10%: a container at 1.05
			// against a parent at 1.0 is kept, 1.2 is replaced.
			if(Mathf.Abs(1 - childScale.x / parentScale.x) > threshold
			   || Mathf.Abs(1 - childScale.y / parentScale.y) > threshold
			   || Mathf.Abs(1 - childScale.z / parentScale.z) > threshold)
			{
				container.transform.localScale = transform.localScale;
			}
			
			// place our new shattered mesh here
			container.Activate(impactVelocity, other.transform.position);
			
			// The timer starts at 3 s and counts down, so a lower remaining value means an older
			// piece.
			ActiveDestroyedMesh destroyedMeshContainer = new ActiveDestroyedMesh(originalMesh, container, DelayBeforeDisablingPieces, this);
			
			// add us to the end of the list
			activeDestroyedMeshes.Add(destroyedMeshContainer);
			
			// start us timing before we return this piece to active circulation if necessary (we have a maximum pool size)
			destroyedMeshContainer.returnCoroutine = StartCoroutine(ReturnDestroyedMeshToPoolCoroutine(destroyedMeshContainer));
		}
	}
	
	/// <summary>
	/// look through our list and get the oldest existent piece; this will be the first one returned / first one we can swap with
	/// </summary>
	/// <param name="originalMesh">The mesh that we're looking to find destroyed meshes for to swap out.</param>
	private ActiveDestroyedMesh GetOldestDestroyedMesh(Mesh originalMesh)
	{
		// Returns null when no active piece uses this mesh; the caller then skips the mesh.
		ActiveDestroyedMesh oldestDestroyedMesh = null;
		for(int i = 0; i < activeDestroyedMeshes.Count; i++)
		{
			ActiveDestroyedMesh currentDestroyedMesh = activeDestroyedMeshes[i];
			if(currentDestroyedMesh.originalMesh == originalMesh)
			{
				if(oldestDestroyedMesh == null)
				{
					oldestDestroyedMesh = currentDestroyedMesh;
				}
				else if(oldestDestroyedMesh.timer > currentDestroyedMesh.timer)
				{
					oldestDestroyedMesh = currentDestroyedMesh;
				}
			}
		}
		return oldestDestroyedMesh;
	}
	
	private void MakePlayerCameraShake(Collider impactingCollider, Vector3 impactVelocity)
	{
		// Only player actors shake, and only when the hitting collider carries
		// RRActorUnchangingElements.
		RRActorUnchangingElements actorUnchanging = impactingCollider.GetComponent<RRActorUnchangingElements>();
		if(actorUnchanging != null)
		{
			RRActor actor = actorUnchanging.actor;
			if(actor.IsPlayer)
			{
				RRCamera rrCamera = actor.AssociatedPlayer.rrCamera;
				if(rrCamera != null)
				{
					CameraShakeScriptNoCoroutines shakeScript = rrCamera.CameraShake;
					if(shakeScript != null)
					{
						shakeScript.DoShakeSimple(5, Vector3.one, CameraShakeAmount, 67.3f, 0.4f);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// One live shattered piece: the mesh it replaces, its countdown, and the coroutine that will
	/// return it.
	/// </summary>
	private class ActiveDestroyedMesh
	{
		public readonly Mesh originalMesh;
		public readonly DestroyedMesh destroyedMesh;
		public float timer;
		
		public DestroyMeshOnImpact destroyMeshOnImpactScript;
		public Coroutine returnCoroutine;
		
		public ActiveDestroyedMesh(Mesh originalMesh, DestroyedMesh destroyedMesh, float timer, DestroyMeshOnImpact thisScript)
		{
			this.originalMesh = originalMesh;
			this.destroyedMesh = destroyedMesh;
			this.timer = timer;
			destroyMeshOnImpactScript = thisScript;
		}
	}
	
	public class DestroyableMeshData
	{
		public readonly Mesh mesh;
		public readonly Renderer renderer;
		public readonly GameObject gameObject;
		/// <summary>
		/// These defaults of 4 apply only through the three-argument constructor; BuildMeshArray
		/// passes the serialized sizes.
		/// </summary>
		public readonly int maxObjectPoolSize = 4;
		public readonly int startingObjectPoolSize = 4;
		
		public DestroyableMeshData(Mesh mesh, Renderer renderer, GameObject gameObject)
		{
			this.mesh = mesh;
			this.renderer = renderer;
			this.gameObject = gameObject;
		}
		
		public DestroyableMeshData(Mesh mesh, Renderer renderer, GameObject gameObject, int maxObjectPoolSize, int startingObjectPoolSize)
		{
			this.mesh = mesh;
			this.renderer = renderer;
			this.gameObject = gameObject;
			this.maxObjectPoolSize = maxObjectPoolSize;
			this.startingObjectPoolSize = startingObjectPoolSize;
		}
	}
	
	private IEnumerator ReturnDestroyedMeshToPoolCoroutine(ActiveDestroyedMesh thisDestroyedMesh)
	{
		// Counts down in scaled time, so with timeScale 0 pieces never return.
		while(thisDestroyedMesh.timer > 0)
		{
			yield return null;
			thisDestroyedMesh.timer -= Time.deltaTime;
		}
		
		ReturnDestroyedMeshToPool(thisDestroyedMesh);
	}
	
	/// <summary>
	/// Hands the piece back only while DestroyedMeshCreator exists, but always drops it from the
	/// shared active list.
	/// </summary>
	private void ReturnDestroyedMeshToPool(ActiveDestroyedMesh activeDestroyedMesh)
	{
		Mesh originalMesh = activeDestroyedMesh.originalMesh;
		DestroyedMesh destroyedMesh = activeDestroyedMesh.destroyedMesh;
		
		if(DestroyedMeshCreator.Instance != null)
		{
			DestroyedMeshCreator.Instance.ReturnDestroyedMeshContainer(originalMesh, destroyedMesh);
		}
		
		activeDestroyedMeshes.Remove(activeDestroyedMesh);
	}
}
