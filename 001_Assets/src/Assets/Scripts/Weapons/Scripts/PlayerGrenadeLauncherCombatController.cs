using UnityEngine;
using System.Collections;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

/// <summary>
/// Fires a physical grenade. A short raycast down the crosshair can detonate it on the spot first.
/// In online mode, the launch position and velocity are sent to the server once the launch force
/// has taken effect.
/// </summary>
public class PlayerGrenadeLauncherCombatController : PlayerProjectileWeaponCombatController
{
	const float TimeAfterRaytraceHitToMakeGrenadeGoAway = 0.05f;

	const float TimeAfterStartEjectAnimationToCreateEmptyCartridge = 0.16f;

	const float DurationToChangeCrosshairAfterAHit = 0.5f;

	
	public LayerMask OnlineRayTraceCollidableLayers;

	[TooltipAttribute("When we do our short range raytrace on our grenade launcher, these are the layers that we'll collide with.")]
	[SerializeField]
	LayerMask RayTraceCollidableLayers;



	public bool ExplosionAlreadyHappenedDueToRayTraceHit { get; private set; }



	
	protected PhysicalProjectileWeapon myPhysicalProjectileWeapon;
	float currentGunNextShotAllowedTimer = -10000;
	
	[TooltipAttribute("For the first few meters of our grenade launcher shot, we'll just draw a raytrace straight down the line of the crosshair to determine where we hit. This helps account for the fact that physics often don't update fast enough to catch grenade collisions.")]
	[SerializeField]
	float ShortRangeRayTraceDistance = 20;
	
	/// <summary>
	/// Applied with ForceMode.Acceleration, so mass is ignored. Over one 0.02 s physics step, the z
	/// value of 10000 adds about 200 units/s forward.
	/// </summary>
	Vector3 grenadePhysProjectileInitForce = new Vector3(0, 7f, 10000f); //the force that the physics grenade is initialized with. It emanates out from the position of the grenade, since the gun, in the process of firing, is always trying to look at the crosshair's position
	
	protected Grenade mostRecentProjectileFired;

	bool justShotGrenadeAndNeedToSendInfoToOnlineClients = false;

	float timeGrenadeWasFired = 0;

	float momentOfMostRecentCursorChange;




	protected override void Update()
	{
		if(!IsWeaponStartedUp)
		{
			PDLogger.LogWarning(this, "Setup-A weapon script is doing its Update() but somehow hasn't been started up. It's probably free-standing in the scene. Disabling this script now.");
			this.enabled = false;
			return;
		}

		base.Update();
		
		// The grenade starts at the bike's velocity, and AddForce only acts on the next physics
		// step. Sending is held until the grenade moves more than 50 units/s faster than the bike
		// (2500 = 50²), so the real launch velocity goes out.
		if(justShotGrenadeAndNeedToSendInfoToOnlineClients && mostRecentProjectileFired != null)
		{
			Vector3 grenadeVelocity = mostRecentProjectileFired.GetComponent<Rigidbody>().velocity; //in these two lines of code and the corresponding one on the server, we calculate where the grenade will be after a second by using the grenade's velocity
			Vector3 bikeVelocityDiff = grenadeVelocity - associatedPlayer.actor.Bike.Rigidbody.velocity;

			if(bikeVelocityDiff.sqrMagnitude > 2500)
			{
				float timePassedSinceItWasFired = Time.time - timeGrenadeWasFired;
				// Straight-line rewind that ignores gravity. Example: 0.1 s after firing at 200
				// units/s, the sent position is 20 units behind the current one.
				Vector3 grenadePositionFromFiringMomentIfItHadNoAcceleration = mostRecentProjectileFired.transform.position - timePassedSinceItWasFired * grenadeVelocity; //we want to figure out where the grenade was at the moment it was fired. To do this, we use dist = rate * time
				associatedPlayer.actor.myMultiplayerActorControllerScript.CallCmdFireGrenadeLauncher(grenadePositionFromFiringMomentIfItHadNoAcceleration, grenadeVelocity);
				justShotGrenadeAndNeedToSendInfoToOnlineClients = false;
			}
		}
		
		CheckForGrenadeLauncherFire();
	}

	

