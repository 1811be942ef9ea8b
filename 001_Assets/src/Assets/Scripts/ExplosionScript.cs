using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Networking;  

//////////////////////////
//Description:  This is our final script in our explosion pipeline.  This is the script will actually be doing the work of dealing damage and physical forces to our actors/objects
//////////////////////////
public class ExplosionScript : MonoBehaviour
{
	#region Variables

	[Header("Cosmetic")]
	[Tooltip("The audio source that plays when our explosion is created")]
	[SerializeField]
	private AudioSource explosionAudio;

	/// <summary>
	/// Radius in metres around the explosion used only for camera shake, separate from the damage
	/// radius.
	/// </summary>
	[Tooltip("The sphere that checks to see if players are in the vicinity of the explosion, so we can make their cameras shake")]
	[SerializeField]
	private float ExplosionCameraShakeRadius = 30f;

	[Tooltip("What layers do we want our 'camera shake sphere' to collide with?  It should only be the one that player bikes are on")]
	[SerializeField]
	private LayerMask cameraShakeCollisionLayers;

	//How much do we wish to shake the player's camera based on how close they are to the explosion?!
	private float MaxCameraShake = 0.15f;

	private const float DefaultExplosionForcesAndDamageRadius_ForAI = 13f;      //This is going to be our default explosion radius for determine what objects are affected by our forces and damage
	private const float ExplosionForcesAndDamageRadiusFor_ForPlayers = 4f;       //We keep our player's explosions as being more 'safe' because we don't want players to kill themselves too easily.  We make the blast radius smaller for players instead
	private const float MaxForceAtCenterOfExplosion_forBikes = 40f;              //At the center of the explosion, what is the maxnum force that is exerted on the bike
	private const float MaxForceAtCenterOfExplosion_forCars = 600f;              //At the center of the explosion, what is the maxnum force that is exerted on the car
	private const float ExplosionUpwardsModifier = 4.5f;                         //This is just a fake number to make any explosion go a little up when colliding with something.  This makes our game look a little better
	private const float BaseCarExplosionForceMultiplier = 3.6f;                  //This is just a multiplier on how hard cars get thrown when they are hit by an explosion.  We don't want to change the overall values by mass, just this number

	[Header("Forces & Damage")]
	[SerializeField, Tooltip("When a car is damaged by an explosion, this audio source plays")]
	private AudioSource explosionHitCarSupplementAudio;

	[SerializeField, Tooltip("When a car is damaged by an explosion, we'll attach this to a car that's hit by our explosion, so it will seem as though the car is on fire when it lands.")]
	private GameObject SmokeForCarPrefab;

	[Tooltip("When an RRActor is damaged by an explosion, we'll attach this to a motorcycle that's hit by our explosion, so it will seem as though the motorcycle is on fire when it lands.")]
	[SerializeField]
	private GameObject SmokeForBikePrefab;

	/// <summary>
	/// Not serialized, so the spawner sets it. Only used when no weapon is attached.
	/// </summary>
	[System.NonSerialized]
	public float maxExplosionDamage;

	/// <summary>
	/// Overwritten in Start for the online grenade launcher (275) and pipe bomb (250).
	/// </summary>
	public ObscuredFloat maxExplosionDamage_online;

	/// <summary>
	/// Set by the spawner after spawning. When null, ApplyExplosionDamage treats the blast as a
	/// level explosion, but the online paths dereference it directly.
	/// </summary>
	[System.NonSerialized]
	public WeaponBase associatedWeapon;

	[Tooltip("True if this is an explosion that happened on another computer, and now we are creating the explosion here.")]
	public bool online_explosionSentFromNetwork = false;
	#endregion

