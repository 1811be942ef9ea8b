/*
 * Drives one bike's kick lean, engine, brake and terrain audio, raycast crash detection, and every
 * way its rider gets knocked off. CheckInFrontForImpendingCrash and
 * CheckToSideForLateralImpendingCrash write hits into the shared crashRayCastHitData and, past
 * speed thresholds, call RayTraceCrashIntoObstacle, which removes HP, counts stats and starts
 * FallOfBikeFromHeadOnCrashIntoObstacleOrCar. Each FallOff entry point first returns early if
 * IsKnockedOffBike is already set, then calls UnifiedCrashMethod, which sets that flag so later
 * triggers are ignored. Each then pushes crashedBikePhysicsModel with impulses, ragdolls the rider
 * and, in most cases, schedules AttemptRespawnAfterKnockedOffBike after TimeBeforeRespawn.
 */
using System.Collections;
using UnityEngine;

public partial class RRBike : MonoBehaviour
{
	/// <summary>
	/// Returns the next kick lean value in three phases: windup toward kickWindupLeanDistance,
	/// extension toward kickLegExtendLeanDistance, then a return to 0. Each phase ends only when
	/// currentLeanValueFromExecutingKick comes within a tolerance of its target, so the phases
	/// advance only as that field moves toward each target.
	/// </summary>
	private float ComputeCurrentKickLean()
	{
		if (bCurrentKickLegExtensionComplete)
		{
			// Once the return phase is within 0.02 of zero, all three kick flags are cleared and
			// an exact 0 is returned, so the next kick starts again from windup.
			if (RRUtility.ValuesCloseTogether(currentLeanValueFromExecutingKick, 0f, 0.02f))
			{
				bCurrentKickLegExtensionComplete = false;
				bCurrentKickWindupLeanComplete = false;
				bDoAdditionalLeanFromDoingAKick = false;
				return 0f;
			}
			// The return runs at half the extension rate. For example, a rate of 10 at a deltaTime
			// of 0.02 gives t = 0.1, so each frame covers 10% of the remaining lean.
			return Mathf.Lerp(currentLeanValueFromExecutingKick, 0f, Time.deltaTime * kickLegExtendLeanLerp / 2f);
		}
		else
		{
			if (bCurrentKickWindupLeanComplete)
			{
				// The flag is set here, but this call still lerps toward the extension target. The
				// return phase begins on the next call.
				if (RRUtility.ValuesCloseTogether(currentLeanValueFromExecutingKick, kickLegExtendLeanDistance, 0.05f))
				{
					bCurrentKickLegExtensionComplete = true;
				}
				return Mathf.Lerp(currentLeanValueFromExecutingKick, kickLegExtendLeanDistance, Time.deltaTime * kickLegExtendLeanLerp);
			}
			// The windup tolerance is 0.025. As with extension, the phase switch takes effect on
			// the following call.
			if (RRUtility.ValuesCloseTogether(currentLeanValueFromExecutingKick, kickWindupLeanDistance, 0.025f))
			{
				bCurrentKickWindupLeanComplete = true;
			}
			// Online play uses its own windup lerp rate; the windup target is the same.
			if (OnlineMultiplayerController.onlineModeOn)
			{
				return Mathf.Lerp(currentLeanValueFromExecutingKick, kickWindupLeanDistance, Time.deltaTime * online_kickWindupLeanLerp);
			}
			return Mathf.Lerp(currentLeanValueFromExecutingKick, kickWindupLeanDistance, Time.deltaTime * kickWindupLeanLerp);
		}
	}

	/// <summary>
	/// Marks the cosmetic kicked lean active and sets the sign of KickedCosmeticLeanMultiplier
	/// through RRUtility: LEFT takes MakePositive, and any other side takes MakeNegative.
	/// </summary>
	private void BeginBeingKickedLean(MeleeCombatScript.AttackSide sideOfEnemyThatKickedUs)
	{
		doKickedCosmeticLean = true;
		if (sideOfEnemyThatKickedUs == MeleeCombatScript.AttackSide.LEFT)
		{
			RRUtility.MakePositive(ref KickedCosmeticLeanMultiplier);
			return;
		}
		RRUtility.MakeNegative(ref KickedCosmeticLeanMultiplier);
	}

	/// <summary>
	/// The multiplier set here scales the final motor volume in UpdateEngineSounds. It is 0.2 while
	/// a story plays and 1 otherwise.
	/// </summary>
	public void SetMotorVolumeLowForStory(bool isStoryPlaying)
	{
		if (isStoryPlaying)
		{
			contextBasedMotorVolumeMultiplier = 0.2f;
			return;
		}
		contextBasedMotorVolumeMultiplier = 1f;
	}


