/*
 * Drives a pipe bomb through a four-state cycle: a first attack press lights the fuse on a copy of
 * the held weapon, and a second press starts the drop animation. The animation's end releases the
 * copy with spin, and a cooldown then returns the weapon to ready. The state field and the drop
 * timestamp are shared by the input loop, the release path and CountdownOver, so a bomb whose fuse
 * ends in hand still uses a round and starts the cooldown. Online, only the locally controlled
 * actor reads input and spends rounds, while the Online_ methods replay the fuse and drop for
 * remote riders.
 */
using UnityEngine;
using UnityEngine.Networking;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

public class PlayerPipeBombCombatController : PlayerExpendablesCombatController
{
	public PipebombAndC4CountDownAndFuse onlineTemporaryPipebombFuseScript;
	/// <summary>
	/// Starts at float.MinValue so the cooldown test passes at once if the state begins at
	/// WAITING_AFTER_DROP.
	/// </summary>
	private float momentOfDropOfPreviousPipeBomb = float.MinValue;
	
	/// <summary>
	/// Values are listed in cycle order; READY_TO_LIGHT_FUSE is the zero value, so it is the
	/// default.
	/// </summary>
	public enum EnumFuseDroppableWeaponState
	{
		READY_TO_LIGHT_FUSE,
		FUSE_LIT,
		DOING_DROP_ANIMATION,
		WAITING_AFTER_DROP
	}
	
	public EnumFuseDroppableWeaponState currentDroppableWeaponState;
	
	public DroppableWeapon droppableWeapon;
	
	void Update ()
	{
		CheckForDroppableWeaponInput();
	}
	
	/// <summary>
	/// If the DroppableWeapon component is missing, droppableWeapon stays null even though the
	/// input loop and CountdownOver read it, so that component is a precondition.
	/// </summary>
	public override void StartupWeapon ()
	{
		base.StartupWeapon();//Performs setup from the Weapon script.  Setup the melee weapon, make sure animation layers are set up correctly, etc
		
		if (GetComponent<DroppableWeapon>())
		{
			droppableWeapon = GetComponent<DroppableWeapon>();
		}
		else
		{
			PDLogger.LogWarning(this, "Setup-We have a droppable weapon combat script assigned to a weapon that isn't a Droppable Weapon (doesn't have the DroppableWeapon script assigned to it)");
			RRUtility.ErrorPause();
		}
	}
	
	//After the RiderAnimationScript.LetGoOfDroppableWeapon is called, the animation will play for throwing the pipebomb and at the end of the animation, this function will get called to actually drop the bomb (remove a copy of the weapon from the rider's hand)
	public void DropBombAnimationPlayed ()
	{
		ReleaseCopyOfPhysicalWeaponInHand();
		
		MakeCountdownTextInRearviewMirror();
	}
	
	/// <summary>
	/// Sets the waiting state and drop time even when no copy is in hand, so the cooldown always
	/// restarts; the base's rigidbody is used for spin but null is returned.
	/// </summary>
	public override Rigidbody ReleaseCopyOfPhysicalWeaponInHand() 
	{
		currentDroppableWeaponState = EnumFuseDroppableWeaponState.WAITING_AFTER_DROP;
		momentOfDropOfPreviousPipeBomb = Time.time;
		
		if (currentCopyOfPhysicalWeaponInHand!= null)
		{
			// Rounds are only spent offline or for the actor this computer controls, so remote
			// copies of a rider never change the count.
			if ((!OnlineMultiplayerController.onlineModeOn) || (OnlineMultiplayerController.onlineModeOn && associatedPlayer.actor.multiplayerActorControl== RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER))
			{
				this.DecrementRoundsRemaining();
			}
			
			Rigidbody currentRigidbodyOfCopy = base.ReleaseCopyOfPhysicalWeaponInHand();
			// VelocityChange ignores mass, so the copy gains an angular velocity of 5 about the
			// bike's right axis in the negative sense.
			currentRigidbodyOfCopy.AddTorque(bikeRigidbody.transform.right * droppableSpinTorque, ForceMode.VelocityChange);
		}
		
		return null;
	}
	