	/// <summary>
	/// In online mode this reads associatedWeapon without a null check, so the spawner must assign
	/// it before Start runs. Weapons are matched by WeaponName string, so renaming either online
	/// weapon drops its override.
	/// </summary>
	void Start()
	{
		if (OnlineMultiplayerController.onlineModeOn)
		{
			if (associatedWeapon.WeaponName == OnlineMultiplayerController.Instance.grenadeLauncher.WeaponName)
			{
				// Other weapons keep whatever maxExplosionDamage_online was serialized with.
				maxExplosionDamage_online = 275f;
			}
			else if (associatedWeapon.WeaponName == OnlineMultiplayerController.Instance.pipeBomb.WeaponName)
			{
				maxExplosionDamage_online = 250f;
			}
		}
	}

	/// <summary>
	/// Forces and damage are applied first, then the sound, then camera shake. The default radius
	/// is 13 m.
	/// </summary>
	public void Explode(float explosionRadiusForAI = DefaultExplosionForcesAndDamageRadius_ForAI)
	{
		ApplyExplosiveForcesAndDamage(explosionRadiusForAI);
		explosionAudio.RRPlay();
		ShakePlayerCameras();
	}

	private void ApplyExplosiveForcesAndDamage(float explosionRadiusForAI)
	{
		// Players and AI share this sphere. Players are cut down to 4 m later by a
		// squared-distance check.
		float explosionRadiusToUse = explosionRadiusForAI;

		var colliders = Physics.OverlapSphere(transform.position, explosionRadiusToUse);
		foreach (var currentCollider in colliders)
		{
			var riderHeadArea = currentCollider.GetComponent<TAGRiderHeadArea>();
			// Rider head-area colliders get no force, smoke or damage from explosions.
			if (riderHeadArea) {
				continue;
			}

			var hpCollider = currentCollider.GetComponent<HPColliderScript>();
			if (hpCollider != null && hpCollider.HealthTracker != null)
			{
				var healthTracker = hpCollider.HealthTracker.GetComponent<ActorHealthTracker>();
				// Actors with resistance of 0.4 or more skip knock-off and smoke but still reach
				// ApplyExplosionDamage below. Every continue inside this block also skips that
				// damage.
				if (healthTracker != null && healthTracker.AssociatedActor.actorStats.explosiveDmgResistance < 0.4f)
				{

					/// ONLINE
					if (OnlineMultiplayerController.onlineModeOn && !healthTracker.AssociatedActor.IsOnlineAI)
					{
						// Don't do anything if they've reeived an invincible token
						if (healthTracker.AssociatedActor.myMultiplayerActorControllerScript.isInvincible)
						{
							// Invincible players take neither force nor damage.
							continue;
						}
						// Every grenade-launcher path ends in continue, so the shared fall-off,
						// smoke and ApplyExplosionDamage never run for it.
						// HitPlayerWithOnlineGrenade does its own damage.
						if (associatedWeapon.WeaponName == OnlineMultiplayerController.Instance.grenadeLauncher.WeaponName)
						{
							// A network-sent grenade only hits victims not controlled over the
							// network, and only when the shooter is not on this computer.
							if (online_explosionSentFromNetwork)
							{
								// Don't take damage if they didn't install it, and they're my enemy
								if (healthTracker.AssociatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK)
								{
									continue;
								}
								else if (associatedWeapon.associatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER)
								{
									continue;
								}
								else
								{
									HitPlayerWithOnlineGrenade(healthTracker, currentCollider);
								}
							}
							else
							{
								// A remote shooter's local copy is ignored here; its hits arrive
								// through the network-sent path instead.
								if (associatedWeapon.associatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK)
								{
									continue;
								}
								else
								{
									// This script is executing on the computer of whoever, well, executed this explosion.  If we're not the one who
									// installed this explosion on the server, we need to tell him that he hit this guy.
									if (associatedWeapon.associatedActor != healthTracker.AssociatedActor)
									{
										// Someone besides the installer got hit by this explosion.
										NetworkInstanceId explosionInstanllerNetID = associatedWeapon.associatedActor.gameObject.GetComponent<NetworkIdentity>().netId;

										// The vector sent points from the explosion to the
										// victim's bike.
										NetworkInstanceId playerThatGotHitNetID = healthTracker.AssociatedActor.gameObject.GetComponent<NetworkIdentity>().netId;
										Vector3 positionOfExplosionRelativeToVictim = healthTracker.AssociatedActor.Bike.bikeTransform.position - transform.position;
										OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.CallCmdTellPlayerHeWasHitWithGrenade(explosionInstanllerNetID, playerThatGotHitNetID, positionOfExplosionRelativeToVictim);
										GiveOnlineGrenadeHitPlayerFeedback();
									}
									else
									{
										// Hits on the installer himself are resolved locally
										// without a server round trip.
										HitPlayerWithOnlineGrenade(healthTracker, currentCollider);
									}
								}
							}
							continue;
						}
						else
						{
							// A.K.A this is pipebomb / C4
							// Server players can collide with this world fine, no need to tell him about it.
							// As long as the players aren't on my team
							if (healthTracker.AssociatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK)
							{
								continue;
							}
							NetworkInstanceId explosionInstanllerNetID = associatedWeapon.associatedActor.gameObject.GetComponent<NetworkIdentity>().netId;
							healthTracker.AssociatedActor.myMultiplayerActorControllerScript.CallCmdTellServerIBlewUp(explosionInstanllerNetID);
						}
					}
					// Regular single player hit explosion.
					else
					{
						// Only players get the extra 4 m limit. AI victims are hit anywhere in the
						// overlap sphere.
						if (healthTracker.AssociatedActor.IsPlayer)
						{
							// What's the square magnitude between whoever we're applying force to and the center of the explosion?
							float hurtingForceMaxDistance = Vector3.SqrMagnitude(healthTracker.AssociatedActor.VehicleTransform.position - transform.position);
							if (hurtingForceMaxDistance > 16.0f) // 16.0f equals sqr magnitude of 4.0f
							{
								// The grenade or whatever exploded too far away from the player of this actor to effect him.
								continue;
							}
						}

						// This branch also runs online for online AI victims. Hit feedback plays
						// only when the shooter is local.
						if (OnlineMultiplayerController.onlineModeOn)
						{
							if (associatedWeapon.associatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER)
							{
								GiveOnlineGrenadeHitPlayerFeedback();
							}
						}
					}

					// The coroutine runs on this explosion, so it stops if this object is disabled
					// or destroyed.
					StartCoroutine(healthTracker.AssociatedActor.Bike.FallOffBikeFromExplosion(transform.position));

					if (SmokeForBikePrefab != null)
					{
						// Add smoke to the bike if we have it.
						Transform bikeModelTransform = healthTracker.AssociatedActor.Bike.crashedBikePhysicsModel.transform;
						GameObject smoke = Manager<RRSpawnPool>.Instance.Spawn(SmokeForBikePrefab, bikeModelTransform.position, Quaternion.identity) as GameObject;

						// Should move and rotate the same way the bike moves and rotates since it's a child.
						smoke.transform.parent = bikeModelTransform;
					}
				}

				// Apply damage
				ApplyExplosionDamage(currentCollider);
			}

			// This runs once per collider carrying RRCarReferences, so a car with several such
			// colliders is pushed once for each.
			var carReferences = currentCollider.GetComponent<RRCarReferences>();

			if (carReferences != null)
			{
				var carRigidbody = carReferences.Rigidbody;

				if (carRigidbody != null)
				{
					// The AI radius is also the falloff radius for the car force.
					ExplosionActOnCar(carRigidbody.GetComponent<CarMainColliderScript>(), explosionRadiusForAI);
				}
			}
		}
	}

