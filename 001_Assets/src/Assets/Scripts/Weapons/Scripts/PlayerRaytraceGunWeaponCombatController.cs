/*
 * Runs a hitscan gun held by a bike rider. Each frame it either polls local fire input or, for an
 * actor controlled over the network, replays that shooter's shots as visual tracers and impacts
 * without damage. A local shot uses a round, plays effects, waits for the next physics step, then
 * auto-aims and raycasts to apply force, damage and an impact effect, and shows the hit crosshair
 * when a rider part or car is struck. Network calls set or clear makeClientBulletsHappen, which
 * Update reads to repeat automatic-fire visuals. currentGunNextShotAllowedTimer paces shots, and
 * momentOfMostRecentCursorChange decides which crosshair coroutine may restore the standard
 * crosshair.
 */
using UnityEngine;
using System.Collections;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

public class PlayerRaytraceGunWeaponCombatController : PlayerRayTraceProjectileWeaponCombatController
{
	const float DurationToChangeCrosshairAfterAHit = 0.5f;
	
	protected RayTraceProjectileWeapon myRayTraceProjectileWeapon;

	bool rapidFireGunCurrentlyShooting = false;
	/// <summary>
	/// Starts far in the past; StartupWeapon sets it to the draw time plus the pull-out wait, and
	/// each shot moves it forward by minTimeBetweenShots.
	/// </summary>
	float currentGunNextShotAllowedTimer = -10000;
	
	float BulletTracerLength = 300f;

	float momentOfMostRecentCursorChange;

	
	/// <summary>
	/// Set by MakeMultiplayerRapidFireGunShotHappenOnOtherClients and cleared by
	/// MakeMultiplayerGunShotStopHappeningOnOtherClients; while it is true, Update keeps drawing
	/// replayed shots.
	/// </summary>
	public bool makeClientBulletsHappen; //affects the gun hitting other objects on the client branch of currently-bike-riding actors
	/// <summary>
	/// Time of the last replayed automatic shot, used to draw at most one every 0.1 seconds.
	/// </summary>
	float momentOfMostRecentProjectileFire;


	public override void StartupWeapon()
	{
		base.StartupWeapon();
		
		// Index 0 is needed because the empty-clip, trigger-release and replay paths play
		// SingleShotFireAudioSources[0] directly.
		if(projectileWeapon.SingleShotFireAudioSources.Length < 1  ||  projectileWeapon.SingleShotFireAudioSources[0] == null)
		{
			PDLogger.LogWarning(this, "Asset-Your weapon " + gameObject.name + " is missing audio source(s) for gunshots.");
			RRUtility.ErrorPause();
		}
		
		
		myRayTraceProjectileWeapon = GetComponent<RayTraceProjectileWeapon>();
		currentGunNextShotAllowedTimer = Time.time + timePlayerHasToWaitBeforeHeCanFireRightAfterHePullsOutWeapon;
	}


	protected override void Update()
	{
		if(!IsWeaponStartedUp)
		{
			PDLogger.LogWarning(this, "A weapon script is doing its Update() but somehow hasn't been started up. Disabling this script now.");
			this.enabled = false;
			return;
		}
		
		
		// A network-controlled actor reads no input and skips base.Update. At START_OF_RACE the
		// replay is stopped first, so the flag is false and nothing is drawn on that frame.
		if(OnlineMultiplayerController.onlineModeOn &&  associatedPlayer.actor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK)
		{
			if(OnlineMultiplayerController.Instance.currentMode == OnlineMultiplayerController.CurrentMode.START_OF_RACE  &&  makeClientBulletsHappen)
				MakeMultiplayerGunShotStopHappeningOnOtherClients();

			if(makeClientBulletsHappen)
				MakeMultiplayerAutomaticShotHappenOnOtherClients();

			return;
		}

		base.Update();
	
		// A coroutine starts every frame but runs at once up to its first yield, so a frame
		// without a shot ends at once with nothing left pending.
		if(!projectileWeapon.fullAuto)
			StartCoroutine(CheckForSingleShotGunFire());
		else
			StartCoroutine(CheckForRapidFireGunFire());
	}