	void MakeCountdownTextInRearviewMirror ()
	{
		if (currentCopyOfPhysicalWeaponInHand != null)
		{
			PipebombAndC4CountDownAndFuse pipebombCountDownScript = currentCopyOfPhysicalWeaponInHand.GetComponent<PipebombAndC4CountDownAndFuse>();
		
			//Make the countdown text show up in the rearview mirror
			if ((pipebombCountDownScript != null) && (pipebombCountDownScript.countdown3dText != null))
			{
				// The text takes this object's layer, so any camera that renders the rider's layer
				// also draws the countdown.
				pipebombCountDownScript.countdown3dText.gameObject.layer = this.gameObject.layer;
			}
		}
	}
	
	const float droppableSpinTorque = -5;
	
	/// <summary>
	/// If the fuse ends while the copy is still held, no release happened, so the same state,
	/// timestamp and round bookkeeping as ReleaseCopyOfPhysicalWeaponInHand is done here.
	/// </summary>
	public override void CountdownOver(GameObject copyToDetonate)
	{
		if (StillInRiderHand(copyToDetonate))
		{
			currentDroppableWeaponState = EnumFuseDroppableWeaponState.WAITING_AFTER_DROP;
			momentOfDropOfPreviousPipeBomb = Time.time;
			if ((!OnlineMultiplayerController.onlineModeOn) || (OnlineMultiplayerController.onlineModeOn && (associatedPlayer.actor.multiplayerActorControl== RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER)))
			{
				this.DecrementRoundsRemaining();
			}
		}
		
		
		// Only explosive droppable weapons spawn an explosion; for any other type the copy is left
		// as it is.
		DroppableExplosiveWeapon explosiveDroppableWeapon = droppableWeapon as DroppableExplosiveWeapon;
		if (explosiveDroppableWeapon != null)
		{
			GameObject explosionObj= Manager<RRSpawnPool>.Instance.Spawn(explosiveDroppableWeapon.explosionObj, copyToDetonate.transform.position, Quaternion.identity, true) as GameObject;
			explosionObj.GetComponent<ExplosionScript>().associatedWeapon = droppableWeapon;
			explosionObj.GetComponent<ExplosionScript>().maxExplosionDamage = explosiveDroppableWeapon.MaxExplosionBaseDamagePts;
			explosionObj.GetComponent<ExplosionScript>().Explode(13f);
			
			// Offline and on clients the copy is destroyed; the server keeps it and only stops its
			// location updates.
			if (!OnlineMultiplayerController.onlineModeOn)
			{
				Destroy(copyToDetonate);
			}
			else
			{
				if (OnlineMultiplayerController.Instance.thisComputerIsServer)
				{
					copyToDetonate.GetComponent<PipeBombMultiplayer>().startUpdatingLocation = false;//This is done to cancel out the GetComponent<NetworkBehaviour>() == false misfiring
				}
				else
				{
					Destroy(copyToDetonate);
				}
				
			}
		}
	}
    
    /// <summary>
    /// A cancel during FUSE_LIT or DOING_DROP_ANIMATION drops the copy at once, skipping the
    /// animation, and starts the cooldown; other states are unaffected.
    /// </summary>
    public override void CurrentMoveCancelled ()
	{
    	if ((currentDroppableWeaponState == EnumFuseDroppableWeaponState.FUSE_LIT) || (currentDroppableWeaponState == EnumFuseDroppableWeaponState.DOING_DROP_ANIMATION))
    	{
    		
    		ReleaseCopyOfPhysicalWeaponInHand ();
    	}
    }
	