	/// <summary>
	/// Smoke is added before the null checks, so it appears even when no weapon or owner is set.
	/// </summary>
	void HitPlayerWithOnlineGrenade(ActorHealthTracker actorHealthTracker , Collider hitCollider)
	{
		if (SmokeForBikePrefab != null)
		{
			// Add smoke to the bike if we have it.
			Transform bikeModelTransform = actorHealthTracker.AssociatedActor.Bike.crashedBikePhysicsModel.transform;
			GameObject smoke = Manager<RRSpawnPool>.Instance.Spawn(SmokeForBikePrefab, bikeModelTransform.position, Quaternion.identity) as GameObject;
			// Should move and rotate the same way the bike moves and rotates since it's a child.
			smoke.transform.parent = bikeModelTransform;
		}

		if (associatedWeapon == null) {
			return;
		}

		RRActor associatedActor = associatedWeapon.associatedActor;
		if (associatedActor == null) {
			return;
		}

		actorHealthTracker.AssociatedActor.myMultiplayerActorControllerScript.positionOfGrenadeExplosionIWasJustHitBy = transform.position;

		// Damage is predicted from health before this hit, because AttemptToDamageTarget runs only
		// at the end. A predicted lethal hit throws the rider off here and on other computers
		// instead of pushing the bike.
		if (actorHealthTracker.CurrentHealth - associatedActor.UnchangingElements.myGeneralCombatScript.CalculateOnlineGrenadeDamage(actorHealthTracker.AssociatedActor.myMultiplayerActorControllerScript) <= 0.0f)
		{
			StartCoroutine(actorHealthTracker.AssociatedActor.Bike.FallOffBikeFromExplosion(transform.position));
			actorHealthTracker.AssociatedActor.myMultiplayerActorControllerScript.CallCmdFallOffBikeFromExplosionOnOtherComputers();
		}
		else
		{
			// What's the vector between our explosion and the target?
			Vector3 vectorBetweenActorAndCenterOfExplosion = actorHealthTracker.AssociatedActor.Bike.bikeTransform.position - transform.position;

			// The magnitude of that vector allows us to calculate where the actor should be thrown
			float colliderDistanceFromExplosionCenter = vectorBetweenActorAndCenterOfExplosion.magnitude;
			vectorBetweenActorAndCenterOfExplosion.Normalize();
			float actorForceAdjustmentMultiplier = MaxForceAtCenterOfExplosion_forBikes;

			// Push strength is 40 divided by distance. At 4 m it gives 40 / 4 = 10, plus 5
			// upwards.
			if (colliderDistanceFromExplosionCenter > 1)
			{
				vectorBetweenActorAndCenterOfExplosion = (vectorBetweenActorAndCenterOfExplosion * actorForceAdjustmentMultiplier) / colliderDistanceFromExplosionCenter;
			}
			else
			{
				// Dividing by a distance under 1 m would push harder than 40, so the force is
				// capped there.
				vectorBetweenActorAndCenterOfExplosion *= actorForceAdjustmentMultiplier;                   // If we are within 1 meter of the explosion, just do not bother with all the math
			}

			// Add slight upwards force as well. This just makes the game look a little better
			float upwardsmodifier = 5.0f;
			vectorBetweenActorAndCenterOfExplosion += (Vector3.up * upwardsmodifier);

			// VelocityChange ignores the bike's mass, so every bike gets the same speed change.
			actorHealthTracker.AssociatedActor.Bike.Rigidbody.AddForce(vectorBetweenActorAndCenterOfExplosion, ForceMode.VelocityChange);

			// If we're throwing a bike, play a getshot animation.
			Vector3 explosionPositionRelativeToHitBike = actorHealthTracker.AssociatedActor.Bike.bikeTransform.InverseTransformPoint(transform.position);
			// This is worked out from the explosion position, not the shooter's.
			ActorHealthTracker.RelativeAttackerPosition attackerRelativePosition = actorHealthTracker.GetRelativeLocationOfAttacker(transform.position);

			// What kind of shot animation do we want him to play?
			switch (attackerRelativePosition)
			{
				case ActorHealthTracker.RelativeAttackerPosition.ATTACKER_BEHIND:
					actorHealthTracker.AssociatedActor.RiderAnim.PlayGetShotFromBack();
					break;
				case ActorHealthTracker.RelativeAttackerPosition.ATTACKER_INFRONT:
					actorHealthTracker.AssociatedActor.RiderAnim.PlayGetShotFromFront();
					break;
				case ActorHealthTracker.RelativeAttackerPosition.ATTACKER_TO_THE_LEFT:
					actorHealthTracker.AssociatedActor.RiderAnim.PlayGetShotFromLeft();
					break;
				case ActorHealthTracker.RelativeAttackerPosition.ATTACKER_TO_THE_RIGHT:
					actorHealthTracker.AssociatedActor.RiderAnim.PlayGetShotFromRight();
					break;
				default:
					PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", attackerRelativePosition.GetType(), attackerRelativePosition);
					break;
			}

			// The enum is sent as an int, so its order must match on every computer.
			actorHealthTracker.AssociatedActor.myMultiplayerActorControllerScript.CallCmdPlayAttackedAnimation((int)attackerRelativePosition);
		}

		// Now, do enough force or hp damage so the player gets thrown off his bike with bike particles comments that go along with the effect.
        associatedActor.UnchangingElements.myGeneralCombatScript.AttemptToDamageTarget(hitCollider, associatedWeapon);
    }