	/// <summary>
	/// Derives a motor power value from wheel rpm and gas, limits how fast it changes, then maps it
	/// linearly onto the pitch and volume ranges.
	/// </summary>
	private void UpdateEngineSounds()
	{
		lastCurrentMotorAudioPowerPercent = currentMotorAudioPowerPercent;
		// Abs makes reverse rpm count as power. For example, front and rear at 600 rpm with
		// rpmForMaxMotorAudioPower 1000 gives (1200 / 1.5) / 1000 = 0.8.
		currentMotorAudioPowerPercent = Mathf.Abs(((wheelColliderFront.rpm + wheelColliderRear.rpm) / 1.5f) / rpmForMaxMotorAudioPower);
		if (currentMotorAudioPowerPercent > 1f)
		{
			currentMotorAudioPowerPercent = 1f;
		}
		// Continuing the example, 0.8 at full gas (Gas.Value 1) becomes 0.8 * 1.0 / 2 = 0.4, and
		// at zero gas 0.8 * 0.7 / 2 = 0.28. With gas at 1 the value tops out at 0.5.
		currentMotorAudioPowerPercent = currentMotorAudioPowerPercent * (0.7f + 0.3f * ActorController.Gas.Value) / 2f;
		// Limits the change to 0.005 per call. Going from 0.3 toward 0.4 yields 0.305 on this
		// call, which avoids audible pitch jumps.
		if (Mathf.Abs(currentMotorAudioPowerPercent - lastCurrentMotorAudioPowerPercent) > 0.005f)
		{
			if (lastCurrentMotorAudioPowerPercent > currentMotorAudioPowerPercent)
			{
				currentMotorAudioPowerPercent = lastCurrentMotorAudioPowerPercent - 0.005f;
			}
			else
			{
				currentMotorAudioPowerPercent = lastCurrentMotorAudioPowerPercent + 0.005f;
			}
		}
		if (audioMotor != null)
		{
			audioMotor.pitch = minMotorAudioPitch + currentMotorAudioPowerPercent * (maxMotorAudioPitch - minMotorAudioPitch);
			audioMotor.volume = (minMotorAudioVolume + currentMotorAudioPowerPercent * (maxMotorAudioVolume - minMotorAudioVolume)) * contextBasedMotorVolumeMultiplier;
		}
	}

	/// <summary>
	/// The brake sound plays only while the brake is pressed, the bike is not in reverse, and at
	/// least one wheel state is not the enum's zero value.
	/// </summary>
	private void UpdateBrakingSounds()
	{
		float value = ActorController.Brake.Value;
		if (value > 0f && !isInReverseGear && (frontWheelState != 0 || rearWheelState != 0))
		{
			// Volume scales with rear rpm as a fraction of MaxWheelColliderRPM, clamped to 0..1,
			// so negative rpm gives silence.
			audioBrake.volume = value * initBrakeAudioVolume * Mathf.Clamp01(wheelColliderRear.rpm / MaxWheelColliderRPM);
			if (!audioBrake.isPlaying)
			{
				audioBrake.Play();
			}
		}
		else
		{
			// Stop is called on every update in which the conditions fail, not only on the update
			// where they first fail.
			audioBrake.Stop();
		}
	}

	/// <summary>
	/// Waits 0.2 seconds and stops the terrain sound only if neither wheel is back on bumpy
	/// terrain, so a short gap does not cut the loop.
	/// </summary>
	public IEnumerator ShutoffDrivingOnTerrainAudio()
	{
		yield return new WaitForSeconds(0.2f);
		if (frontWheelState != RRBike.WheelStates.ON_BUMPY_TERRAIN_SURFACE && rearWheelState != RRBike.WheelStates.ON_BUMPY_TERRAIN_SURFACE)
		{
			audioDrivingOnTerrain.Stop();
		}
	}

#region CRASH METHODS

	/// <summary>
	/// Set to Time.time in UnifiedCrashMethod, except on the branch for actors controlled over the
	/// network, which returns before reaching it.
	/// </summary>
	public float MomentWhenKnockedOffBike { get; private set; }