	/// <summary>
	/// Stops the looping fire sound if the script is disabled mid-burst.
	/// </summary>
	void OnDisable()
	{
		if(rapidFireGunCurrentlyShooting)
			projectileWeapon.AutomaticLoopingFireSource.Stop();

		rapidFireGunCurrentlyShooting = false;
	}




	IEnumerator CheckForSingleShotGunFire()
	{
		// Strict comparison: with minTimeBetweenShots 0.5 and a shot at t=10, the next shot needs
		// a time above 10.5.
		if(Time.time > currentGunNextShotAllowedTimer)
		{	
			if(actorController.Fire.Pressed  ||  actorController.AttackLeft.Pressed  ||  actorController.AttackRight.Pressed)
			{
				if(!IsWeaponEmpty  &&  !associatedPlayer.actor.Bike.IsKnockedOffBike)
				{
					// Other clients are told first, so they can play their replay of this single
					// shot.
					if(OnlineMultiplayerController.onlineModeOn)
					{
						associatedPlayer.actor.myMultiplayerActorControllerScript.CallCmdCallSingleShotOnOtherClients();
						associatedPlayer.actor.myMultiplayerActorControllerScript.localPlayerOnlineStats.CallCmdAddGunShot();
					}

					currentGunNextShotAllowedTimer = Time.time + projectileWeapon.minTimeBetweenShots;
						
					projectileWeapon.MuzzleFlashPrefab.Play();
					riderAnimScript.GunRecoil(projectileWeapon.RecoilAnimationPercent);
						
	
					// Rumble, the round count and the gunshot sound only run when this player has
					// a camera.
					if(associatedPlayer.rrCamera != null)
					{
						actorController.SetRumble(.12f, .8f);
						DecrementRoundsRemaining();
						RRUtility.ChooseRandomAudioSource(projectileWeapon.SingleShotFireAudioSources).RRPlay();
					}

					
					// The raycast and camera shake run after the next fixed update, so they use
					// colliders as of that physics step.
					yield return new WaitForFixedUpdate();



					if(associatedPlayer.rrCamera != null)
					{
						AutoAimAndRayTraceFireBullet();

						CameraShakeScriptNoCoroutines camShake = associatedPlayer.rrCamera.CameraShake;
						if(camShake != null)
							camShake.DoShakeSimple(NumberOfCameraShakesPerShot, //number of shakes per shot
					                          new Vector3(.2f, .5f, 1.1f),
			                                  CameraShakeTranslateMultiplier, CameraShakeSpeed, .8f);
					}


	            	// No shell step after the last round. In this class the coroutine does
	            	// nothing; subclasses can override it.
	            	if(!IsWeaponEmpty)
						StartCoroutine(WaitThenEjectSpentShell());
				}
			}
		}
	}

