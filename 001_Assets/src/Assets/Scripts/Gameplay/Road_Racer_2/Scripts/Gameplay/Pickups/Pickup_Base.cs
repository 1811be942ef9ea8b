/*
 * Places a trigger pickup on a road and hands a resource to bikes that touch it. In the editor,
 * OnValidate and the context-menu snap put the object at its RoadPlacement world position, raised
 * by RoadPlacementOffset, and tie it to a single parent mission. At runtime OnTriggerEnter filters
 * out unwanted bikes, plays the sound and VFX, then calls GiveResourceToPlayer. By default that
 * call hides the pickup for a respawn delay. Subclasses override
 * CheckIfPlayerIsEligibleForResource and GiveResourceToPlayer to change who qualifies and what is
 * given.
 */
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using BradaNo.Tools.Presentation;
using System.Collections;
using UnityEngine;

public class PickupBase : MonoBehaviour
{
	[SerializeField]
	[PDHeader ("Road Placement")]
	[Tooltip ("When this is checked, road placement will update the transform position")]
	protected bool useRoadPlacement;

	[Tooltip ("Use this to place an object on the road")]
	[SerializeField]
	protected RoadPlacement roadPlacement;
	[SerializeField]
	protected AudioSource pickupSound;
	[SerializeField]
	protected GameObject pickupVFX;

	[SerializeField]
	protected GameObject root;

	Vector3 RoadPlacementOffset = new Vector3 (0, 2f, 0);

	public RoadPlacement RoadPlacement { get { return roadPlacement; } }

	public AudioSource PickupSoundSource { get { return pickupSound; } }

	public bool UsePlacement {
		get {
			return useRoadPlacement;
		}
	}
		

	[ContextMenu("Snap To Nearest Road Node")]
	protected virtual void SnapToNearestRoadNode()
	{
		useRoadPlacement = true;

		// Falls back to the scene's main road when no target road is set, and only in that case
		// writes the chosen road and its guid back below.
		RoadData road = roadPlacement.targetRoad ?? Manager<RRSceneManager>.Instance.mainRoad;

		RoadNode[] nodes = road.nodes;
		int nearestIndex = RRUtility.FindClosestRoadNode(transform.position, nodes, 0, nodes.Length - 1);
		roadPlacement.nodeIndex = nearestIndex;

		if(roadPlacement.targetRoad == null)
		{
			roadPlacement.targetRoad = road;
			roadPlacement.roadGUID = road.guid;
		}

		// Called directly so the snap repositions the object at once, since useRoadPlacement was
		// just set to true.
		OnValidate();
	}

	void OnValidate()
	{
		if (useRoadPlacement) 
		{
			roadPlacement.hideLanes = false;

			RRMission[] missions = this.GetComponentsInParent<RRMission> (true);
			// restrictToMission is set only when exactly one RRMission is found among the parents,
			// inactive ones included, so zero or several leave it unchanged.
			if (missions != null && missions.Length == 1) 
			{
				roadPlacement.restrictToMission = missions [0];
			}

			roadPlacement.UpdateWorldPlacement (this);
			// For example, a placement at (10, 0, 5) puts the pickup at (10, 2, 5).
			this.transform.position = roadPlacement.worldPlacement.position + RoadPlacementOffset;
			this.transform.rotation = roadPlacement.worldPlacement.rotation;
		}
	}

	public virtual void OnDrawGizmosSelected()
	{

	}

	void OnTriggerEnter(Collider collider)
	{
		RRBike bike = collider.GetComponent<RRBike>();
		if (bike != null) 
		{
			RRPlayer player = bike.AssociatedActor.AssociatedPlayer;
			if (player != null) 
			{
				// In online mode, online AI bikes are ignored, and network-controlled players get
				// no sound, VFX or resource, though weapon pickups still hide and respawn.
				if(OnlineMultiplayerController.onlineModeOn)
				{
					if(bike.AssociatedActor.IsOnlineAI)
					{
						return;
					}

					if(player.actor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK)
					{
						if(this.gameObject.GetComponent<WeaponPickup>() != null)
						{
							StartCoroutine(EnableDisableCoroutine());
						}
						return;
					}
				}
				
				// The eligibility check is applied only offline.
				if(!OnlineMultiplayerController.onlineModeOn && CheckIfPlayerIsEligibleForResource(player) == false)
				{
					return;
				}

				if(pickupSound != null)
				{
					pickupSound.Play();
				}
				else
				{
					PDLogger.LogWarningFormat(this, "Pickup sound not assigned.\nPickup: '{0}'", this.name);
				}

				if (pickupVFX != null) 
				{
					player.actor.SpawnProvidedPickupParticleEffect (pickupVFX);
				} 
				else
				{
					PDLogger.LogWarningFormat(this, "Pickup VFX not assigned.\nPickup: '{0}'", this.name);
				}

				GiveResourceToPlayer(player);
			}
		}
	}

	protected virtual bool CheckIfPlayerIsEligibleForResource(RRPlayer player)
	{
		return true;
	}

	protected virtual void GiveResourceToPlayer(RRPlayer player)
	{
		
		// Overrides that call the base method keep this hide-and-respawn cycle.
		StartCoroutine(EnableDisableCoroutine());
	}

	protected IEnumerator EnableDisableCoroutine()
	{
		// Disabling the collider along with root means OnTriggerEnter cannot fire again during the
		// delay.
		root.SetActive(false);
		this.GetComponent<Collider>().enabled = false;

		// Respawn delay is 4 seconds, or 2.5 seconds for weapon pickups in online mode.
		float timeToWait = 4;
		if(OnlineMultiplayerController.onlineModeOn && this.gameObject.GetComponent<WeaponPickup>() != null)
		{
			timeToWait = 2.5f;
		}
		yield return new WaitForSeconds(timeToWait);
		
		this.GetComponent<Collider>().enabled = true;
		root.SetActive(true);
	}

}