	/// <summary>
	/// Casts one ray forward. With a power shield, a hit car is flung and the rider is spared.
	/// Without one, a head-on enough hit into a car or a TAGCrashableObstacle crashes the rider
	/// when the relative speed passes the actor type's threshold.
	/// </summary>
	private void CheckInFrontForImpendingCrash()
	{
		Vector3 vector2, vector;
		// While grabbed, this uses the grabber's speed and velocity (and overwrites ForwardSpeed),
		// and casts from an offset on the grabber's side. The offset is negated for LEFT.
		if (AssociatedActor.currentCapabilityState == RRActor.CapabilityState.GRABBED_BY_OTHER_RIDER)
		{
			ForwardSpeed = AssociatedActor.ForwardSpeedOfActorWhoIsGrabbingUs;
			vector = AssociatedActor.VelocityOfActorWhoIsGrabbingUs;
			if (sideOfGrabberWhenGrabbed == MeleeCombatScript.AttackSide.LEFT)
			{
				vector2 = bikeTransform.TransformPoint(-CollisionRayTraceOffSetWhenGrabbed);
			}
			else
			{
				vector2 = bikeTransform.TransformPoint(CollisionRayTraceOffSetWhenGrabbed);
			}
		}
		else
		{
			vector2 = Rigidbody.position;
			vector = Rigidbody.velocity;
		}
		// The ray length is one physics step of travel plus 1. At ForwardSpeed 40 and
		// fixedDeltaTime 0.02 that is 0.8 + 1 = 1.8, and the power shield raises it to 9.
		float num = ForwardSpeed * Time.fixedDeltaTime + 1f; // Add 1f to give us a little padding.
		if (AssociatedActor.actorStats.powerShieldOnBike)
		{
			num *= 5f;
		}
		if (Physics.Raycast(vector2, bikeTransformForward, out crashRayCastHitData, num, crashInFrontRayTraceMask))
		{
			// With the shield, only hits on a CarOnBikeColliderScript react, and other hits do
			// nothing. A player gets shake and rumble, a non-player deals 1E+09 damage to the car,
			// and both add lift, push and spin impulses to the car.
			if (AssociatedActor.actorStats.powerShieldOnBike)
			{
				CarOnBikeColliderScript componentInParent = crashRayCastHitData.collider.GetComponent<CarOnBikeColliderScript>();
				if (componentInParent != null)
				{
					RRUtility.ChooseRandomAudioSource(audioCrashed).RRPlay(true);
					AssociatedActor.powerShieldBikeCrashCarEffect.Play();
					if (AssociatedActor.IsPlayer)
					{
						CameraShakeScriptNoCoroutines cameraShake = AssociatedActor.AssociatedPlayer.rrCamera.CameraShake;
						if (cameraShake != null)
						{
							cameraShake.DoShakeSimple(4, Vector3.one, 0.2f, 67.3f, TimeOffGroundUntilRiderStandup);
						}
						AssociatedActor.ActorController.SetRumble(0.3f, 1f);
					}
					else
					{
						componentInParent.associatedRigidbody.GetComponent<RRCar>().carHealthScript.DamageDealtAttempt(1E+09f, base.gameObject, null, null, false, false);
					}
					componentInParent.associatedRigidbody.AddForce(Vector3.up * BikePowershieldForce * 0.33f, ForceMode.Impulse);
					componentInParent.associatedRigidbody.AddForce(bikeTransform.forward * BikePowershieldForce * 1.5f, ForceMode.Impulse);
					componentInParent.associatedRigidbody.AddTorque(bikeTransform.right * 6f, ForceMode.Impulse);
					componentInParent.associatedRigidbody.AddTorque(bikeTransform.forward * 6f * Random.Range(-1.5f, 1.5f), ForceMode.Impulse);
				}
			}
			else
			{
				// Both vectors are flattened onto the ground. A head-on hit gives a dot near -1
				// and a glancing one near 0, so only hits below MaxRaytraceCrashDotProductForCrash
				// count.
				Vector3 a = new Vector3(crashRayCastHitData.normal.x, 0f, crashRayCastHitData.normal.z).normalized;
				Vector3 b = new Vector3(bikeTransformForward.x, 0f, bikeTransformForward.z).normalized;
				float num2 = Vector3.Dot(a, b);
				if (num2 < MaxRaytraceCrashDotProductForCrash)
				{
					bool flag = false;
					CarOnBikeColliderScript componentInParent2 = crashRayCastHitData.collider.GetComponent<CarOnBikeColliderScript>();
					// The speed is taken relative to the car. Offline it subtracts the car's
					// rigidbody velocity; online it subtracts the car's forward direction times
					// the shared traffic speed. Height is discarded afterwards.
					Vector3 vector3 = vector;
					if (componentInParent2 != null && componentInParent2.associatedRigidbody != null)
					{
						flag = true;
						if (OnlineMultiplayerController.onlineModeOn)
						{
							vector3 = vector - componentInParent2.associatedRigidbody.transform.forward * OnlineRRTrafficManager.Instance.speedOfMultiplayerCars;
						}
						else
						{
							vector3 = vector - componentInParent2.associatedRigidbody.velocity;
						}
					}
					vector3.y = 0f;
					if (flag || crashRayCastHitData.collider.GetComponent<TAGCrashableObstacle>() != null)
					{
						float num3 = vector3.magnitude;
						// Online AI crashes if grabbed and above 10, if a kill is credited and
						// above 40, or if above MinRelativeVelocityForNonKillClaimedCrash. Offline
						// AI crashes only in the first two cases, and the player only in the last.
						if (AssociatedActor.IsOnlineAI)
						{
							if ((AssociatedActor.currentCapabilityState == RRActor.CapabilityState.GRABBED_BY_OTHER_RIDER && num3 > 10f) || (AssociatedActor.HealthTracker.playerWhoWillGetCreditForKill != null && num3 > 40f) || num3 > MinRelativeVelocityForNonKillClaimedCrash)
							{
								RayTraceCrashIntoObstacle(num3, flag);
							}
						}
						else if (!AssociatedActor.IsPlayer)
						{
							if ((AssociatedActor.currentCapabilityState == RRActor.CapabilityState.GRABBED_BY_OTHER_RIDER && num3 > 10f) || (AssociatedActor.HealthTracker.playerWhoWillGetCreditForKill != null && num3 > 40f))
							{
								RayTraceCrashIntoObstacle(num3, flag);
							}
						}
						else if (num3 > MinRelativeVelocityForNonKillClaimedCrash)
						{
							RayTraceCrashIntoObstacle(num3, flag);
						}
					}
					// This counts every hit that passes the dot test, including those with no
					// crash.
					debugNumberOfCarCrashes++;
				}
			}
		}
	}