	virtual protected IEnumerator WaitThenEjectSpentShell()
	{
		yield return null;
	}

	
	IEnumerator CheckForRapidFireGunFire()
	{	
		// IsDown means the trigger is held, unlike the Pressed checks used for single shots, so
		// holding it keeps firing.
		bool isTriggerDown = actorController.Fire.IsDown || actorController.AttackLeft.IsDown || actorController.AttackRight.IsDown;
		
		if(isTriggerDown  && !IsWeaponEmpty && !associatedPlayer.actor.Bike.IsKnockedOffBike)
		{
			// The looping sound starts once per burst; the flag stops it from restarting every
			// frame.
			if(!rapidFireGunCurrentlyShooting)
			{
				rapidFireGunCurrentlyShooting = true;
				projectileWeapon.AutomaticLoopingFireSource.RRPlay();
			}
			
			if(Time.time > currentGunNextShotAllowedTimer)
			{
				if(OnlineMultiplayerController.onlineModeOn)
				{
					associatedPlayer.actor.myMultiplayerActorControllerScript.CallCmdCallRapidFireShotOnOtherClients();
					associatedPlayer.actor.myMultiplayerActorControllerScript.localPlayerOnlineStats.CallCmdAddGunShot();
				}

				currentGunNextShotAllowedTimer = Time.time + projectileWeapon.minTimeBetweenShots;
	
				// The shell is ejected right away on each rapid-fire shot, with no delay
				// coroutine.
				projectileWeapon.EjectExpendedShell();
				projectileWeapon.MuzzleFlashPrefab.Play();
				riderAnimScript.GunRecoil(projectileWeapon.RecoilAnimationPercent);
				
				if(associatedPlayer.rrCamera != null)
				{
					DecrementRoundsRemaining();
					actorController.SetRumble(.1f, .6f);
				}
				
				
				yield return new WaitForFixedUpdate();
				
				if(associatedPlayer.rrCamera != null)
				{
					AutoAimAndRayTraceFireBullet();
					CameraShakeScriptNoCoroutines camShake = associatedPlayer.rrCamera.CameraShake;
					if(camShake != null)
						camShake.DoShakeSimple(NumberOfCameraShakesPerShot, //number of shakes per shot
					                          new Vector3(.2f, .5f, 1.1f),
			                                  CameraShakeTranslateMultiplier, CameraShakeSpeed, .8f);
				}
				
				
				// Running empty ends the burst: the loop stops, one single-shot clip plays as the
				// last report, and other clients are told to stop.
				if(IsWeaponEmpty)
				{
					rapidFireGunCurrentlyShooting = false;
					projectileWeapon.AutomaticLoopingFireSource.Stop();
					projectileWeapon.SingleShotFireAudioSources[0].RRPlay();

					if(OnlineMultiplayerController.onlineModeOn)
						associatedPlayer.actor.myMultiplayerActorControllerScript.CallCmdStopShootingOnOtherClients();
				}
			}
		}
		
		else if(rapidFireGunCurrentlyShooting) //if our weapon is a full auto, but our trigger stopped getting pulled, stop the loop and enable the single shot sound clip
		{
			rapidFireGunCurrentlyShooting = false;
			projectileWeapon.AutomaticLoopingFireSource.Stop();
			projectileWeapon.SingleShotFireAudioSources[0].RRPlay();


			if(OnlineMultiplayerController.onlineModeOn)
				associatedPlayer.actor.myMultiplayerActorControllerScript.CallCmdStopShootingOnOtherClients();
		}
	}



	//for making this player's character's bullets show up on other players' branches
	public void MakeMultiplayerRapidFireGunShotHappenOnOtherClients()
	{
		// Starts the looping sound for automatic guns, or plays one single-shot clip otherwise.
		// Setting the flag makes Update keep drawing tracers until the stop call clears it.
		if(projectileWeapon.fullAuto)
			projectileWeapon.AutomaticLoopingFireSource.RRPlay();
		else
			projectileWeapon.SingleShotFireAudioSources[0].RRPlay();
		
		projectileWeapon.EjectExpendedShell();
		projectileWeapon.MuzzleFlashPrefab.Play();
		
		
		//RAYTRACE
		makeClientBulletsHappen = true;
	}
	
	public void MakeMultiplayerGunShotStopHappeningOnOtherClients()
	{
		if(projectileWeapon.fullAuto)
			projectileWeapon.AutomaticLoopingFireSource.Stop();
		
		
		//RAYTRACE
		makeClientBulletsHappen = false;
	}
	
	public void MakeMultiplayerSingleShotHappenOnOtherClients()
	{
		projectileWeapon.SingleShotFireAudioSources[0].RRPlay();
		projectileWeapon.EjectExpendedShell();
		projectileWeapon.MuzzleFlashPrefab.Play();


		//RAYTRACE
		CreateBulletTracer();
		RaytraceShootAtEnvironmentButDontDoDamage();
	}


	
	void MakeMultiplayerAutomaticShotHappenOnOtherClients()
	{
		// Example: last replayed shot at 3.00; a frame at 3.05 returns early, and a frame at 3.12
		// draws a new tracer.
		if(Time.time - momentOfMostRecentProjectileFire < .1f)
			return;

		momentOfMostRecentProjectileFire = Time.time;
		
		//RAYTRACE
		CreateBulletTracer();
		RaytraceShootAtEnvironmentButDontDoDamage();
	}

	
	
