/*
 * Gives a rider's bike a jump jet boost and tracks the fuel it burns. SetupJumpJets must run
 * first: it parents the jets to the bike, builds left and right thruster effects and fills the
 * tank for players, and until then Update disables the component. Update only watches for the
 * press that starts a burn, while FixedUpdate, gated by jumpJetsOn, pushes the bike each physics
 * step and ends the burn when input, fuel, driving state or the step budget runs out. Online, the
 * owning computer reports start and stop to the server and other computers replay only the
 * visuals; offline, an empty tank detaches the jets as a loose physics object.
 */
using UnityEngine;
using System.Collections;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

public class JumpJetsScript : MonoBehaviour {
	public bool IsRRActuated { get; private set; }
	bool jumpJetsSetup;
	/// <summary>
	/// Number of physics steps one burn may last. At a 0.02 s fixed step, 40 steps is 0.8 s of
	/// continuous thrust.
	/// </summary>
	const int FixedUpdatesBeforeAutoShutoff = 40;
	/// <summary>
	/// Time.time when the last burn ended; a new burn needs Time.time to pass this plus
	/// JumpJetRechargeTime.
	/// </summary>
	float momentOfEndOfMostRecentJumpJet;
	int remainingFixedUpdatesTilAutoShutoff;
	/// <summary>
	/// Fraction of a full tank burned per second, scaled by Time.fixedDeltaTime each step. At a
	/// 0.02 s step one step costs 0.001, so a full 40-step burn uses 0.04 and a full tank covers 25
	/// such burns.
	/// </summary>
	const float FuelPercentageLossPerSecond = 0.05f; // 5%

	[SerializeField, Tooltip("The imediate velocity change we make when we first tap the jump jet button")]
	float initJumpJetForce = 10f;

	[SerializeField, Tooltip("The imediate forward velocity change we make when we first tap the jump jet button")]
	float initJumpJetForwardThrust = 30f;

	[SerializeField, Tooltip("This amount of force is applied every fixed update, while we continue to hold down the jump jet button after our initial button press")]
	float extraJumpJetForce = 10f;

	float fuelPercentageRemaining;
	/// <summary>
	/// Uses the obscured online field when online mode is on and the plain field otherwise, so the
	/// two modes keep separate fuel values and a mode change switches which one is seen.
	/// </summary>
	float FuelPercentageRemaining {
		get {
			if (OnlineMultiplayerController.onlineModeOn) {
				return fuelPercentageRemaining_online;
			}
			return fuelPercentageRemaining;
		}
		set {
			if (OnlineMultiplayerController.onlineModeOn) {
				fuelPercentageRemaining_online = value;
			}
			else {
				fuelPercentageRemaining = value;
			}
		}
	}
	CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat fuelPercentageRemaining_online;

	[SerializeField, Tooltip("The collider that gets enabled when we run out of fuel and the jump jets fall off")]
	Collider detachedCollider;

	[SerializeField]
	Rigidbody jumpJetsRigidbody;

	[SerializeField, Tooltip("The sound effect that will play when we fire the jump jets.")]
	AudioSource jumpJetsAudio;

	[Tooltip("When we first activate our jump jets, this effect will play to signify a massive initial force.")]
	[SerializeField] ParticleSystem BigThrusterEffect;

	[Tooltip("After we've activated our jump jets, and the big initial thrust has passed, this effect will appear to signify a gradual upward thrust as we sink to the ground.")]
	[SerializeField] ParticleSystem SmallThrusterEffect;

	[Tooltip("Where our left thruster effect will appear.")]
	[SerializeField] Transform ThrusterLocationLeft;

	[SerializeField, Tooltip("Where our right thruster effect will appear.")]
	Transform ThrusterLocationRight;
	/// <summary>
	/// Per-instance copies of the effect prefabs, created by SetupThrusterEffects, each paired with
	/// the light taken from its ParticleSystemLightScript.
	/// </summary>
	ParticleSystem BigThrustLeft;
	Light BigThrustLeftLight;
	ParticleSystem BigThrustRight;
	Light BigThrustRightLight;
	ParticleSystem SmallThrustLeft;
	Light SmallThrustLeftLight;
	ParticleSystem SmallThrustRight;
	Light SmallThrustRightLight;