	void GiveOnlineGrenadeHitPlayerFeedback()
	{
		// Assigning the clip replaces whatever the shared online audio source was playing.
		OnlineMultiplayerController.Instance.onlineSoundEffectsAudioSource.clip = OnlineMultiplayerController.Instance.grenadeHitAudio;
		OnlineMultiplayerController.Instance.onlineSoundEffectsAudioSource.Play();

		// Show the KA-BOOM particle comments near the crosshair!
		var grenadeLauncherWeapon = associatedWeapon.GetComponent<PlayerGrenadeLauncherCombatController>();
		// The crosshair effect only plays when the weapon has a grenade launcher controller.
		if (grenadeLauncherWeapon != null)
		{
			grenadeLauncherWeapon.StartChangeCrosshairCoroutine();
		}
	}

	void ExplosionActOnCar(CarMainColliderScript carMainColliderScript, float explosionRadiusForForcesAndDamage)
	{
		if (carMainColliderScript != null)
		{
			// Call the 'func' on the car to let it know it should pop off, as it's been hit by a satisfactory explosive
			carMainColliderScript.AllCarPartsShouldPopOffFromExplosion();

			// This plays once per car hit.
			explosionHitCarSupplementAudio.RRPlay();

			if (SmokeForCarPrefab != null)
			{
				AddCarSmoke(carMainColliderScript.transform);
			}

			Rigidbody carRigidbody = carMainColliderScript.GetComponent<Rigidbody>();

			var advancedCar = carMainColliderScript.GetComponent<RRAdvancedCar>();
			// Only dead advanced cars get their drag changed.
			if  (advancedCar != null && advancedCar.HealthTracker.isAlive == false)
			{
				carRigidbody.angularDrag = 0.7f;
				carRigidbody.drag = 0f;

				PDLogger.Log("Changing angular drag and drag of car to 0.7 on explosion.");
			}

			// We need a bigger force on the car itself, so we arent using the adjustmentMultiplier as this is set to the
			// MaxForceAtCenterOfExplosion_forBikes, but not the MaxForceAtCenterOfExplosion_forCars (as they are different values)
			float explosionForceToUse = MaxForceAtCenterOfExplosion_forCars;

			// Account for mass of the car's rigidbody.			
			explosionForceToUse *= carRigidbody.mass;
			// AddExplosionForce uses ForceMode.Force by default, so multiplying by mass gives
			// every car the same speed change. For example, a 1000 kg car gets 600000. The 4.5
			// upwards modifier lowers the apparent blast point to lift cars.
			carRigidbody.AddExplosionForce(explosionForceToUse, transform.position, explosionRadiusForForcesAndDamage, ExplosionUpwardsModifier);
		}
	}

