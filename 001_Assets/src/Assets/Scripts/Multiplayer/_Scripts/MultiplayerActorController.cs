/*
 * Handles one rider's networked events: commands from the owning client to the server, and RPCs
 * from the server to every copy of the rider. It covers deaths, explosions, knock-offs, respawn
 * invincibility, kicks, chat and team changes. Commands usually forward to a matching RPC through
 * a CallRpc helper and repeat the effect locally when the server is not also a host. Server-side
 * checks compare pickup positions and weapon changes against currentWeaponsForThisActor and report
 * suspected cheating. The SyncVar properties at the end write the synced fields with SetSyncVar,
 * each marking its own dirty bit.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.Networking;
using CodeStage.AntiCheat.ObscuredTypes;

//Each rider in the game has an instance of this class, which allows all computers in the game to modify this character's stats.  

public partial class MultiplayerActorController : RRNetworkBehaviour
{
	//---------RPC METHODS----------

	[ClientRpc]
	public void RpcTellClientsThisActorWasMurdered(NetworkInstanceId netIDOfKiller, string killersWeaponName)
	{
		// Runs on every computer. The kill and the reset of the fall-off damage tracker happen
		// before the killer lookup, so they still apply when the killer's id is not in the player
		// dictionary.
		if(associatedActor == null) { Debug.Log("actor is null"); RRUtility.ErrorPause(); return; }
		
		KillPlayer_both();
		
		associatedActor.actorStats.actorDamageTakenTrackerForPurposeOfFallingOff = 0;

		// An unknown killer id stops here, after the death is applied, so no message is shown on
		// this computer.
		if (OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs.ContainsKey(netIDOfKiller) == false) { return; }

		RRActor killerActor = OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs[netIDOfKiller];

		//Print out a popup message
		if (killerActor != OnlineMultiplayerController.Instance.localActorOnThisComputer && OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp &&
			RROverseer.IsGamePaused == false)
		{
			string popupMessage;

			if (isLocalPlayer == true)
			{				
				popupMessage = string.Format(I2.Loc.ScriptLocalization.HUD_Multiplayer.YouDiedMsg, killerActor.myMultiplayerActorControllerScript.syncSteamUsername, killersWeaponName);

				// Only the first entry is destroyed before the list is cleared. The list is kept
				// to one popup, because each path that adds to it clears it first.
				if (listOfPopUpMessagesTellingPeopleSomeoneWasKilled.Count > 0)
				{
					if (listOfPopUpMessagesTellingPeopleSomeoneWasKilled[0] != null)
					{
						Destroy(listOfPopUpMessagesTellingPeopleSomeoneWasKilled[0].gameObject);
					}
					listOfPopUpMessagesTellingPeopleSomeoneWasKilled.Clear();
				}

				Color textColor;
				// The text takes the killer's team colour: blue for BLUE_TEAM, red for any other
				// team value.
				if (killerActor.myMultiplayerActorControllerScript.myTeam == OnlineMultiplayerController.MultiplayerTeam.BLUE_TEAM)
				{
					textColor = OnlineMultiplayerController.Instance.blueTeamColor;
				}
				else
				{
					textColor = OnlineMultiplayerController.Instance.redTeamColor;
				}

				Online_PopupMessageCanvas currentPopup = Online_PopupMessageCanvas.CreateNewPopup(Vector3.up, null,
							popupMessage,
							textColor, 4f);

				listOfPopUpMessagesTellingPeopleSomeoneWasKilled.Add(currentPopup);
			}
			else
			{
				// On other computers the victim's name comes first, then the killer's name and
				// weapon. It goes to the text feed instead of a popup.
				popupMessage = string.Format(I2.Loc.ScriptLocalization.HUD_Multiplayer.RiderKilledMsg, syncSteamUsername, killerActor.myMultiplayerActorControllerScript.syncSteamUsername, killersWeaponName);

				OnlineMultiplayerController.Instance.AddGUITextMessage_client(popupMessage, Color.white);
			}
		}
	}


	/// <summary>
	/// Shows a self-caused death. The int is cast back to MeleeCombatScript.KillType, so the sender
	/// must pass a value of that enum.
	/// </summary>
	[ClientRpc]
	public void RpcTellClientsThisActorDiedOfHisOwnDoing(int deathWeaponType)
	{
		if (associatedActor == null) { Debug.Log("actor is null"); RRUtility.ErrorPause(); return; }		

		KillPlayer_both();

		string popupMessage;

		MeleeCombatScript.KillType killType = (MeleeCombatScript.KillType)deathWeaponType;

		// The kill still happens outside these two modes, but no message is shown.
		if ((OnlineMultiplayerController.Instance.currentMode == OnlineMultiplayerController.CurrentMode.DURING_RACE) ||
			(OnlineMultiplayerController.Instance.currentMode == OnlineMultiplayerController.CurrentMode.START_OF_RACE))
		{
			if (isLocalPlayer == false)
			{
				// Weapon shows the busted text. OnlineGrenadeLauncher and OnlinePipebomb show the
				// exploded text. Any other kill type shows the crashed text.
				if (killType == MeleeCombatScript.KillType.Weapon)
				{
					popupMessage = string.Format(I2.Loc.ScriptLocalization.HUD_Multiplayer.RiderBustedMsg, syncSteamUsername);
				}
				else if (killType == MeleeCombatScript.KillType.OnlineGrenadeLauncher || 
					killType == MeleeCombatScript.KillType.OnlinePipebomb)
				{
					popupMessage = string.Format(I2.Loc.ScriptLocalization.HUD_Multiplayer.RiderExplodedMsg, syncSteamUsername);
				}
				else
				{
					popupMessage = string.Format(I2.Loc.ScriptLocalization.HUD_Multiplayer.RiderCrashedMsg, syncSteamUsername);
				}
				OnlineMultiplayerController.Instance.AddGUITextMessage_client(popupMessage, Color.white);
			}
			else
			{
				// The owner sees a red centre popup instead of the text feed.
				if (killType == MeleeCombatScript.KillType.Weapon)
				{
					popupMessage = I2.Loc.ScriptLocalization.HUD_Multiplayer.YouBustedMsg;
				}
				else if (killType == MeleeCombatScript.KillType.OnlineGrenadeLauncher ||
					killType == MeleeCombatScript.KillType.OnlinePipebomb)
				{
					popupMessage = I2.Loc.ScriptLocalization.HUD_Multiplayer.YouExploded;
				}
				else
				{
					popupMessage = I2.Loc.ScriptLocalization.HUD_Multiplayer.YouCrashed;
				}
			
				Online_PopupMessageCanvas.CreateNewPopup(Vector3.zero, null,
							popupMessage,
							Color.red, 4f);
			}
		}
	}

	/// <summary>
	/// Runs on the server. Health is read before any local kill, so the bomber is credited with the
	/// health the victim had when the bomb hit.
	/// </summary>
	[Command]
	public void CmdTellServerIBlewUp(NetworkInstanceId networkInstanceIDOfPlayerWhoDroppedBomb)
	{
		int hitPoints = (int)associatedActor.HealthTracker.CurrentHealth;

		// The RPC is sent before the bomber lookup, so clients react to the blast even when the
		// bomber id is unknown.
		CallRpcTellClientsIBlewUp(networkInstanceIDOfPlayerWhoDroppedBomb);

		// A server that is not also a host gets no local copy of the RPC, so it applies the kill
		// itself.
		if (OnlineMultiplayerController.Instance.thisComputerIsServer == true && OnlineMultiplayerController.Instance.serverComputerIsHost == false)
		{
			KillPlayer_both();
		}

		if (OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs.ContainsKey(networkInstanceIDOfPlayerWhoDroppedBomb) == false)
		{
			return;
		}

		RRActor attackerActor = OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs[networkInstanceIDOfPlayerWhoDroppedBomb];
		// Damage is credited only when the bomber is on another team. Teammates and the victim
		// himself earn nothing.
		if (attackerActor.myMultiplayerActorControllerScript.myTeam != myTeam)
		{
			attackerActor.myMultiplayerActorControllerScript.localPlayerOnlineStats.UpdateDamageDone(hitPoints);
		}
	}


	/// <summary>
	/// Runs on every copy of the blown-up rider.
	/// </summary>
	[ClientRpc]
	void RpcTellClientsIBlewUp(NetworkInstanceId networkInstanceIDOfPlayerWhoDroppedBomb)
	{
		if (OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs.ContainsKey(networkInstanceIDOfPlayerWhoDroppedBomb) == false)
		{
			return;
		}

		RRActor attackerActor = OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs[networkInstanceIDOfPlayerWhoDroppedBomb];

		// This early return applies only on the victim's own computer: a teammate's bomb shows a
		// popup and skips the crash there. The bomb counts as a teammate's only when its owner is
		// not the victim.
		if ( (isLocalPlayer == true) && (attackerActor != null) && (attackerActor != associatedActor) && 
			(attackerActor.myMultiplayerActorControllerScript.myTeam == myTeam) )	
		{
			Color colorOfTeam;
			if (myTeam == OnlineMultiplayerController.MultiplayerTeam.RED_TEAM)
			{
				colorOfTeam = OnlineMultiplayerController.Instance.redTeamColor;
			}
			else
			{
				colorOfTeam = OnlineMultiplayerController.Instance.blueTeamColor;
			}

			Online_PopupMessageCanvas.CreateNewPopup(Vector3.zero, null,
							string.Format(I2.Loc.ScriptLocalization.HUD_Multiplayer.YouBlownUp, attackerActor.myMultiplayerActorControllerScript.syncSteamUsername),
							colorOfTeam, 4f);
			return;
		}


		// On all other paths the bike is thrown off, smoke is attached to the crashed bike model,
		// and an explosion force is added to it.
		if (associatedActor == null) { Debug.Log("actor is null"); RRUtility.ErrorPause(); return; }

		if (associatedActor.Bike == null) { Debug.Log("bike is null"); RRUtility.ErrorPause(); return; }
		StartCoroutine(associatedActor.Bike.FallOffBikeFromExplosion(associatedActor.VehicleTransform.position));

		if (SmokeForBikePrefab != null)
		{
			//Instantiate the smoke and have it follow the player around
			AddBikeSmoke(associatedActor.Bike.crashedBikePhysicsModel.transform);
		}

		//Add some explosion force to make the bike spin in the air after it gets blown up
		associatedActor.Bike.crashedBikePhysicsModel.AddExplosionForce(MaxExplosionForce * 6.5f, transform.position, ExplosionRadius, ExplosionUpwardsModifier);

	}


	/// <summary>
	/// Runs only on the owner's computer, and lowers health. Example: 25 becomes 10, 7 becomes 5,
	/// and health of 2 or less is left unchanged.
	/// </summary>
	[ClientRpc]
	public void RpcInformClientOfHitMismatch()
	{
		if (isLocalPlayer == false) { return; }

		//We do this so the player doesn't just see himself teleport 200 feet ahead or 200 feet behind
		if (associatedActor.HealthTracker.CurrentHealth > 10)
		{
			associatedActor.HealthTracker.SetCurrentHealth(10);
		}
		else if (associatedActor.HealthTracker.CurrentHealth > 2)
		{
			associatedActor.HealthTracker.SetCurrentHealth(associatedActor.HealthTracker.CurrentHealth - 2);
		}		
	}

	/// <summary>
	/// Hit handling is left entirely to FindPlayerandSubtractHP on the server's network functions
	/// script.
	/// </summary>
	[Command]
	public void CmdTellServerToSubtractHPFromPlayer(NetworkInstanceId netIDOfPlayerWhoHit, NetworkInstanceId netIDOfPlayerWhoWasHit, float hpToSubtract, int animationToOccur)
	{
		OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.FindPlayerandSubtractHP(netIDOfPlayerWhoHit, netIDOfPlayerWhoWasHit, hpToSubtract, animationToOccur);
	}

	/// <summary>
	/// Any reason other than SERVER_COMMAND_LINE or KICK_VOTE_ENDED is ignored on every computer.
	/// </summary>
	[ClientRpc]
	public void RpcKickPlayer(int reason)
	{
		OnlineMultiplayerController.ReasonsForKickByServer reasonsForKickFromRpc = (OnlineMultiplayerController.ReasonsForKickByServer)reason;

		if (reasonsForKickFromRpc != OnlineMultiplayerController.ReasonsForKickByServer.SERVER_COMMAND_LINE &&
			reasonsForKickFromRpc != OnlineMultiplayerController.ReasonsForKickByServer.KICK_VOTE_ENDED)
		{
			return;
		}

		RRUtility.ErrorPause();


		// The kicked player's computer stores the reason in static fields and marks the disconnect
		// as intentional before it disconnects. Every other computer shows only a text notice.
		if (isLocalPlayer == true)
		{
			OnlineMultiplayerController.wasJustKickedFromOnlineGame = true;
			OnlineMultiplayerController.reasonForLastKickFromServer = (OnlineMultiplayerController.ReasonsForKickByServer)reason;
			OnlineMultiplayerController.playerWasDisconnectedIntentionally = true;
			Debug.Log("you were kicked from the game for " + (OnlineMultiplayerController.ReasonsForKickByServer)reason);

			OnlineMultiplayerController.Instance.DisconnectFromServer();	
		}
		else
		{
			OnlineMultiplayerController.Instance.AddGUITextMessage_client(
				string.Format(I2.Loc.ScriptLocalization.HUD_Multiplayer.PlayerKicked, syncSteamUsername)
				, Color.white);
		}
	}

	/// <summary>
	/// Called on every computer. Only the owner shows the popup and resets the damage tracker.
	/// </summary>
	[ClientRpc]
	public void RpcKnockThisPlayerOffBikeAfterHit(NetworkInstanceId playerWhoHitMeNetID)
	{
		if (isLocalPlayer == true)
		{
			if (associatedActor == null) { Debug.Log("actor is null"); RRUtility.ErrorPause(); return; }
			
			associatedActor.actorStats.actorDamageTakenTrackerForPurposeOfFallingOff = 0;

			// On the owner's computer, an unknown attacker id returns before the fall-off call at
			// the end, so the bike stays on there.
			if (OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs.ContainsKey(playerWhoHitMeNetID) == false) { return; }

			RRActor attackerActor = OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs[playerWhoHitMeNetID];

			//Destroy any previous popup messages telling the player he was killed so they don't overlap
			if (listOfPopUpMessagesTellingPeopleSomeoneWasKilled.Count > 0)
			{
				if (listOfPopUpMessagesTellingPeopleSomeoneWasKilled[0] != null)
				{
					Destroy(listOfPopUpMessagesTellingPeopleSomeoneWasKilled[0].gameObject);
				}
				listOfPopUpMessagesTellingPeopleSomeoneWasKilled.Clear();
			}

			// The weapon named is the one the attacker has selected when this RPC arrives.
			Online_PopupMessageCanvas currentPopup = Online_PopupMessageCanvas.CreateNewPopup(Vector3.zero, null,
							string.Format(I2.Loc.ScriptLocalization.HUD_Multiplayer.YouKnocked,
											attackerActor.myMultiplayerActorControllerScript.syncSteamUsername,
											attackerActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected.WeaponName),
							Color.red, 4f);

			listOfPopUpMessagesTellingPeopleSomeoneWasKilled.Add(currentPopup);
		}

		// Other computers reach this call without any lookup of the attacker.
		associatedActor.Bike.FallOffBikeFromReceivingTooMuchDamage();
	}

	/// <summary>
	/// Passes the respawn position and rotation to the other computers through the RPC. A server
	/// that is not a host applies them itself, because it gets no local RPC.
	/// </summary>
	[Command]
	public void CmdClientRespawnAfterKnockedOffBike(Vector3 newPosition, Quaternion newRotation)
	{
		CallRpcClientRespawnAfterKnockedOffBike(newPosition, newRotation);

		if (OnlineMultiplayerController.Instance.thisComputerIsServer == true && OnlineMultiplayerController.Instance.serverComputerIsHost == false)
		{
			if (associatedActor == null) { Debug.Log("Associated actor was null in RpcClientRespawnAfterKnockedOffBike"); return; }
			if (associatedActor.Bike == null) { Debug.Log("Bike was null in RpcClientRespawnAfterKnockedOffBike"); return; }

			associatedActor.Bike.ClientRespawnAfterKnockedOffBike(newPosition, newRotation, false);
		}
	}

	[ClientRpc]
	void RpcClientRespawnAfterKnockedOffBike(Vector3 newPosition, Quaternion newRotation)
	{
		// The owning computer is skipped. Null actor or bike only logs and returns.
		if (isLocalPlayer == true) { return; }
		if (associatedActor == null) { Debug.Log("Associated actor was null in RpcClientRespawnAfterKnockedOffBike"); return; }
		if (associatedActor.Bike == null) { Debug.Log("Bike was null in RpcClientRespawnAfterKnockedOffBike"); return; }

		associatedActor.Bike.ClientRespawnAfterKnockedOffBike(newPosition, newRotation, false);
	}

	/// <summary>
	/// Sets both the synced flag and the local flag on every computer that calls it. Only the owner
	/// starts the timer, so a single command later clears the synced flag.
	/// </summary>
	public void MakePlayerInvincibleAfterRespawn()
	{
		//We have to do this so that even non local computers know this player is invincible. But we only run the IEnumerator on our local computer, so that RPC's aren't sent between players
		//to unset invincibility 
		NetworksyncIsInvincible = true;

		isInvincible = true;

		if (isLocalPlayer == false)
		{
			return;
		}

		StartCoroutine(TurnOffInvincibilityAfterEnoughTimeHasPassed());
	}


	IEnumerator TurnOffInvincibilityAfterEnoughTimeHasPassed()
	{
		// After two seconds the flags are cleared, unless the mode is START_OF_RACE at that
		// moment. In that case they stay set.
		yield return new WaitForSeconds(2f);

		if (OnlineMultiplayerController.Instance.currentMode == OnlineMultiplayerController.CurrentMode.START_OF_RACE) { yield break; }

		CallTellServerIAmNoLongerInvincible();		
	}

	/// <summary>
	/// The local flag is cleared before the command is sent, so the owner stops being invincible
	/// without waiting for the server.
	/// </summary>
	void CallTellServerIAmNoLongerInvincible()
	{
		//We set it here so that the Semophore inside isInvincible knows we are not invincible on our local machine
		isInvincible = false;

		CallCmdTellServerIAmNoLongerInvincible();
	}
	[Command]
	void CmdTellServerIAmNoLongerInvincible()
	{
		//We set it here so that it doesn't matter what order the Commands from the IEnumerator execute in the host computer.
		NetworksyncIsInvincible = false;
		//We have to make this 'false' because when we are a host, and the client is a server, the lines of code that set it to 
		//false get executed a little bit too late in MultiplayerActorController when the client becomes a server.
		isInvincible = false;
	}
	
	/// <summary>
	/// The side value is passed on unchanged to every copy of this rider.
	/// </summary>
	[Command]
	public void CmdTellClientIAmNextToHimOnMyComputer(int side, NetworkInstanceId playerNetID)
	{
		//If side = 1 that player is at my left
		//If side = 2 that player is at my right
		CallRpcTellClientIAmNextToHimOnMyComputer(side, playerNetID);
	}

	/// <summary>
	/// This runs on the sender's controller on every computer. Only the computer where playerNetID
	/// is the local player changes anything, and it sets the flag on the sender's sync script.
	/// </summary>
	[ClientRpc]
	void RpcTellClientIAmNextToHimOnMyComputer(int side, NetworkInstanceId playerNetID)
	{
		if (OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs.ContainsKey(playerNetID) == false) { return; }
		RRActor otherPlayer = OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs[playerNetID];

		//If we are not the local actor on this computer, do nothing
		if (otherPlayer.myMultiplayerActorControllerScript.isLocalPlayer == false) { return; }

		// Only 1 means left. Any other side value, not just 2, sets the right-side flag.
		if (side == 1)
		{
			myPlayer_SyncPositionScript.bringToCenterOfLeftTriggerBoxBecauseHeIsNextToMeOnHisComputer = true;
		}
		else
		{
			myPlayer_SyncPositionScript.bringToCenterOfRightTriggerBoxBecauseHeIsNextToMeOnHisComputer = true;
		}

	}

	/// <summary>
	/// Undoes the flag set by CmdTellClientIAmNextToHimOnMyComputer, going the same way through the
	/// RPC.
	/// </summary>
	[Command]
	public void CmdTellClientIAmNoLongerNextToHimOnMyComputer(int side, NetworkInstanceId playerNetID)
	{
		//If side = 1 that player is at my left
		//If side = 2 that player is at my right
		CallRpcTellClientIAmNoLongerNextToHimOnMyComputer(side, playerNetID);
	}

	[ClientRpc]
	void RpcTellClientIAmNoLongerNextToHimOnMyComputer(int side, NetworkInstanceId playerNetID)
	{
		if (OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs.ContainsKey(playerNetID) == false) { return; }
		RRActor otherPlayer = OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs[playerNetID];

		//If we are not the local actor on this computer, do nothing
		if (otherPlayer.myMultiplayerActorControllerScript.isLocalPlayer == false) { return; }

		// As when setting the flag, any side other than 1 clears the right-side flag.
		if (side == 1)
		{
			myPlayer_SyncPositionScript.bringToCenterOfLeftTriggerBoxBecauseHeIsNextToMeOnHisComputer = false;
		}
		else
		{
			myPlayer_SyncPositionScript.bringToCenterOfRightTriggerBoxBecauseHeIsNextToMeOnHisComputer = false;
		}
	}

	/// <summary>
	/// The popup appears only on the owner's computer, in black at Vector3.up.
	/// </summary>
	[ClientRpc]
	public void RpcTellPlayerHeWasTooLateToFinishBecauseOfUnevenTeams()
	{
		if (isLocalPlayer == true)
		{
			string popupMessage = I2.Loc.ScriptLocalization.HUD_Multiplayer.TooLateUneven;

			Online_PopupMessageCanvas.CreateNewPopup(Vector3.up, null, popupMessage, Color.black, 4f);
		}
	}

	/// <summary>
	/// Called on the server. The cheat check only reports a problem: the synced weapon index is set
	/// even when the check fails.
	/// </summary>
	public void TellServerToChangeMyWeaponOnClientComputers(int weaponIndex)
	{
		CheckIfPlayerisChangingToAWeaponHeShouldNotHave_server(weaponIndex);

		NetworksyncMyWeapon = weaponIndex;

		// A server that is not a host has no local copy of the hook, so it applies the weapon
		// change itself.
		if (OnlineMultiplayerController.Instance.thisComputerIsServer == true && OnlineMultiplayerController.Instance.serverComputerIsHost == false)
		{
			// If the actor is not linked yet, the index is saved and RetryWeaponSync is scheduled
			// 0.3 seconds later.
			if (associatedActor == null)
			{
				savedWeaponNameForMissedSync = weaponIndex;

				SmartInvoke(RetryWeaponSync, 0.3f);
				aboutToSyncWeaponAgain = true;
				return;
			}
			if (associatedActor.UnchangingElements == null)
			{
				Debug.Log("unchanging elements is null"); RRUtility.ErrorPause();
			}
			if (associatedActor.UnchangingElements.myWeaponSelectScript == null)
			{
				Debug.Log("weapon select is null"); RRUtility.ErrorPause();
			}
			associatedActor.UnchangingElements.myWeaponSelectScript.MultiplayerChangeWeaponOnClientComputers(weaponIndex); 
		}
	}

	/// <summary>
	/// A weapon counts as allowed only if CmdTellServerIHitAWeaponPickupForVerification added it
	/// since the last ClearCurrentWeapons_server.
	/// </summary>
	void CheckIfPlayerisChangingToAWeaponHeShouldNotHave_server(int weaponIndex)
	{
		if (currentWeaponsForThisActor.Contains(weaponIndex) == false)
		{
			Debug.Log(syncSteamUsername + "was found cheating, he is using a weapon he should not have");
			OnlineMultiplayerController.Instance.AddCheatingInfo(this, OnlineMultiplayerController.TypeOfCheating.CHANGING_TO_WEAPON_HE_SHOULD_NOT_HAVE);
		}
	}

	/// <summary>
	/// Only reports cheating and grants nothing. The bike position comes from the rider's own
	/// transform on a host, and from the synced trigger-box rigidbody otherwise.
	/// </summary>
	[Command]
	public void CmdTellServerIHitAResourcePickupForVerification(Vector3 positionOfPickup)
	{
		Vector3 positionOfYourBike;

		if (isLocalPlayer == true && OnlineMultiplayerController.Instance.thisComputerIsServer == true)
		{
			positionOfYourBike = myPlayer_SyncPositionScript.myTransform.position;
		}
		else
		{
			positionOfYourBike = myPlayer_SyncPositionScript.enemyBikePositionTriggerBoxRigidbody.position;
		}

		float distanceTo = (positionOfYourBike - positionOfPickup).sqrMagnitude;

		//Distance Squared  2500 is 50 feet.			
		if (distanceTo > 2500)
		{
			Debug.Log (syncSteamUsername + "was found cheating, he hit a resource pickup he was far away from");

			OnlineMultiplayerController.Instance.AddCheatingInfo(this, OnlineMultiplayerController.TypeOfCheating.HIT_FAR_AWAY_RESOURCE_PICKUP);
		}
	}

	/// <summary>
	/// Empties the set of allowed weapons, so later weapon changes need new verified pickups.
	/// </summary>
	public void ClearCurrentWeapons_server()
	{
		currentWeaponsForThisActor.Clear();
	}


	/// <summary>
	/// Same distance test as the resource pickup, but here a pickup that passes also adds the
	/// weapon index to the allowed weapons.
	/// </summary>
	[Command]
	public void CmdTellServerIHitAWeaponPickupForVerification(Vector3 positionOfPickup, int weaponIndex)
	{
		Vector3 positionOfYourBike;

		if (isLocalPlayer == true && OnlineMultiplayerController.Instance.thisComputerIsServer == true)
		{
			positionOfYourBike = myPlayer_SyncPositionScript.myTransform.position;
		}
		else
		{
			positionOfYourBike = myPlayer_SyncPositionScript.enemyBikePositionTriggerBoxRigidbody.position;
		}

		float distanceTo = (positionOfYourBike - positionOfPickup).sqrMagnitude;

		//Distance Squared  2500 is 50 feet.			
		if (distanceTo > 2500)
		{
			Debug.Log(syncSteamUsername + "was found cheating, he hit a weapon pickup he was far away from");

			OnlineMultiplayerController.Instance.AddCheatingInfo(this, OnlineMultiplayerController.TypeOfCheating.HIT_FAR_AWAY_WEAPON_PICKUP);
		}
		else
		{
			currentWeaponsForThisActor.Add(weaponIndex);
		}
	}


	/// <summary>
	/// Sends RpcKickPlayer through CallRpcKickPlayer with the reason value 2. That RPC acts only
	/// when the value is one of its two accepted reasons.
	/// </summary>
	[Command]
	public void CmdTellServerICheated()
	{
		Debug.Log("kicking player because he told the server he was cheating");

		CallRpcKickPlayer(2);
	}

	/// <summary>
	/// The sender's team goes along as an int, so receivers can colour or sort the message.
	/// </summary>
	[Command]
	public void CmdSendUniversalChatMessage(string chatMessage)
	{
		int myTeamAsInt = (int)myTeam;

		OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.CallRpcSendUniversalChatMessage(chatMessage, myTeamAsInt);

		//If the server is not hosting, we havent already sent the message to ourselves
		//Send the chat message to ourselves, the server
		if (OnlineMultiplayerController.Instance.serverComputerIsHost == false)
		{
			OnlineMultiplayerController.Instance.myOnlineChatScript.AddToListOfUniversalChatMessages(chatMessage, myTeamAsInt);
		}
	}


	/// <summary>
	/// Same flow as universal chat, but through the team chat RPC and the team chat list.
	/// </summary>
	[Command]
	public void CmdSendTeamChatMessage(string chatMessage)
	{
		int myTeamAsInt = (int)myTeam;

		OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.CallRpcSendTeamChatMessage(chatMessage, myTeamAsInt);

		//If the server is not hosting, we havent already sent the message to ourselves
		//Send the chat message to ourselves, the server
		if (OnlineMultiplayerController.Instance.serverComputerIsHost == false)
		{
			OnlineMultiplayerController.Instance.myOnlineChatScript.AddToListOfTeamChatMessages(chatMessage, myTeamAsInt);
		}
	}

	[Command]
	public void CmdStartKickPlayerVote(NetworkInstanceId playerToKickNetID, NetworkInstanceId playerCallingForKick)
	{
		OnlineMultiplayerController.Instance.StartKickPlayerVote_server(playerToKickNetID, playerCallingForKick);
	}

	/// <summary>
	/// Only sets the flag on the server. Whatever reads changeTeamAtEndOfRace makes the switch.
	/// </summary>
	[Command]
	public void CmdTellServerIWantToChangeTeamAtEndOfRace()
	{
		changeTeamAtEndOfRace = true;
	}

	[ClientRpc]
	//Change from RED_TEAM to BLUE_TEAM, or from BLUE_TEAM to RED_TEAM
	public void RpcChangePlayerTeam(int playerTeamInt)
	{
		// The int is cast back to MultiplayerTeam. The rider is rebuilt and the progress bar icons
		// are redrawn so they match the new team.
		myTeam = (OnlineMultiplayerController.MultiplayerTeam)playerTeamInt;
		associatedActor.Online_ChangeRider();

		OnlineMultiplayerController.Instance.RecreateProgressBarIcons_client();
	}


	/// <summary>
	/// Clients take the nodes from the synced current node. The server searches the road nodes
	/// itself, using the position it trusts for this rider.
	/// </summary>
	public void DetermineRoadNodesInFrontAndBehindActor_both()
	{
		if (OnlineMultiplayerController.Instance.thisComputerIsServer == false)
		{
			// Node 0 has nothing before it, so the pair falls back to (1,0).
			if (syncCurrentNode > 0)
			{
				associatedActor.RoadPosition.SetNodes(syncCurrentNode, syncCurrentNode - 1);
			}
			else
			{
				associatedActor.RoadPosition.SetNodes(1, 0);
			}
			associatedActor.RoadPosition.UpdatePosition(bikeScript.bikePosition, bikeScript.bikeTransformForward, syncCurrentNode);
			return;
		}


		if (OnlineMultiplayerController.Instance.serverComputerIsHost == false)
		{
			//If we are the server, but not host
			currentPosition = myPlayer_SyncPositionScript.enemyBikePositionTriggerBoxRigidbody.position;
			forwardDirection = myPlayer_SyncPositionScript.enemyBikePositionTriggerBoxRigidbody.transform.forward;
		}
		else
		{
			//If we are the server and host
			currentPosition = bikeScript.Rigidbody.position;
			forwardDirection = bikeScript.bikeTransformForward;
		}

		RoadNode[] roadNodes = OnlineMultiplayerController.Instance.roadData.nodes;

		int i, j, trimmedPiecesOfRoad;

		// After a far-away result, the whole road is searched once. Otherwise only a window of
		// about eight nodes on either side is searched.
		bool bFullNodeSearch = searchAllNodesNextTime;

		if (bFullNodeSearch == false)
		{
			// Example: PrevNodeIndex 3, NextNodeIndex 4 and 100 nodes give i=0 and j=12. With only
			// 2 nodes, both clamp to 0 and the method returns.
			i = Mathf.Clamp(associatedActor.RoadPosition.PrevNodeIndex - 8, 0, roadNodes.Length - 2);
			j = Mathf.Clamp(associatedActor.RoadPosition.NextNodeIndex + 8, 0, roadNodes.Length - 2);
		}
		else
		{
			i = 0;
			j = roadNodes.Length - 2;
		}

		if (i == j)
		{
			return;
		}
		else if (i > j)
		{
			// This swaps i and j so the search range runs from low to high.
			trimmedPiecesOfRoad = i;
			i = j;
			j = trimmedPiecesOfRoad;
		}


		int nextNode = RRUtility.FindClosestRoadNode(currentPosition, roadNodes, i, j);

		associatedActor.RoadPosition.UpdatePosition(currentPosition, forwardDirection, nextNode);

		//If the distance to the road node is greater than 40 feet, do a full road node search next time this is called
		if (Vector3.SqrMagnitude(roadNodes[nextNode].position - currentPosition) > 40 * 40)
		{
			searchAllNodesNextTime = true;
		}
		else
		{
			searchAllNodesNextTime = false;
		}
	}


	/// <summary>
	/// The smoke is parented to the crashed bike, so it moves with it.
	/// </summary>
	private void AddBikeSmoke(Transform bike)
	{
		GameObject bikeSmokeInstance = Instantiate(SmokeForBikePrefab, bike.position, Quaternion.identity) as GameObject;

		bikeSmokeInstance.transform.parent = bike;
	}

	/// <summary>
	/// Runs on every computer. The owner also resets the damage tracker, adds 80 nitro and resets
	/// the jump jet fuel.
	/// </summary>
	[ClientRpc]
	public void RpcSendPlayersToFlagWorld()
	{
		if (associatedActor == null)
		{
			return;
		}

		if (isLocalPlayer == true)
		{
			associatedActor.actorStats.actorDamageTakenTrackerForPurposeOfFallingOff = 0;

            associatedActor.AssociatedPlayer.stats.AddToNitro(80);
            associatedActor.jumpJets.ResetJumpJetFuel(0.33f);
        }

		Vector3 startingPosition = OnlineMultiplayerController.Instance.flagworldStartingPositionForRestart.position;
		// The integer overload of Random.Range excludes its maximum, so the offset is a whole
		// number from -5 to 4.
		startingPosition.x = startingPosition.x + Random.Range(-5, 5);

		myTransform.position = startingPosition;

		gameObject.GetComponent<Player_SyncPosition>().myRigidbody.velocity = new Vector3(0, 0, 0);

		myTransform.rotation = Quaternion.Euler(0, 0, 0);

		// The road position is reset to the mission start node and the node after it, for the
		// progress bar.
		associatedActor.RoadPosition.SetNodes(OnlineMultiplayerController.Instance.missionStartRoadNodeIndexForProgressBar, 
			OnlineMultiplayerController.Instance.missionStartRoadNodeIndexForProgressBar + 1);
	}


	//---------SyncVars----------
	void UNetVersion()
	{

	}

	/// <summary>
	/// Each synced property marks a different power-of-two dirty bit, from 1 up to 512, so
	/// SetSyncVar flags only the field that changed.
	/// </summary>
	public string NetworksyncSteamUsername
	{
		get { return syncSteamUsername; }
		set { SetSyncVar(value, ref syncSteamUsername, 1u); }
	}

	public int NetworksyncMyTeamInt
	{
		get { return syncMyTeamInt; }
		set
		{
			int num = value;
			// On a host the local client gets no network update for this field, so the hook is
			// called here directly. The guard stops it from calling back into the setter.
			if (NetworkServer.localClientActive && !syncVarHookGuard)
			{
				syncVarHookGuard = true;
				SyncTeam_client(value);
				syncVarHookGuard = false;
			}
			SetSyncVar(num, ref syncMyTeamInt, 2u);
		}
	}

	public int NetworksyncMyWeapon
	{
		get { return syncMyWeapon; }
		set
		{
			int num = value;
			if (NetworkServer.localClientActive && !syncVarHookGuard)
			{
				syncVarHookGuard = true;
				SyncWeapon_client(value);
				syncVarHookGuard = false;
			}
			SetSyncVar(num, ref syncMyWeapon, 4u);
		}
	}

	/// <summary>
	/// No hook for this field, so a host sees only the stored value.
	/// </summary>
	public bool NetworksyncFinishedRace
	{
		get { return syncFinishedRace; }
		set { SetSyncVar(value, ref syncFinishedRace, 8u); }
	}

	public int NetworksyncRacePosition
	{
		get { return syncRacePosition; }
		set
		{
			int num = value;
			if (NetworkServer.localClientActive && !syncVarHookGuard)
			{
				syncVarHookGuard = true;
				SyncRacePosition_client(value);
				syncVarHookGuard = false;
			}
			SetSyncVar(num, ref syncRacePosition, 16u);
		}
	}

	public int NetworksyncRacePositionPoints
	{
		get { return syncRacePositionPoints; }
		set { SetSyncVar(value, ref syncRacePositionPoints, 32u); }
	}

	public int NetworksyncNumberOfSuicides
	{
		get { return syncNumberOfSuicides; }
		set { SetSyncVar(value, ref syncNumberOfSuicides, 64u); }
	}

	/// <summary>
	/// The synced node read by DetermineRoadNodesInFrontAndBehindActor_both on clients.
	/// </summary>
	public int NetworksyncCurrentNode
	{
		get { return syncCurrentNode; }
		set { SetSyncVar(value, ref syncCurrentNode, 128u); }
	}

	public int NetworksyncCumulativeNumberOfKills
	{
		get { return syncCumulativeNumberOfKills; }
		set { SetSyncVar(value, ref syncCumulativeNumberOfKills, 256u); }
	}

	public int NetworksyncCumulativePoints
	{
		get { return syncCumulativePoints; }
		set { SetSyncVar(value, ref syncCumulativePoints, 512u); }
	}
}