	public override void StartupWeapon()
	{
		base.StartupWeapon();
		
		myPhysicalProjectileWeapon = GetComponent<PhysicalProjectileWeapon>();
		bikeRigidbody = associatedPlayer.actor.Bike.Rigidbody;
		// Firing is blocked for a short delay after the weapon is drawn.
		currentGunNextShotAllowedTimer = Time.time + timePlayerHasToWaitBeforeHeCanFireRightAfterHePullsOutWeapon;
	}
	
	
	
	void FirePhysicalGrenade(bool rayTraceHitCausedExplosion)
	{
		PhysicalProjectileWeapon PhysProjectileWeapon = weapon as PhysicalProjectileWeapon;
		Vector3 weaponToCrosshairDir = (lineOfFireEndPoint.position - projectileWeapon.WeaponTip.position).normalized;
		
		// Spawns 2 units ahead of the tip toward the crosshair.
		mostRecentProjectileFired = Instantiate(PhysProjectileWeapon.PhysicalProjectile, projectileWeapon.WeaponTip.position + weaponToCrosshairDir*2, Quaternion.identity) as Grenade;
		mostRecentProjectileFired.WeaponThatGrenadeCameFrom = weapon;
		
		Transform grenadeTransform = mostRecentProjectileFired.transform;
		// Forward must be set before the force is built, because the force is expressed in the
		// grenade's own axes.
		grenadeTransform.forward = weaponToCrosshairDir;
		
		Vector3 worldInitForce = grenadeTransform.right * grenadePhysProjectileInitForce.x  +  grenadeTransform.up * grenadePhysProjectileInitForce.y  +  grenadeTransform.forward * grenadePhysProjectileInitForce.z;
		
		
		if(associatedPlayer.actor.Bike.FrontWheelState != RRBike.WheelStates.IN_AIR  &&  associatedPlayer.actor.Bike.RearWheelState != RRBike.WheelStates.IN_AIR)
		{	
			Vector3 bikeUpVector = grenadeTransform.up * Vector3.Dot(bikeRigidbody.velocity, grenadeTransform.up);

			//if both wheels are grounded, we don't want to use the Z sloped velocity of the rider. Just the Y velocity of the bike
			mostRecentProjectileFired.GetComponent<Rigidbody>().velocity = bikeRigidbody.velocity  -  bikeUpVector;
		}
		else
			mostRecentProjectileFired.GetComponent<Rigidbody>().velocity = bikeRigidbody.velocity;
		
		mostRecentProjectileFired.GetComponent<Rigidbody>().AddForce(worldInitForce, ForceMode.Acceleration);


		//in online mode, we sync the position to the server and have the server initialize the grenade in the right position
		if(OnlineMultiplayerController.onlineModeOn  &&  !rayTraceHitCausedExplosion)
		{
			justShotGrenadeAndNeedToSendInfoToOnlineClients = true;
			timeGrenadeWasFired = Time.time;
		}
	}
	
	
	
	protected void CheckForGrenadeLauncherFire()
	{	
		if(associatedPlayer.actor.Bike.IsKnockedOffBike)
			return;
		
		//if in online mode, don't fire yet unless you're the player on this computer, or the player on this computer is a client and we're checking the server's version of the player. This is represented by the two conditions below.
		if(OnlineMultiplayerController.onlineModeOn  &&  associatedPlayer.actor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK)
			return;
		
		if(Time.time > currentGunNextShotAllowedTimer)
		{	
			if(actorController.Fire.Pressed || actorController.AttackLeft.Pressed || actorController.AttackRight.Pressed)
			{
				// Ammo, cooldown, recoil, sound, shake, rumble and flash all happen before the
				// grenade is spawned.
				DecrementRoundsRemaining();
				currentGunNextShotAllowedTimer = Time.time + projectileWeapon.minTimeBetweenShots;
				riderAnimScript.GunRecoil(projectileWeapon.RecoilAnimationPercent);
				RRUtility.ChooseRandomAudioSource(projectileWeapon.SingleShotFireAudioSources).RRPlay();
				
				//do shake
				CameraShakeScriptNoCoroutines shakeScript = associatedPlayer.rrCamera.CameraShake;
				if(shakeScript != null)
					shakeScript.DoShakeSimple(NumberOfCameraShakesPerShot, //number of shakes per shot
				                          new Vector3(.2f, .5f, 1.1f),
				                          CameraShakeTranslateMultiplier, CameraShakeSpeed, .8f);
				
				
				actorController.SetRumble(.1f, .45f);

				projectileWeapon.MuzzleFlashPrefab.Play();
				
				
				// Runs before the grenade is spawned, so the result can stop the online sync of a
				// grenade that has already exploded.
				bool rayTraceHitCausedExplosion = CheckForCloseRangeGrenadeHitViaRaytrace(); //detonates the grenade if we hit something with the raytrace. Returns TRUE if we hit something in a close range, FALSE if we didn't hit anything close by
				FirePhysicalGrenade(rayTraceHitCausedExplosion);

				StartCoroutine(WaitThenPlayCockGun());
			}
		}
	}