	/// <summary>
	/// With a weapon, damage goes through its owner's combat script. If the weapon has no owner,
	/// nothing is applied.
	/// </summary>
	void ApplyExplosionDamage(Collider colliderThatExplosionHit)
	{
		if (associatedWeapon != null)
		{
			RRActor behindExplosionActor = associatedWeapon.associatedActor;
			if (behindExplosionActor != null)
			{
				/// ONLINE
				behindExplosionActor.UnchangingElements.myGeneralCombatScript.AttemptToDamageTarget(colliderThatExplosionHit, associatedWeapon);
			}
		}
		else
		{
			// We have no weapon behind the explosion.  Perhaps this is a level based explosion?
			HPColliderScript colliderScript = colliderThatExplosionHit.GetComponent<HPColliderScript>();
			// The caller only passes colliders that have an HPColliderScript.
			if (colliderScript.HealthTracker != null)
			{
				colliderScript.HealthTracker.DamageDealtAttempt(CalculateExplosionDamage(colliderThatExplosionHit.transform.position), this.gameObject, colliderThatExplosionHit);
			}
			else
			{
				PDLogger.Log(this, "Our explosion tried to remove hp from " + colliderThatExplosionHit.name + " but his collider script didn't link to a health script!");
			}
		}
	}

	/// <summary>
	/// Flat damage; the target position does not change the result.
	/// </summary>
	private float CalculateExplosionDamage(Vector3 positionOfTarget)
	{
		return maxExplosionDamage;
	}