	/// <summary>
	/// Casts sideways in the direction of lateral motion from three points along the bike: 0.675
	/// ahead of the centre, the centre itself, and 0.675 behind.
	/// </summary>
	private void CheckToSideForLateralImpendingCrash()
	{
		float x = localVelocity.x;
		float num = 1.35f;
		float minCrashInFrontRaytraceDistance = MinCrashInFrontRaytraceDistance;
		// Moving left uses a minimum reach of 0.8, and moving right uses the magnitude of
		// MinCrashInFrontRaytraceDistance. At x = -20 and a step of 0.02, the reach is max(0.8,
		// 0.4) = 0.8.
		if (x < 0f)
		{
			minCrashInFrontRaytraceDistance = -0.8f;
		}
		float rayDist = Mathf.Max(Mathf.Abs(minCrashInFrontRaytraceDistance), Mathf.Abs(x) * Time.fixedDeltaTime);
		Vector3 rayDir = (x < 0f) ? -bikeTransformRight : bikeTransformRight;
		Vector3 position = Rigidbody.position;
		Vector3 position2 = Rigidbody.position + bikeTransformForward * num * 0.5f;
		Vector3 position3 = Rigidbody.position - bikeTransformForward * num * 0.5f;
		Vector3[] array = new Vector3[3]
		{
			position2,
			position,
			position3
		};
		for (int i = 0; i < array.Length; i++)
		{
			Vector3 origin = array[i];
			if (!Physics.Raycast(origin, rayDir, out crashRayCastHitData, rayDist, crashInFrontRayTraceMask))
			{
				continue;
			}
			Vector3 normalized = new Vector3(crashRayCastHitData.normal.x, 0f, crashRayCastHitData.normal.z).normalized;
			Vector3 velocity = Rigidbody.velocity;
			velocity.y = 0f;
			// The impact speed is the flattened velocity projected on the hit's flattened normal,
			// so sliding along a surface scores low.
			float num5 = Mathf.Abs(Vector3.Dot(velocity, normalized));
			CarOnBikeColliderScript componentInParent = crashRayCastHitData.collider.GetComponent<CarOnBikeColliderScript>();
			// Anything above 16.5 crashes. A car with a rigidbody crashes from above 10. The first
			// origin that triggers returns, so each call crashes at most once.
			if (num5 > 16.5f)
			{
				RayTraceCrashIntoObstacle(num5, componentInParent != null);
				return;
			}
			if (componentInParent != null && componentInParent.associatedRigidbody != null && num5 > 10f)
			{
				RayTraceCrashIntoObstacle(num5, true);
				return;
			}
		}
	}

	/// <summary>
	/// Shared crash handler for raycast hits. It returns early if the rider is already down or is a
	/// player whose mission has ended.
	/// </summary>
	public void RayTraceCrashIntoObstacle(float crashSpeed, bool crashedIntoCar)
	{
		if (IsKnockedOffBike || IsPlayerControlledActorAndMissionOver())
		{
			return;
		}
		// Online, HP is removed only on the computer that controls this actor. Offline, it is
		// always removed.
		if (OnlineMultiplayerController.onlineModeOn)
		{
			if (AssociatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER)
			{
				ActorHealthTracker actorHealthTracker = AssociatedActor.HealthTracker as ActorHealthTracker;
				actorHealthTracker.howWasIKilled = MeleeCombatScript.KillType.None;
				actorHealthTracker.RemoveBikeCrashedHP();
			}
		}
		else
		{
			ActorHealthTracker actorHealthTracker2 = AssociatedActor.HealthTracker as ActorHealthTracker;
			actorHealthTracker2.RemoveBikeCrashedHP();
		}
		if (AssociatedActor.IsPlayer)
		{
			if (crashedIntoCar)
			{
				BradaNo.Tools.Manager<RRStats>.Instance.NumberOfTrafficCrashesInCurrentMission++;
			}
			else
			{
				BradaNo.Tools.Manager<RRStats>.Instance.NumberOfEnvironmentCrashesInCurrentMission++;
			}
		}
		// Runs before the crash coroutine starts, because the coroutine's first step runs
		// UnifiedCrashMethod, which asks the grabber to release us, and this shake checks for the
		// grabbed state.
		ShakeCameraOfActorWhoIsGrabbingUsIfInAGrab();
		StartCoroutine(FallOfBikeFromHeadOnCrashIntoObstacleOrCar(crashSpeed, crashedIntoCar));
		AssociatedActor.UnchangingElements.myMeleeCombatScript.CrashActorThatWereGrabbingOnCrash(crashSpeed);
		AssociatedActor.UnchangingElements.myGeneralCombatScript.CancelCurrentCombatAction();
		// For an online player, network-controlled or online AI actors return here, skipping both
		// the server notice and the camera shake.
		if (AssociatedActor.IsPlayer)
		{
			if (OnlineMultiplayerController.onlineModeOn)
			{
				if (AssociatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK || AssociatedActor.IsOnlineAI)
				{
					return;
				}
				AssociatedActor.myMultiplayerActorControllerScript.CallCmdTellServerICrashed(crashSpeed);
			}
			CameraShakeScriptNoCoroutines cameraShake = AssociatedActor.AssociatedPlayer.rrCamera.CameraShake;
			if (cameraShake != null)
			{
				cameraShake.DoShakeSimple(4, Vector3.one, 0.1f, 67.3f, TimeOffGroundUntilRiderStandup);
			}
		}
	}

	/// <summary>
	/// Starts the crash sequence directly with crashedIntoCar false. There is no knocked-off guard
	/// and no HP removal.
	/// </summary>
	public void MultiplayerStartCrashBikeIntoObstaclesSequence(float crashSpeed)
	{
		StartCoroutine(FallOfBikeFromHeadOnCrashIntoObstacleOrCar(crashSpeed));
	}