	/// <summary>
	/// Casts from the line-of-fire origin along the camera's forward axis. The rider's own
	/// colliders never count as a hit. The property is rewritten on every shot.
	/// </summary>
	bool CheckForCloseRangeGrenadeHitViaRaytrace()
	{
		Transform cameraTransform = associatedPlayer.rrCamera.transform;
		
		Vector3 raycastSourcePoint = cameraTransform.position  +  cameraTransform.forward * DetermineDistanceFromCameraToLineOfFireOriginPoint();
		Vector3 raycastDirection = cameraTransform.forward;
		
		RaycastHit hit = new RaycastHit();
		
		bool hitSomething = Physics.Raycast(raycastSourcePoint, raycastDirection, out hit, ShortRangeRayTraceDistance, RayTraceCollidableLayers);
		
		if(hitSomething && !dontHurtSelfScript.selfColliders.Contains(hit.collider))
		{
			ExplosionAlreadyHappenedDueToRayTraceHit = true;
			DetonateGrenadeAtRayTraceCollisionPoint(hit.point);
		}
		
		else
		{
			ExplosionAlreadyHappenedDueToRayTraceHit = false;
			
			// Here a non-null collider can only be one of the rider's own colliders.
			if(hit.collider)
				PDLogger.Log("SELF COLLIDER HIT. = " + hit.collider.name);
		}
		
		return ExplosionAlreadyHappenedDueToRayTraceHit;
	}



	/// <summary>
	/// The grenade is still spawned after this call. The delayed destroy lets FirePhysicalGrenade
	/// assign mostRecentProjectileFired first, so that new grenade is the one removed.
	/// </summary>
	public void DetonateGrenadeAtRayTraceCollisionPoint(Vector3 collisionPoint)
	{
		ExplosionScript explosionToSpawn =  myPhysicalProjectileWeapon.PhysicalProjectile.Explosion;		
		ExplosionScript exp = Manager<RRSpawnPool>.Instance.Spawn(explosionToSpawn, collisionPoint, new Quaternion(0, 0, 0, 0)) as ExplosionScript;		
		
		exp.associatedWeapon = weapon;
		
		exp.maxExplosionDamage = myPhysicalProjectileWeapon.MaxExplosionBaseDamagePts;
		
		exp.Explode();
			
		
		//end game by destroying grenade projectile GameObject
		StartCoroutine(WaitAndThenDestroyGrenadeProjectile());
	}


	/// <summary>
	/// Explosion for a grenade fired by another player. No local grenade is removed, and the
	/// explosion is marked as coming from the network.
	/// </summary>
	public void OnlineMakeExplosion(Vector3 explosionPoint)
	{
		ExplosionScript explosionToSpawn =  myPhysicalProjectileWeapon.PhysicalProjectile.Explosion;       
		ExplosionScript exp = Manager<RRSpawnPool>.Instance.Spawn(explosionToSpawn, explosionPoint, new Quaternion(0, 0, 0, 0)) as ExplosionScript;        
		
		exp.online_explosionSentFromNetwork = true;
		exp.associatedWeapon = weapon;  
		exp.maxExplosionDamage = myPhysicalProjectileWeapon.MaxExplosionBaseDamagePts;
		exp.Explode();
	}




	IEnumerator WaitAndThenDestroyGrenadeProjectile()
	{
		yield return new WaitForSeconds(TimeAfterRaytraceHitToMakeGrenadeGoAway);
		if(mostRecentProjectileFired)
			mostRecentProjectileFired.DestroyGrenadeAndDetachSmokeTrail();
	}
	
	
	/// <summary>
	/// Example: with 1 s between shots, the cock animation starts at 0.6 s and the shell ejects at
	/// 0.76 s.
	/// </summary>
	IEnumerator WaitThenPlayCockGun()
	{
		yield return new WaitForSeconds(projectileWeapon.minTimeBetweenShots * .6f);
		riderAnimScript.CockGrenadeLauncher();

		yield return new WaitForSeconds(TimeAfterStartEjectAnimationToCreateEmptyCartridge);
		if(projectileWeapon.GunCockAudioSource)
			projectileWeapon.GunCockAudioSource.RRPlay();
		
		projectileWeapon.EjectExpendedShell();
	}