	RRActor associatedActor = null;
	RRActorController actorController = null;
	bool jumpJetsOn = false;
	RRBike bike;
	Rigidbody bikeRigidbody;

	/// <summary>
	/// Cooldown in seconds between the end of one burn and the next accepted press.
	/// </summary>
	float JumpJetRechargeTime = 1.0f;

	void Update () {
		// Without SetupJumpJets there is no actor, controller or bike to read, so the component
		// turns itself off instead of checking input.
		if (!jumpJetsSetup) {
			PDLogger.Log(this, "These jump jets were not setup. This is probably a freestanding prefab in the scene. Disabling.");
			enabled = false;
			return;
		}
		//If this jump jet doesn't belong to the person with control, then we don't want to check for input.
		if (OnlineMultiplayerController.onlineModeOn && associatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK) {
			return;
		}
		CheckForNormalJumpJetsInput();
	}

	void FixedUpdate () {
		if (jumpJetsOn) {
			ModulateContinuousJumpJetForce();
		}
	}

	/// <summary>
	/// Must run before any other method here, since it fills associatedActor, actorController, bike
	/// and bikeRigidbody, which the rest dereference.
	/// </summary>
	public void SetupJumpJets(RRActor actorWithJumpJets) {
		jumpJetsSetup = true;
		associatedActor = actorWithJumpJets;
		actorController = associatedActor.ActorController;
		bikeRigidbody = associatedActor.Bike.Rigidbody;
		bike = associatedActor.Bike;
		//Disable our on-fall-off collider
		detachedCollider.enabled = false;
		//Disable our jump jet rigidbody (make it kinematic) so that our jumpjets will move with our player bike.
		jumpJetsRigidbody.isKinematic = true;
		//Disable rigidbody interpolation
		jumpJetsRigidbody.interpolation = RigidbodyInterpolation.None;

		// Effects are built before TurnoffThrusterLights because that method reads the light
		// fields SetupThrusterEffects fills.
		PositionJumpJetsOnActor();
		SetupThrusterEffects();
		TurnoffThrusterLights();
		// Only players get a full tank (1 means 100%); the HUD gauge is shown offline, or online
		// only for the actor controlled by this computer.
		if (associatedActor.IsPlayer) {
			FuelPercentageRemaining = 1f;
			if (OnlineMultiplayerController.onlineModeOn) {
				if (associatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER) {
					associatedActor.AssociatedPlayer.rrHUD.ToggleJumpJetDisplay(true);
				}
			}
			else {
				associatedActor.AssociatedPlayer.rrHUD.ToggleJumpJetDisplay(true);
			}
		}
	}

	/// <summary>
	/// Turns the jets into an independent falling body. RRDeactuate cancels coroutines, including a
	/// pending initial thrust. Clearing associatedActor.jumpJets lets a later jump jet pickup
	/// install a new set.
	/// </summary>
	public void DetachJumpJets() {
		bike.SuspendVerticalDragForceBecauseOfJumpJets = false;
		//Remove the parent: we're no longer attached to our actors bikes.
		transform.parent = null;
		//Re-enable the jumpjets rigidbody
		jumpJetsRigidbody.isKinematic = false;
		//Re-enable rigidbody interpolation.
		jumpJetsRigidbody.interpolation = RigidbodyInterpolation.Interpolate;
		//Give our jump jets rigidbody the same velocity as our bike. This way the jumpjets can 'sail off' into the distance and are still affected by gravity.
		jumpJetsRigidbody.velocity = associatedActor.Bike.Rigidbody.velocity;
		//Re-enable our on-fall-off collider
		detachedCollider.enabled = true;

		//Disable all our thrusters
		RRDeactuate();

		//Signal that we're off the bike now.
		associatedActor.jumpJets = null;
		associatedActor.AssociatedPlayer.rrHUD.ToggleJumpJetDisplay(false);
	}