	/// <summary>
	/// Shakes only the grabber's camera, and only when the grabber exists and is a player.
	/// </summary>
	private void ShakeCameraOfActorWhoIsGrabbingUsIfInAGrab()
	{
		if (AssociatedActor.currentCapabilityState != RRActor.CapabilityState.GRABBED_BY_OTHER_RIDER)
		{
			return;
		}
		RRActor actorWhoCurrentlyHasUsInAGrabMove = AssociatedActor.actorWhoCurrentlyHasUsInAGrabMove;
		if (!(actorWhoCurrentlyHasUsInAGrabMove == null) && actorWhoCurrentlyHasUsInAGrabMove.IsPlayer)
		{
			CameraShakeScriptNoCoroutines cameraShake = actorWhoCurrentlyHasUsInAGrabMove.AssociatedPlayer.rrCamera.CameraShake;
			if (cameraShake != null)
			{
				cameraShake.DoShakeSimple(4, Vector3.one, 0.1f, 67.3f, TimeOffGroundUntilRiderStandup);
			}
		}
	}

	/// <summary>
	/// The car case passes true so UnifiedCrashMethod delays enabling the crashed colliders.
	/// </summary>
	private IEnumerator FallOfBikeFromHeadOnCrashIntoObstacleOrCar(float crashSpeed, bool crashedIntoCar = false)
	{
		if (crashedIntoCar)
		{
			UnifiedCrashMethod(true);
		}
		else
		{
			UnifiedCrashMethod();
		}
		locationWhenKnockedOffBike = bikeTransform.position;
		RRUtility.ChooseRandomAudioSource(audioCrashed).RRPlay(true);
		wheelColliderRear.motorTorque = 0f;
		wheelColliderFront.motorTorque = 0f;
		// The upward impulse is crashSpeed times TimeAfterShotToKnockBikeBackwards, capped at 24
		// so fast crashes do not launch the bike unboundedly.
		float upwardForceToApply = Mathf.Min(crashSpeed * TimeAfterShotToKnockBikeBackwards, 24f);
		Vector3 crashForce = bikeTransformUp * upwardForceToApply;
		crashedBikePhysicsModel.AddForce(crashForce, ForceMode.Impulse);
		// The bike gets a random pitch spin of 5 to 9 and a roll spin of -4 to 4.
		float xAxisSpin = Random.Range(5f, 9f);
		crashedBikePhysicsModel.AddTorque(bikeTransformRight * xAxisSpin, ForceMode.Impulse);
		float zAxisSpin = Random.Range(-4f, 4f);
		crashedBikePhysicsModel.AddTorque(bikeTransformForward * zAxisSpin, ForceMode.Impulse);
		ActorController.SetRumble(0.2f, 1f);
		// Waits one physics step so the bike impulses apply before the rider becomes a ragdoll.
		// Car crashes pass 0.1 to ToggleRagdoll instead of 0.
		yield return new WaitForFixedUpdate();
		RagdollController ragdoll = AssociatedActor.GetRagdoll(true);
		if (crashedIntoCar)
		{
			ragdoll.ToggleRagdoll(true, 0.1f);
		}
		else
		{
			ragdoll.ToggleRagdoll(true, 0f);
		}
		ragdoll.AnimateRagdollUntilSettled(RagdollController.SpinDirection.Forward);
		yield return new WaitForSeconds(TimeBeforeRespawn);
		AttemptRespawnAfterKnockedOffBike(false);
		yield break;
	}

	/// <summary>
	/// Runs synchronously with no wait before the ragdoll. HP is removed without the online
	/// ownership check that RayTraceCrashIntoObstacle makes.
	/// </summary>
	public void FallOffBikeFromCollisionWithCar()
	{
		if (IsKnockedOffBike || IsPlayerControlledActorAndMissionOver())
		{
			return;
		}
		ActorHealthTracker actorHealthTracker = AssociatedActor.HealthTracker as ActorHealthTracker;
		actorHealthTracker.RemoveBikeCrashedHP();
		ShakeCameraOfActorWhoIsGrabbingUsIfInAGrab();
		UnifiedCrashMethod();
		locationWhenKnockedOffBike = bikeTransform.position;
		// The lift scales with speed: at ForwardSpeed 80 the impulse is 10, and at 40 it is 5. A
		// sideways impulse at tipBikeOverForceApplyPoint tips the bike over.
		crashedBikePhysicsModel.AddForce(bikeTransformUp * 10f * (ForwardSpeed / 80f), ForceMode.Impulse);
		crashedBikePhysicsModel.AddForceAtPosition(base.transform.right * 2f, tipBikeOverForceApplyPoint.position, ForceMode.Impulse);
		AssociatedActor.UnchangingElements.myGeneralCombatScript.CancelCurrentCombatAction();
		RagdollController ragdoll = AssociatedActor.GetRagdoll(true);
		ragdoll.ToggleRagdoll(true, 0f);
		ragdoll.AnimateRagdollUntilSettled(RagdollController.SpinDirection.None);
		StartCoroutine(WaitAndAttemptRespawn());
	}