	/// <summary>
	/// Moves a remotely fired grenade forward by the total latency before spawning it. Example:
	/// 0.15 s latency, vy = 10, g = -9.81 gives a rise of 1.5 - 0.11 = 1.39 and a new vy of 8.53.
	/// Horizontal speed is kept unchanged.
	/// </summary>
	public void Online_MultiplayerFireGrenade(Vector3 newPosition, Vector3 grenadeVelocity, float latencyFromShootersComputer)
	{
		// Ignored until the local player exists, because its sync latency is needed below.
		if(!OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp)
			return;


		float totalLatency = latencyFromShootersComputer + OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.myPlayer_SyncPositionScript.syncLatencyOnThisComputer;
		Vector3 horizontalGrenadeVelocity = grenadeVelocity;
		horizontalGrenadeVelocity.y = 0;
			
		float horizontalDistTraveledInLatencyTime = horizontalGrenadeVelocity.magnitude *  totalLatency;
		double verticalDistTraveledInLatencyTime    = (grenadeVelocity.y * totalLatency)  +  .5 * Physics.gravity.y * totalLatency * totalLatency; //d = v0 * t  +  .5 a t^2
			
		float newYComponentOfVelocity = grenadeVelocity.y + Physics.gravity.y * totalLatency;


		Vector3 afterLatencyPosition =  newPosition + horizontalDistTraveledInLatencyTime * horizontalGrenadeVelocity.normalized + (float)(verticalDistTraveledInLatencyTime) * Vector3.up; //the grenade position is the original input position + all the changes we calculate

		// Covers the skipped segment. A hit there explodes at once, but the grenade is still
		// spawned below.
		Online_CheckIfGrenadeHitSomethingBtwnLaunchingAndThisClientRecievingLaunchCommand(newPosition, afterLatencyPosition);

		grenadeVelocity.y = newYComponentOfVelocity;


		PhysicalProjectileWeapon PhysProjectileWeapon = weapon as PhysicalProjectileWeapon;					
		mostRecentProjectileFired = Instantiate(PhysProjectileWeapon.PhysicalProjectile, afterLatencyPosition, Quaternion.identity) as Grenade;
		
		mostRecentProjectileFired.GetComponent<Rigidbody>().velocity = grenadeVelocity;
		mostRecentProjectileFired.WeaponThatGrenadeCameFrom = weapon;
	}
	

	void Online_CheckIfGrenadeHitSomethingBtwnLaunchingAndThisClientRecievingLaunchCommand(Vector3 beginningPosition, Vector3 endPosition)
	{
		RaycastHit hit = new RaycastHit();
		Vector3 direction = endPosition - beginningPosition;
		
		Physics.Raycast(beginningPosition, direction, out hit, direction.magnitude, OnlineRayTraceCollidableLayers);
		
		bool hitSomething = Physics.Raycast(beginningPosition, direction, out hit, direction.magnitude, OnlineRayTraceCollidableLayers);
		if(hitSomething  &&  !dontHurtSelfScript.selfColliders.Contains(hit.collider))
		{
			ExplosionAlreadyHappenedDueToRayTraceHit = true;
			DetonateGrenadeAtRayTraceCollisionPoint(hit.point);
		}
	}






	/// <summary>
	/// The stored time lets only the newest hit restore the standard crosshair.
	/// </summary>
	public void StartChangeCrosshairCoroutine()
	{
		momentOfMostRecentCursorChange = Time.time;
		StartCoroutine(ChangeCrosshairToShowAHitForAwhile());
	}



	IEnumerator ChangeCrosshairToShowAHitForAwhile()
	{
		float momentWhenCoroutineStarted = Time.time;
		
		SetCurrentGUICrosshair(GUICrosshairHitTarget);
		yield return new WaitForSeconds(DurationToChangeCrosshairAfterAHit);
		
		// Both times come from Time.time in the same frame, so exact float equality holds. An
		// older coroutine finds a newer time and leaves the crosshair alone.
		if(momentWhenCoroutineStarted == momentOfMostRecentCursorChange)
			SetCurrentGUICrosshair(GUICrosshairStandard);
	}
}