    /// <summary>
    /// Runs every frame from Update and advances at most one state per call.
    /// </summary>
    void CheckForDroppableWeaponInput ()
	{
		if (currentDroppableWeaponState == EnumFuseDroppableWeaponState.READY_TO_LIGHT_FUSE)
		{
			// Remote riders ignore local input; their state changes arrive through the Online_
			// methods.
			if ((OnlineMultiplayerController.onlineModeOn) && (associatedPlayer.actor.multiplayerActorControl== RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK))
			{
				return;
			}
			if ((actorController.AttackLeft.Pressed || actorController.AttackRight.Pressed))
			{
				// While the rider is knocked off, a press is ignored and the state stays ready.
				if (associatedPlayer.actor.Bike.IsKnockedOffBike)
				{
					return;
				}
				
				currentDroppableWeaponState = EnumFuseDroppableWeaponState.FUSE_LIT;
				
				// If both buttons are pressed, the left hand wins.
				if (actorController.AttackLeft.Pressed)
				{
					riderAnimScript.HoldDroppableWeaponLeft();
					ShiftPhysicalWeaponToAppropriateHand(MeleeCombatScript.AttackSide.LEFT);
				}
				else if (actorController.AttackRight.Pressed)
				{
					riderAnimScript.HoldDroppableWeaponRight();
					ShiftPhysicalWeaponToAppropriateHand(MeleeCombatScript.AttackSide.RIGHT);
				}
				
				//temporarily turns off and turns back on this object, because otherwise the copy will have the object turned off
				droppableWeapon.PhysicalWeapon.SetActive(true);
				currentCopyOfPhysicalWeaponInHand = CreateExpendableCopyOfPhysicalWeapon();
				droppableWeapon.PhysicalWeapon.SetActive(false);
								
				currentCopyOfPhysicalWeaponInHand.GetComponent<PipebombAndC4CountDownAndFuse>().StartMyCountdownAndFuse(true);
				
				if (OnlineMultiplayerController.onlineModeOn)
				{
					MultiplayerActorController mRef = associatedPlayer.actor.myMultiplayerActorControllerScript;
					mRef.CallCmdTellServerILitPipebombFuse();
				}
			}
			
		}
		else if (currentDroppableWeaponState == EnumFuseDroppableWeaponState.FUSE_LIT)
		{
			
			if ((OnlineMultiplayerController.onlineModeOn) && (associatedPlayer.actor.multiplayerActorControl== RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK))
			{
				return;
			}
			// The server is sent the copy's position, the bike's velocity, the actor's net id and
			// the fuse time left, so other machines can match the countdown.
			if ((actorController.AttackLeft.Pressed || actorController.AttackRight.Pressed))
			{
				if (OnlineMultiplayerController.onlineModeOn)
				{
					PipebombAndC4CountDownAndFuse tmpPipebombFuseScript = currentCopyOfPhysicalWeaponInHand.GetComponent<PipebombAndC4CountDownAndFuse>();
					float countdown = tmpPipebombFuseScript.remainingTimeOnCountdown;
					MultiplayerActorController mRef = associatedPlayer.actor.myMultiplayerActorControllerScript;
					NetworkInstanceId bikeNetId = mRef.gameObject.GetComponent<NetworkIdentity>().netId;
					mRef.CallCmdTellServerIDroppedPipebomb(currentCopyOfPhysicalWeaponInHand.transform.position, associatedPlayer.actor.Bike.Rigidbody.velocity, bikeNetId, countdown);
				
					//Make it so the interpolated versions flash
					Light tmpLight = currentCopyOfPhysicalWeaponInHand.AddComponent<Light>();
					tmpLight.intensity = 2f;
					tmpLight.color = Color.red;
				}
				// The actual release happens later, when the animation calls
				// DropBombAnimationPlayed.
				currentDroppableWeaponState = EnumFuseDroppableWeaponState.DOING_DROP_ANIMATION;
				riderAnimScript.LetGoOfDroppableWeapon();
			}
		}
		else if (currentDroppableWeaponState == EnumFuseDroppableWeaponState.WAITING_AFTER_DROP)
		{
			// With no rounds left, offline and local riders stay in WAITING_AFTER_DROP for good;
			// only remote riders, whose rounds are not spent here, go on to the cooldown.
			if (RemainingRounds <= 0)
			{
				if ((!OnlineMultiplayerController.onlineModeOn) || (associatedPlayer.actor.multiplayerActorControl != RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK))
				{
					return;
				}
			}
			
			float minTimeBetweenDroppedPipebombs;
			if (OnlineMultiplayerController.onlineModeOn)
			{
				minTimeBetweenDroppedPipebombs = droppableWeapon.MinTimeBetweenDrops_Online;
			}
			else
			{
				minTimeBetweenDroppedPipebombs = droppableWeapon.MinTimeBetweenDrops;
			}
			// For example, with a minimum of 2 and a drop at 10.0, the weapon becomes ready once
			// Time.time passes 12.0.
			if (Time.time > (momentOfDropOfPreviousPipeBomb + minTimeBetweenDroppedPipebombs)) 
			{
				currentDroppableWeaponState = EnumFuseDroppableWeaponState.READY_TO_LIGHT_FUSE;
				// The state resets even if another weapon is selected; the model is only shown
				// again when this weapon is current.
				if (weaponSelector.currentWeaponSelected == droppableWeapon)
				{
					droppableWeapon.PhysicalWeapon.SetActive(true);
					ShiftPhysicalWeaponToAppropriateHand(MeleeCombatScript.AttackSide.RIGHT);
				}
			}
		} 
	}
	