	/// <summary>
	/// Ragdolls the rider first, then after one physics step lifts the root bone by
	/// HorizontalSpeedForGamepadRumble and spins it Backward.
	/// </summary>
	public IEnumerator FallOffBikeFromBeatDown()
	{
		if (IsKnockedOffBike || IsPlayerControlledActorAndMissionOver())
		{
			yield break;
		}
		UnifiedCrashMethod();
		RagdollController ragdoll = AssociatedActor.GetRagdoll(true);
		ragdoll.ToggleRagdoll(true, Time.fixedDeltaTime);
		yield return new WaitForFixedUpdate();
		ragdoll.ragdollRootBone.AddForce(Vector3.up * HorizontalSpeedForGamepadRumble, ForceMode.Impulse);
		ragdoll.AnimateRagdollUntilSettled(RagdollController.SpinDirection.Backward);
		crashedBikePhysicsModel.AddForceAtPosition(base.transform.up * 2.45f, beatDownForceApplyPoint.position, ForceMode.Impulse);
		float zAxisSpin = 0f;
		// Random.Range(0, 2) returns 0 or 1, so each roll direction is equally likely. The
		// negative spin is -2.5 to -1.5; the positive spin is 1.5 up to
		// FallingTimeForMaxSuspensionVolume.
		if (Random.Range(0, 2) == 0)
		{
			zAxisSpin = Random.Range(-2.5f, -1.5f);
		}
		else
		{
			zAxisSpin = Random.Range(1.5f, FallingTimeForMaxSuspensionVolume);
		}
		crashedBikePhysicsModel.AddTorque(bikeTransformForward * zAxisSpin, ForceMode.Impulse);
		locationWhenKnockedOffBike = bikeTransform.position;
		yield return new WaitForSeconds(TimeBeforeRespawn);
		// Online, respawn only if the rider is still knocked off after the wait. Offline, always.
		if ((OnlineMultiplayerController.onlineModeOn && IsKnockedOffBike) || !OnlineMultiplayerController.onlineModeOn)
		{
			AttemptRespawnAfterKnockedOffBike(false);
		}
		yield break;
	}

	/// <summary>
	/// Applies the shot force to the ragdoll after one physics step, then runs the bike fall and
	/// respawn as separate coroutines.
	/// </summary>
	public IEnumerator FallOffBikeFromGettingShot(Vector3 positionOfOurAttacker, float killShotForce)
	{
		if (IsKnockedOffBike || IsPlayerControlledActorAndMissionOver())
		{
			yield break;
		}
		UnifiedCrashMethod();
		RagdollController ragdoll = AssociatedActor.GetRagdoll(true);
		ragdoll.ToggleRagdoll(true, Time.fixedDeltaTime);
		yield return new WaitForFixedUpdate();
		ragdoll.AnimateRagdollUntilSettled(RagdollController.SpinDirection.None);
		ragdoll.ApplyGettingShotForceToBody(positionOfOurAttacker, killShotForce);
		StartCoroutine(ApplyBikeFallDownWhenActorShotForce());
		locationWhenKnockedOffBike = bikeTransform.position;
		StartCoroutine(WaitAndAttemptRespawn());
		yield break;
	}

	public void FallOffBikeFromGettingGrapplingHooked()
	{
		if (IsKnockedOffBike || IsPlayerControlledActorAndMissionOver())
		{
			return;
		}
		UnifiedCrashMethod();
		RagdollController ragdoll = AssociatedActor.GetRagdoll(true);
		ragdoll.ToggleRagdoll(true, 0f);
		// Unlike the other falls, the ragdoll keeps animating until told to stop rather than until
		// settled.
		ragdoll.AnimateUntilToldToStop(RagdollController.SpinDirection.None);
		locationWhenKnockedOffBike = bikeTransform.position;
		StartCoroutine(ApplyBikeFallDownWhenActorShotForce());
		StartCoroutine(WaitAndAttemptRespawn());
	}

	public IEnumerator FallOffBikeFromDeathZone()
	{
		if (IsKnockedOffBike || IsPlayerControlledActorAndMissionOver())
		{
			yield break;
		}
		// Online, the crash sound plays when the rider is off screen with a kill credited, and the
		// server is told either way. Offline, a player with fadeToBlackOnDeathZoneCrash gets the
		// fade and no sound, and anyone else gets the off-screen sound check.
		if (OnlineMultiplayerController.onlineModeOn)
		{
			if (OffScreenAndCrashedByPlayer())
			{
				RRUtility.ChooseRandomAudioSource(audioCrashed).RRPlay(true);
			}
			AssociatedActor.myMultiplayerActorControllerScript.CallCmdTellServerIHitADeathZone();
		}
		else if (AssociatedActor.IsPlayer && BradaNo.Tools.Manager<RRSceneManager>.Instance.fadeToBlackOnDeathZoneCrash)
		{
			AssociatedActor.AssociatedPlayer.rrHUD.ToggleFadeToBlackOnCrash(true);
		}
		else if (OffScreenAndCrashedByPlayer())
		{
			RRUtility.ChooseRandomAudioSource(audioCrashed).RRPlay(true);
		}
		UnifiedCrashMethod();
		// Pushes the bike downward at shotOffBikeForceApplyPoint, then ragdolls the rider after
		// one physics step.
		crashedBikePhysicsModel.AddForceAtPosition(-base.transform.up * 1.2f, shotOffBikeForceApplyPoint.position, ForceMode.Impulse);
		locationWhenKnockedOffBike = bikeTransform.position;
		yield return new WaitForFixedUpdate();
		RagdollController ragdoll = AssociatedActor.GetRagdoll(true);
		ragdoll.ToggleRagdoll(true, 0f);
		ragdoll.AnimateRagdollUntilSettled(RagdollController.SpinDirection.None);
		StartCoroutine(WaitAndAttemptRespawn());
		yield break;
	}