	void CreateBulletTracer()
	{
		// The tracer prefab comes from the multiplayer controller and is spawned from the pool.
		LineRenderer bulletTracer = OnlineMultiplayerController.Instance.multiplayerBulletTracerPrefab;
		if(bulletTracer != null)
		{		
			bulletTracer = Manager<RRSpawnPool>.Instance.Spawn(bulletTracer) as LineRenderer;

			// Points are stored in the tracer's local space. Parenting it to the vehicle
			// afterwards makes the line move with the bike.
			bulletTracer.SetPosition(0, bulletTracer.transform.InverseTransformPoint(projectileWeapon.WeaponTip.position)); //the bullet tracer begins at the weapon tip
			Vector3 bulletEndLocation = projectileWeapon.WeaponTip.position + projectileWeapon.WeaponTip.forward * BulletTracerLength;
			bulletTracer.SetPosition(1, bulletTracer.transform.InverseTransformPoint(bulletEndLocation)); //the bullet tracer ends a fixed length down the weapon tip's forward direction
			bulletTracer.transform.parent = associatedPlayer.actor.VehicleTransform;
		}

		else //this should never occur
		{
			PDLogger.LogWarning(this, "Bullet tracer prefab not found for weapon " + base.name);
		}
	}
	
	
	void RaytraceShootAtEnvironmentButDontDoDamage()
	{
		Vector3 bulletDir = projectileWeapon.WeaponTip.forward;
		
		RaycastHit hit;
		
		// Visual only: a 50 m ray that makes an impact effect and does no damage or force.
		if(Physics.Raycast(projectileWeapon.WeaponTip.position, bulletDir, out hit, 50f, OnlineMultiplayerController.Instance.shootableLayers))
		{
			Manager<ImpactEffectsManager>.Instance.CreateImpactEffect(myRayTraceProjectileWeapon.bulletRayTraceSubstanceTag, hit.collider.GetComponent<TAGSubstance>(), hit.transform, hit.point,  Quaternion.LookRotation(hit.normal));
		}
	}



	
	protected void AutoAimAndRayTraceFireBullet()
	{
		Camera cam = associatedPlayer.rrCamera.Camera;
		
		RayTraceProjectileWeapon rayTraceGun = projectileWeapon as RayTraceProjectileWeapon; //these directions will change if we're using autoaim
		
		// Scales the radius from a 1280-pixel-wide reference. For example, 40 px at a
		// 1920-pixel-wide screen becomes 60 px.
		float pixelRadius = rayTraceGun.autoAimCloseRangePxRadiusStandard * cam.pixelWidth / 1280f;
		cam.ResetWorldToCameraMatrix();  // upgrade the AI with the latest camera position
		
		
		Vector3 directionToFireBullet;
		Transform crosshairTargetedTransform = associatedPlayer.cameraPivot.GetBestEligibleAutoAimTarget((projectileWeapon as RayTraceProjectileWeapon).autoAimMode, pixelRadius, PlayerCameraPivot.AutoAimTargetType.GUN_TARGET);
		
		//if we have a target, stop the bullet where the target is. If we don't have a target, set the target to the actual crosshair position so the nothingess of the crosshair targeting is abstracted
		if(crosshairTargetedTransform != null)
		{	
			directionToFireBullet = (crosshairTargetedTransform.position - cam.transform.position).normalized;
			
			// If the ray from the player reaches the target, the normal raycast hit is used. If
			// not, the auto-aim target is still hit directly at its own position.
			bool rayCastSuccessOnCrosshairTargetedTransform = RayTraceFromPlayerApproxPosition(directionToFireBullet, crosshairTargetedTransform);
			
			// TargetHitViaRayCastBullet reads the inherited rayTraceHitData instead of taking a
			// hit argument. It is only called after RayTraceFromPlayerApproxPosition returns true.
			if(rayCastSuccessOnCrosshairTargetedTransform)
				TargetHitViaRayCastBullet(directionToFireBullet);
			else
				TargetHitViaAutoAimBullet(crosshairTargetedTransform, directionToFireBullet);
		}
		
		//no target found via ray cast or autoaim, so we just ray cast forward. This has to happen because some weapons (example Sniper Rifle, Rocket Launcher) doesn't let you fire at the environment unless you hit a crosshair target
		else
		{
			// With no target, the bullet goes straight along the camera forward; a miss has no
			// effect.
			directionToFireBullet = cam.transform.forward;
			bool rayCastSuccess = RayTraceFromPlayerApproxPosition(directionToFireBullet);
			if(rayCastSuccess)
				TargetHitViaRayCastBullet(directionToFireBullet);
		}


	}
	
	
	