	/// <summary>
	/// Remote riders always hold the bomb in the left hand, whichever hand the owner used.
	/// </summary>
	public void Online_StartPipebombOnMultiplayerClients (float latency)
	{
		currentDroppableWeaponState = EnumFuseDroppableWeaponState.FUSE_LIT;
		riderAnimScript.HoldDroppableWeaponLeft();
		ShiftPhysicalWeaponToAppropriateHand(MeleeCombatScript.AttackSide.LEFT);
				
		//temporarily turns off and turns back on this object, because otherwise the copy will have the object turned off
		droppableWeapon.PhysicalWeapon.SetActive(true);
		currentCopyOfPhysicalWeaponInHand = CreateExpendableCopyOfPhysicalWeapon();
		droppableWeapon.PhysicalWeapon.SetActive(false);
						
		PipebombAndC4CountDownAndFuse tmpScript = currentCopyOfPhysicalWeaponInHand.GetComponent<PipebombAndC4CountDownAndFuse>();
		// Example: FuseTime 5, latency 0.1 and local sync latency 0.05 leave 4.85 seconds, so the
		// remote fuse ends close to the owner's.
		tmpScript.remainingTimeOnCountdown = tmpScript.parentWeapon.FuseTime - latency;
		if (OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp)
		{
			float syncTime = OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.myPlayer_SyncPositionScript.syncLatencyOnThisComputer;
			tmpScript.remainingTimeOnCountdown -= syncTime;
		}
		tmpScript.StartMyCountdownAndFuse(false);
		
	}
	
	public void Online_DropPipebombOnMultiplayerClients ()
	{
		currentDroppableWeaponState = EnumFuseDroppableWeaponState.DOING_DROP_ANIMATION;
		riderAnimScript.LetGoOfDroppableWeapon();
		
		
		if (currentCopyOfPhysicalWeaponInHand != null)
		{
			//Make it so the interpolated versions flash
			Light tmpLight = currentCopyOfPhysicalWeaponInHand.AddComponent<Light>();
			if (tmpLight != null)
			{
				tmpLight.intensity = 2f;
				tmpLight.color = Color.red;
			}
			
			// On a server that is not also a host, the held copy is destroyed right away while the
			// drop animation still plays.
			if (OnlineMultiplayerController.Instance.thisComputerIsServer && (!OnlineMultiplayerController.Instance.serverComputerIsHost))
			{
				Destroy(currentCopyOfPhysicalWeaponInHand.gameObject);
			}
		}
	}
}