	/// <summary>
	/// Client-side counterpart that runs synchronously. It has no mission check and schedules no
	/// respawn itself.
	/// </summary>
	public void FallOffBikeFromDeathZone_OnlineClient()
	{
		if (IsKnockedOffBike)
		{
			return;
		}
		if (OffScreenAndCrashedByPlayer())
		{
			RRUtility.ChooseRandomAudioSource(audioCrashed).RRPlay(true);
		}
		UnifiedCrashMethod();
		crashedBikePhysicsModel.AddForceAtPosition(-base.transform.up * 1.2f, shotOffBikeForceApplyPoint.position, ForceMode.Impulse);
		locationWhenKnockedOffBike = bikeTransform.position;
		RagdollController ragdoll = AssociatedActor.GetRagdoll(true);
		ragdoll.ToggleRagdoll(true, 0f);
		ragdoll.AnimateRagdollUntilSettled(RagdollController.SpinDirection.Forward);
	}

	public IEnumerator FallOffBikeFromExplosion(Vector3 explosionCenterPoint)
	{
		if (IsKnockedOffBike || IsPlayerControlledActorAndMissionOver())
		{
			yield break;
		}
		UnifiedCrashMethod();
		// A fixed upward impulse of 24 plus 12 along the direction away from the blast, and a
		// pitch spin from 2 to HitByExplosionSpinTorque.
		crashedBikePhysicsModel.AddForce(Vector3.up * 24f, ForceMode.Impulse);
		Vector3 directionFromExplosionCenter = (crashedBikePhysicsModel.position - explosionCenterPoint).normalized;
		crashedBikePhysicsModel.AddForce(directionFromExplosionCenter * 24f * 0.5f, ForceMode.Impulse);
		crashedBikePhysicsModel.AddTorque(bikeTransformRight * Random.Range(2f, HitByExplosionSpinTorque), ForceMode.Impulse);
		ActorController.SetRumble(0.2f, 1f);
		locationWhenKnockedOffBike = bikeTransform.position;
		// Waits two physics steps before ragdolling. Respawn is scheduled only if the actor is
		// still alive.
		yield return new WaitForFixedUpdate();
		yield return new WaitForFixedUpdate();
		RagdollController ragdoll = AssociatedActor.GetRagdoll(true);
		ragdoll.ToggleRagdoll(true, Time.fixedDeltaTime);
		ragdoll.AnimateRagdollUntilSettled(RagdollController.SpinDirection.Forward);
		if (AssociatedActor.HealthTracker.isAlive)
		{
			StartCoroutine(WaitAndAttemptRespawn());
		}
		yield break;
	}

	public IEnumerator FallOffBikeFromHeadSlam()
	{
		if (IsKnockedOffBike || IsPlayerControlledActorAndMissionOver())
		{
			yield break;
		}
		UnifiedCrashMethod();
		locationWhenKnockedOffBike = bikeTransform.position;
		yield return new WaitForFixedUpdate();
		// The upward push at beatDownForceApplyPoint is applied one physics step after the crash
		// starts.
		crashedBikePhysicsModel.AddForceAtPosition(base.transform.up * 3.9f, beatDownForceApplyPoint.position, ForceMode.Impulse);
		RagdollController ragdoll = AssociatedActor.GetRagdoll(true);
		ragdoll.ToggleRagdoll(true, 0f);
		ragdoll.AnimateRagdollUntilSettled(RagdollController.SpinDirection.Forward);
		StartCoroutine(WaitAndAttemptRespawn());
		yield break;
	}

	/// <summary>
	/// Removes no HP itself. It cancels combat and ragdolls with a Backward spin.
	/// </summary>
	public void FallOffBikeFromReceivingTooMuchDamage()
	{
		if (IsKnockedOffBike || IsPlayerControlledActorAndMissionOver())
		{
			return;
		}
		ShakeCameraOfActorWhoIsGrabbingUsIfInAGrab();
		UnifiedCrashMethod();
		locationWhenKnockedOffBike = bikeTransform.position;
		AssociatedActor.UnchangingElements.myGeneralCombatScript.CancelCurrentCombatAction();
		RagdollController ragdoll = AssociatedActor.GetRagdoll(true);
		ragdoll.ToggleRagdoll(true, 0f);
		ragdoll.AnimateRagdollUntilSettled(RagdollController.SpinDirection.Backward);
		StartCoroutine(WaitAndAttemptRespawn());
	}