	/// <summary>
	/// The offset comes from rrBikeAttributes.JumpJetsOffest, and identity rotation aligns the jets
	/// with the bike's axes.
	/// </summary>
	void PositionJumpJetsOnActor() {
		//"Attach" the jumpjets to our actor, by making it a child of our bike
		transform.parent = associatedActor.Bike.rrBikeAttributes.transform;
		//Set equal to our bike
		transform.localPosition = associatedActor.Bike.rrBikeAttributes.JumpJetsOffest;
		transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Each prefab is instantiated twice, placed at the left and right thruster points and parented
	/// to the jets so it moves with them. A missing prefab only logs a warning and leaves those
	/// fields null.
	/// </summary>
	void SetupThrusterEffects() {
		if (BigThrusterEffect) {
			BigThrustLeft = Instantiate(BigThrusterEffect);
			BigThrustLeft.transform.position = ThrusterLocationLeft.position;
			BigThrustLeft.transform.rotation = ThrusterLocationLeft.rotation;
			BigThrustLeft.transform.parent = transform;
			BigThrustLeftLight = BigThrustLeft.GetComponent<ParticleSystemLightScript>().associatedLight;

			BigThrustRight = Instantiate(BigThrusterEffect);
			BigThrustRight.transform.position = ThrusterLocationRight.position;
			BigThrustRight.transform.rotation = ThrusterLocationRight.rotation;
			BigThrustRight.transform.parent = transform;
			BigThrustRightLight = BigThrustRight.GetComponent<ParticleSystemLightScript>().associatedLight;
		}
		else {
			PDLogger.LogWarning(this, "The big thruster effect isn't setup for our jump jets!");
		}
		if (SmallThrusterEffect) {
			SmallThrustLeft = Instantiate(SmallThrusterEffect);
			SmallThrustLeft.transform.position = ThrusterLocationLeft.position;
			SmallThrustLeft.transform.rotation = ThrusterLocationLeft.rotation;
			SmallThrustLeft.transform.parent = transform;
			SmallThrustLeftLight = SmallThrustLeft.GetComponent<ParticleSystemLightScript>().associatedLight;

			SmallThrustRight = Instantiate(SmallThrusterEffect);
			SmallThrustRight.transform.position = ThrusterLocationRight.position;
			SmallThrustRight.transform.rotation = ThrusterLocationRight.rotation;
			SmallThrustRight.transform.parent = transform;
			SmallThrustRightLight = SmallThrustRight.GetComponent<ParticleSystemLightScript>().associatedLight;
		}
		else {
			PDLogger.LogWarning(this, "The small thruster effect isn't setup for our jump jets!");
		}
	}

	void TurnoffThrusterLights() {
		BigThrustLeftLight.enabled = false;
		BigThrustRightLight.enabled = false;
		SmallThrustLeftLight.enabled = false;
		SmallThrustRightLight.enabled = false;
	}

	/// <summary>
	/// Starts a burn only when no burn is running, the actor is actuated, fuel is left or an
	/// infinite-fuel flag is set, the cooldown has passed, the actor can drive and is on the bike,
	/// is player controlled, and JumpJets.Pressed is true. Example: a burn that ended at Time.time
	/// 5.0 blocks presses until after 6.0.
	/// </summary>
	void CheckForNormalJumpJetsInput() {
		if (!jumpJetsOn && associatedActor.IsParticipantRRActuated) {
			if (FuelPercentageRemaining > 0f || RRDebug.InfiniteJumpJetFuel || bike.infiniteJumpJetsForBike) {
				if (Time.time > (momentOfEndOfMostRecentJumpJet + JumpJetRechargeTime)) {
					if (actorController.AssociatedActor.CanDrive && !associatedActor.Bike.IsKnockedOffBike) {
						if (actorController.AssociatedActor.IsPlayerControlled) {
							if (actorController.JumpJets.Pressed) {
								jumpJetsAudio.RRPlay(true);
								jumpJetsOn = true;
								// Vertical drag stays suspended until the burn ends, and the step
								// budget is refilled to 40 before FixedUpdate starts counting it
								// down.
								bike.SuspendVerticalDragForceBecauseOfJumpJets = true;
								remainingFixedUpdatesTilAutoShutoff = FixedUpdatesBeforeAutoShutoff;
								// The impulse waits for the next physics step, but the effects
								// start right away.
								StartCoroutine(ApplyInitJumpJetThrustAtNextFixedUpdate());

								//Turn on the bigger, initial thruster effect
								BigThrustLeft.Play();
								BigThrustRight.Play();

								//'start' the lights (particle systems are linked to them via their alpha channel).
								BigThrustLeftLight.GetComponent<LightFadeScript>().ResetLightToInitIntensity();
								BigThrustRightLight.GetComponent<LightFadeScript>().ResetLightToInitIntensity();

								SmallThrustLeft.Play();
								SmallThrustRight.Play();
								SmallThrustLeftLight.enabled = true;
								SmallThrustRightLight.enabled = true;

								//tell the other clients
								if (OnlineMultiplayerController.onlineModeOn) {
									// The fuel left at burn start is sent along with the notice.
									associatedActor.myMultiplayerActorControllerScript.CallCmdTellServerITurnedOnJumpJets(FuelPercentageRemaining);
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Plays only the sound and small thruster effects, with no force and no fuel use; nothing runs
	/// when the small effect was never built.
	/// </summary>
	public void PlayAIJumpJets() {
		if (SmallThrustLeft != null) {
			jumpJetsAudio.RRPlay(true);
			SmallThrustLeft.Play();
			SmallThrustRight.Play();
			SmallThrustLeftLight.enabled = true;
			SmallThrustRightLight.enabled = true;
		}
	}

	public void DisableAIJumpJets() {
		if (jumpJetsAudio != null) {
			jumpJetsAudio.Stop();
		}
		if (SmallThrustLeft != null) {
			SmallThrustLeft.Stop();
			SmallThrustRight.Stop();
			SmallThrustLeftLight.enabled = false;
			SmallThrustRightLight.enabled = false;
		}
	}

	/// <summary>
	/// Runs for an actor this computer does not control: sound and effects only, no force and no
	/// fuel change. The big effect starts after the next fixed update through the coroutine, the
	/// small effect at once.
	/// </summary>
	public void MultiplayerTurnOnJumpJetsOnClientComputers() {
		jumpJetsAudio.RRPlay(true);
		StartCoroutine(MultiplayerShowInitialJumpJetsOnClientBike());
		MultiplayerShowFinalJumpJetsOnClientBike();
	}

	public void MultiplayerTurnOffJumpJetsOnClientComputers() {
		jumpJetsAudio.Stop();
		SmallThrustLeft.Stop();
		SmallThrustRight.Stop();
		SmallThrustLeftLight.enabled = false;
		SmallThrustRightLight.enabled = false;
	}

	IEnumerator MultiplayerShowInitialJumpJetsOnClientBike() {
		yield return new WaitForFixedUpdate();
		//Turn on the bigger, initial thruster effect
		BigThrustLeft.Play();
		BigThrustRight.Play();

		//'start' the lights (particle systems are linked to them via their alpha channel).
		BigThrustLeftLight.GetComponent<LightFadeScript>().ResetLightToInitIntensity();
		BigThrustRightLight.GetComponent<LightFadeScript>().ResetLightToInitIntensity();
	}

	void MultiplayerShowFinalJumpJetsOnClientBike() {
		SmallThrustLeft.Play();
		SmallThrustRight.Play();
		SmallThrustLeftLight.enabled = true;
		SmallThrustRightLight.enabled = true;
	}

	/// <summary>
	/// Example: with initJumpJetForce 10 and initJumpJetForwardThrust 30, velocity gains 10 along
	/// the bike's up axis and 30 along its forward axis in one step, whatever its mass, because
	/// velocity is set directly.
	/// </summary>
	IEnumerator ApplyInitJumpJetThrustAtNextFixedUpdate() {
		//We wait until our next fixed update to apply this "impulse". Waiting for the next fixed update allows all other adjustments to take affect first (ex: vertial drag)
		//One down side: every time you start up the jumpjets, you lose out on the next physics update of time.
		yield return new WaitForFixedUpdate();
		bikeRigidbody.velocity = bikeRigidbody.velocity + (bikeRigidbody.transform.up * initJumpJetForce)
			+ (bikeRigidbody.transform.forward * initJumpJetForwardThrust);
	}

	/// <summary>
	/// Called each fixed update during a burn. While every check holds it adds equal up and forward
	/// acceleration (10 each by default, mass-independent under ForceMode.Acceleration), uses one
	/// step of the budget and burns fuel. The first failing check, such as releasing the button or
	/// the budget reaching 0, runs the else branch that ends the burn.
	/// </summary>
	void ModulateContinuousJumpJetForce() {
		//As long as the player is still holding our jump jets
		if (actorController.AssociatedActor.IsPlayer && actorController.JumpJets.IsDown && FuelPercentageRemaining > 0f && actorController.AssociatedActor.CanDrive
		    && remainingFixedUpdatesTilAutoShutoff > 0) {
			bikeRigidbody.AddForce((bikeRigidbody.transform.up * extraJumpJetForce) + (bikeRigidbody.transform.forward * extraJumpJetForce), ForceMode.Acceleration);
			remainingFixedUpdatesTilAutoShutoff--;
			if (!RRDebug.InfiniteJumpJetFuel && !bike.infiniteJumpJetsForBike) {
				FuelPercentageRemaining -= (FuelPercentageLossPerSecond * Time.fixedDeltaTime);
			}
			// A step can take fuel slightly below 0, e.g. 0.0005 minus 0.001. Online the jets stay
			// on and the burn ends on the next step through the fuel check; offline they detach
			// here.
			if (FuelPercentageRemaining <= 0f && !OnlineMultiplayerController.onlineModeOn) {
				DetachJumpJets();
			}
			associatedActor.AssociatedPlayer.rrHUD.UpdateJumpJetFuelDisplay(FuelPercentageRemaining);
		}
		else {
			// Clearing jumpJetsOn stops FixedUpdate from calling this method, and the Time.time
			// stamp starts the recharge wait. The big effects are not stopped here.
			jumpJetsOn = false;
			bike.SuspendVerticalDragForceBecauseOfJumpJets = false;
			momentOfEndOfMostRecentJumpJet = Time.time;
			jumpJetsAudio.Stop();

			SmallThrustLeft.Stop();
			SmallThrustRight.Stop();
			SmallThrustLeftLight.enabled = false;
			SmallThrustRightLight.enabled = false;

			if (OnlineMultiplayerController.onlineModeOn) {
				associatedActor.myMultiplayerActorControllerScript.CallCmdTellServerITurnedOffJumpJets(FuelPercentageRemaining);
			}
		}
	}

	/// <summary>
	/// Zeroes fuel first, then sets newFuelAmount and refreshes the HUD only for an actor
	/// controlled by this computer; for any other control value fuel stays 0.
	/// </summary>
	public void ResetJumpJetFuel(float newFuelAmount) {
		FuelPercentageRemaining = 0f;
		if (associatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER) {
			FuelPercentageRemaining = newFuelAmount;
			associatedActor.AssociatedPlayer.rrHUD.UpdateJumpJetFuelDisplay(FuelPercentageRemaining);
		}
	}

	/// <summary>
	/// percentToAdd is in whole percent, so 25 adds 0.25. The sum is capped at 1: 0.9 plus 25 gives
	/// 1.15, stored as 1. There is no lower bound.
	/// </summary>
	public void AddToJumpJetFuel(int percentToAdd) {
		FuelPercentageRemaining += percentToAdd * 0.01f;
		if (FuelPercentageRemaining > 1f) {
			FuelPercentageRemaining = 1f;
		}
		associatedActor.AssociatedPlayer.rrHUD.UpdateJumpJetFuelDisplay(FuelPercentageRemaining);
	}

	/// <summary>
	/// Enabling the component lets Update and FixedUpdate run again. Repeat calls do nothing, and
	/// both this and RRDeactuate return true in every case.
	/// </summary>
	public bool RRActuate() {
		if (IsRRActuated) { return true; }
		enabled = true;
		IsRRActuated = true;
		return true;
	}

	public bool RRDeactuate() {
		if (!IsRRActuated) { return true; }
		// Stopping coroutines keeps a pending initial thrust from reaching the bike after
		// shutdown.
		StopAllCoroutines();
		enabled = false;
		IsRRActuated = false;
		return true;
	}
}