	void TargetHitViaAutoAimBullet(Transform targetHit, Vector3 directionToTarget)
	{
		//changes the targetHit to .collider if the thing we hit is an autoAimHelper. autoAimHelpers are meant to have colliders attached and get all collision functionality from their colliders
		AutoAimHelperScript autoAimScript = targetHit.GetComponent<AutoAimHelperScript>();
		if(autoAimScript != null)
			targetHit = autoAimScript.AssociatedCollider.transform;
		
		// Force is applied at the target's origin, not at a surface point, and damage goes to the
		// collider on that same transform.
		ApplyProjectileHitForce(directionToTarget, targetHit.position, targetHit.GetComponent<Rigidbody>());
		DamageObjectThatProjectileHit(targetHit.GetComponent<Collider>());
		
		Manager<ImpactEffectsManager>.Instance.CreateImpactEffect(raytraceProjectileWeapon.bulletRayTraceSubstanceTag, targetHit.GetComponent<TAGSubstance>(), targetHit, targetHit.position, Quaternion.LookRotation(directionToTarget));
		CheckForCrosshairChange(targetHit);
	}
	
	
	
	void TargetHitViaRayCastBullet(Vector3 rayCastDirection)
	{
		// Force goes at the exact ray hit point, and the impact effect faces along the surface
		// normal.
		ApplyProjectileHitForce(rayCastDirection, rayTraceHitData.point, rayTraceHitData.transform.GetComponent<Rigidbody>());
		DamageObjectThatProjectileHit(rayTraceHitData.collider);
		
		Manager<ImpactEffectsManager>.Instance.CreateImpactEffect(raytraceProjectileWeapon.bulletRayTraceSubstanceTag, rayTraceHitData.collider.GetComponent<TAGSubstance>(), rayTraceHitData.collider.transform, rayTraceHitData.point,  Quaternion.LookRotation(rayTraceHitData.normal));
		CheckForCrosshairChange(rayTraceHitData.collider.transform);
	}


	void CheckForCrosshairChange(Transform thingThatWeShot)
	{
		//if we hit a player piece or a car, make crosshair change
		if(thingThatWeShot.GetComponent<TAGRiderPart>() || (thingThatWeShot.GetComponent<RRCarReferences>() && thingThatWeShot.GetComponent<RRCarReferences>().myCarObject.GetComponent<RRAdvancedCar>()))
		{
			// The time stamp lets only the newest crosshair coroutine restore the standard
			// crosshair.
			momentOfMostRecentCursorChange = Time.time;
			StartCoroutine(ChangeCrosshairToShowAHitForAwhile());
		}
	}


	
	IEnumerator ChangeCrosshairToShowAHitForAwhile()
	{
		float momentWhenCoroutineStarted = Time.time;

		SetCurrentGUICrosshair(GUICrosshairHitTarget);
		yield return new WaitForSeconds(DurationToChangeCrosshairAfterAHit);

		// Example: hits at t=1.0 and t=1.3. At 1.5 the first coroutine sees 1.0 is not 1.3 and
		// leaves the hit crosshair; the second restores it at 1.8.
		if(momentWhenCoroutineStarted == momentOfMostRecentCursorChange)
			SetCurrentGUICrosshair(GUICrosshairStandard);
	}
}