	/// <summary>
	/// Removes HP, pushes the bike up 5 and forward 1 at the beat-down point, and waits two physics
	/// steps before ragdolling.
	/// </summary>
	public IEnumerator FallOffBikeFromCriticalKick()
	{
		if (IsKnockedOffBike || IsPlayerControlledActorAndMissionOver())
		{
			yield break;
		}
		ActorHealthTracker actorHealthTracker = AssociatedActor.HealthTracker as ActorHealthTracker;
		actorHealthTracker.RemoveBikeCrashedHP();
		ShakeCameraOfActorWhoIsGrabbingUsIfInAGrab();
		UnifiedCrashMethod();
		locationWhenKnockedOffBike = bikeTransform.position;
		crashedBikePhysicsModel.AddForceAtPosition(base.transform.up * 5f, beatDownForceApplyPoint.position, ForceMode.Impulse);
		crashedBikePhysicsModel.AddForceAtPosition(base.transform.forward * 1f, beatDownForceApplyPoint.position, ForceMode.Impulse);
		yield return new WaitForFixedUpdate();
		yield return new WaitForFixedUpdate();
		RagdollController ragdoll = AssociatedActor.GetRagdoll(true);
		ragdoll.ToggleRagdoll(true, 0f);
		ragdoll.AnimateRagdollUntilSettled(RagdollController.SpinDirection.Forward);
		StartCoroutine(WaitAndAttemptRespawn());
		yield break;
	}

	/// <summary>
	/// Always false online. Offline, it blocks all crashes for a player once
	/// RRMission.IsMissionActuated is false.
	/// </summary>
	private bool IsPlayerControlledActorAndMissionOver()
	{
		if (OnlineMultiplayerController.onlineModeOn)
		{
			return false;
		}
		return AssociatedActor.IsPlayer && !RRMission.IsMissionActuated;
	}

	private IEnumerator WaitAndAttemptRespawn()
	{
		yield return new WaitForSeconds(TimeBeforeRespawn);
		AttemptRespawnAfterKnockedOffBike(false);
		yield break;
	}

	/// <summary>
	/// Common crash setup. BikeCrashed fires first on every call. An actor controlled over the
	/// network then gets a reduced path that sets the flag, cancels combat, detaches the hook,
	/// starts the crashed physics model, stops nitro and disables the bike-on-bike collider.
	/// </summary>
	private void UnifiedCrashMethod(bool delayBeforeEnablingCrashedColliders = false)
	{
		if (BikeCrashed != null)
		{
			BikeCrashed(this);
		}
		if (OnlineMultiplayerController.onlineModeOn && AssociatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK)
		{
			IsKnockedOffBike = true;
			AssociatedActor.UnchangingElements.myGeneralCombatScript.CancelCurrentCombatAction();
			DetachGrapplingHookOnCrash();
			StartCoroutine(TransitionToBikeCrashedPhysicsModel(delayBeforeEnablingCrashedColliders));
			SetNitro(false);
			bikeOnBikeCollider.ToggleBikeOnBikeColliderBecauseKnockedOffBikeOrRespawned(false);
			return;
		}
		IsKnockedOffBike = true;
		MomentWhenKnockedOffBike = Time.time;
		// Online AI only cancels combat. A player-controlled actor also gets braking setup, its
		// crash height recorded, HUD changes and hook detachment. Other AI crashed off screen by a
		// player get the crash light.
		if (OnlineMultiplayerController.onlineModeOn && AssociatedActor.IsOnlineAI)
		{
			AssociatedActor.UnchangingElements.myGeneralCombatScript.CancelCurrentCombatAction();
		}
		else if (AssociatedActor.IsPlayerControlled)
		{
			SetHighBrakeTorqueAndLowSidewaysFrictionBecauseMovingSlowly();
			yCoordinateWhenKnockedOffBike = bikeTransform.position.y;
			AssociatedActor.AssociatedPlayer.rrHUD.DisableWeaponCrossHair();
			if (AssociatedActor.UnchangingElements.rearViewMirrorCamera != null)
			{
				AssociatedActor.AssociatedPlayer.rrHUD.ToggleRearviewMirror(false);
			}
			AssociatedActor.UnchangingElements.myGeneralCombatScript.CancelCurrentCombatAction();
			DetachGrapplingHookOnCrash();
		}
		else if (OffScreenAndCrashedByPlayer())
		{
			AssociatedActor.UnchangingElements.offScreenCrashLightSource.gameObject.SetActive(true);
			AssociatedActor.UnchangingElements.offScreenCrashLightSource.GetComponent<LightFadeScript>().ResetLightToInitIntensity();
		}
		StartCoroutine(TransitionToBikeCrashedPhysicsModel(delayBeforeEnablingCrashedColliders));
		// The local online AI controller's magnet links are broken too when online, in addition to
		// the shared AIBikeController call.
		AIBikeController.BreakAllMagnetLinks();
		if (OnlineMultiplayerController.onlineModeOn)
		{
			AssociatedActor.UnchangingElements.myOnlineAIBikeController.BreakAllMagnetLinks();
		}
		SetNitro(false);
		UnfreezeAnyBikesTouchingUs();
		if (AssociatedActor.currentCapabilityState == RRActor.CapabilityState.GRABBED_BY_OTHER_RIDER)
		{
			AssociatedActor.TellActorToReleaseUsFromGrab();
		}
		bikeOnBikeCollider.ToggleBikeOnBikeColliderBecauseKnockedOffBikeOrRespawned(false);
	}

	/// <summary>
	/// True only when a kill credit exists and the bike is out of the camera's view.
	/// CheckIfInViewOfCamera refreshes isInViewOfCamera before it is read.
	/// </summary>
	private bool OffScreenAndCrashedByPlayer()
	{
		if (AssociatedActor.HealthTracker.playerWhoWillGetCreditForKill != null)
		{
			CheckIfInViewOfCamera();
			return !isInViewOfCamera;
		}
		return false;
	}
	#endregion
}