	void ShakePlayerCameras()
	{
		// Alrighty, we're using a sphere this time to check to see who is close to the explosion
		var colliders = Physics.OverlapSphere(transform.position, ExplosionCameraShakeRadius, cameraShakeCollisionLayers);

		for (int i = 0; i < colliders.Length; i++)
		{
			var rrActorReferences = colliders[i].GetComponent<RRActorUnchangingElements>();

			// Is this collider associated with an actor?!
			if (rrActorReferences != null)
			{
				if (OnlineMultiplayerController.onlineModeOn)
				{
					if (rrActorReferences.actor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK)
					{
						// If we're in online mode, we should ony give feedback for explosions caused by ourselves and the players on our team
						return;
					}
				}

				// Is he a player?!
				if (rrActorReferences.actor.IsPlayer)
				{
					var playerCamera = rrActorReferences.actor.AssociatedPlayer.rrCamera;

					// Does his camera have a camera shake to set off?
					var cameraShake = playerCamera.CameraShake;
					if (cameraShake != null)
					{
						float magnitudeOfExplosionToUse = MaxCameraShake * Mathf.Abs((transform.position - colliders[i].transform.position).magnitude / ExplosionCameraShakeRadius);
						cameraShake.DoShakeSimple(5, Vector3.one, magnitudeOfExplosionToUse, 67.3f, 0.4f);
					}
				}
			}
		}
	}

	/// <summary>
	/// The smoke is parented to the car so it follows it. The rigidbody is handed over only if both
	/// components exist.
	/// </summary>
	private void AddCarSmoke(Transform car)
	{
		GameObject smoke = Manager<RRSpawnPool>.Instance.Spawn(SmokeForCarPrefab, car.position, Quaternion.identity) as GameObject;
		// Set the new smoke effect to move with the car.
		smoke.transform.parent = car;

		var carSmokeScript = smoke.GetComponent<CarSmokeScript>();
		var carRigidbody = car.GetComponent<Rigidbody>();

		if (carSmokeScript != null && carRigidbody != null)
		{
			carSmokeScript.SetCarRigidbody(carRigidbody);
		}
	}
}
