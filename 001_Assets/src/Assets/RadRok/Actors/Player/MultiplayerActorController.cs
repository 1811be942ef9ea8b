/*
 * Mirrors one networked player's bike, melee and gun actions onto every other machine's copy of
 * that player. Almost every action uses the same path: the owning client calls a [Command] that
 * runs on the server, and the server broadcasts a [ClientRpc] that runs on each client. Most of
 * these RPCs return early on the owning client, so only remote copies act, and they reach the
 * effect through associatedActor's components. The death-zone and fall-off commands also act on
 * the server when it is not also the host. Kicks and melee weapon attacks wait for a delay reduced
 * by both players' sync latencies, with weapon attack sides queued in savedAttackSides. Grenade
 * hits are routed by network id to the hit player's controller, which stores the explosion
 * position for a later fall-off RPC.
 */
using UnityEngine;
using UnityEngine.Networking;

public partial class MultiplayerActorController : RRNetworkBehaviour
{
    // ----- Bike -----
    [ClientRpc]
    public void RpcTellClientsICrashed(float crashSpeed)
    {
        // Only remote copies replay the crash. Each null check below logs, calls
        // RRUtility.ErrorPause and returns before anything is applied, so a missing component
        // leaves this copy unchanged.
        if (isLocalPlayer)
        {
            return;
        }
        if (associatedActor == null)
        {
            Debug.Log("actor is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor.UnchangingElements == null)
        {
            Debug.Log("unchaing elements is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor.Bike == null)
        {
            Debug.Log("bike is null");
            RRUtility.ErrorPause();
            return;
        }

        // The crash sequence starts with the speed reported by the crashing client, and only then
        // is this copy's current combat action cancelled.
        associatedActor.Bike.MultiplayerStartCrashBikeIntoObstaclesSequence(crashSpeed);
        associatedActor.UnchangingElements.myGeneralCombatScript.CancelCurrentCombatAction();
    }

    [Command]
    public void CmdTellServerIHitADeathZone()
    {
        // The RPC is sent before any check, so all clients get the fall-off whether or not the
        // server-side checks below pass.
        RpcTellClientsIIHitADeathZone();

        // Execution continues only on a server that is not also the host. A host is also a client
        // and runs the RPC body above, but a dedicated server does not run ClientRpc bodies, so
        // this is the only place its copy falls off.
        if (!OnlineMultiplayerController.Instance.thisComputerIsServer)
        {
            return;
        }
        if (OnlineMultiplayerController.Instance.serverComputerIsHost)
        {
            return;
        }
        if (associatedActor == null)
        {
            Debug.Log("actor is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor.Bike == null)
        {
            Debug.Log("bike is null");
            RRUtility.ErrorPause();
            return;
        }

        associatedActor.Bike.FallOffBikeFromDeathZone_OnlineClient();
    }

    [ClientRpc]
    private void RpcTellClientsIIHitADeathZone()
    {
        // This RPC has no isLocalPlayer guard, so it also runs on the client that sent the
        // command. A missing actor or bike is skipped silently, without ErrorPause.
        if (associatedActor != null && associatedActor.Bike != null)
        {
            associatedActor.Bike.FallOffBikeFromDeathZone_OnlineClient();
        }
    }

    [Command]
    public void CmdTellServerIFellOffBike()
    {
        // This follows the same order as the death-zone command: broadcast first, then apply on
        // the server only when it is dedicated, not host.
        RpcTellClientsThisPlayerFellOffBike();

        if (!OnlineMultiplayerController.Instance.thisComputerIsServer)
        {
            return;
        }
        if (OnlineMultiplayerController.Instance.serverComputerIsHost)
        {
            return;
        }

        if (associatedActor == null)
        {
            Debug.Log("actor is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor.Bike == null)
        {
            Debug.Log("bike is null");
            RRUtility.ErrorPause();
            return;
        }

        // The dedicated server's copy falls off through the same damage path that the RPC uses on
        // remote clients.
        associatedActor.Bike.FallOffBikeFromReceivingTooMuchDamage();
    }

    [ClientRpc]
    private void RpcTellClientsThisPlayerFellOffBike()
    {
        // The owning client is skipped here, unlike the death-zone RPC, so the sender does not
        // fall off a second time.
        if (isLocalPlayer)
        {
            return;
        }

        if (associatedActor == null)
        {
            Debug.Log("actor is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor.Bike == null)
        {
            Debug.Log("bike is null");
            RRUtility.ErrorPause();
            return;
        }

        associatedActor.Bike.FallOffBikeFromReceivingTooMuchDamage();
    }

    [Command]
    public void CmdTellServerITurnedOnNitro(float currentNitro)
    {
        RpcTellClientsITurnedOnNitro();
    }

    [ClientRpc]
    public void RpcTellClientsITurnedOnNitro()
    {
        if (isLocalPlayer)
        {
            return;
        }

        if (associatedActor == null)
        {
            Debug.Log("asociated actor is null");
            RRUtility.ErrorPause();
            return;
        }

        if (associatedActor.Bike == null)
        {
            Debug.Log("actor's bike is null");
            RRUtility.ErrorPause();
            return;
        }

        // This turns nitro on for this remote copy only. No fuel value is carried by the RPC.
        associatedActor.Bike.MultiplayerTurnOnNitroOnClientComputers();
    }

    [Command]
    public void CmdTellServerITurnedOffNitro(float fuelRemaining)
    {
        RpcTellClientsITurnedOffNitro();
    }

    [ClientRpc]
    public void RpcTellClientsITurnedOffNitro()
    {
        // Unlike the turn-on RPC, missing components here return silently with no log or
        // ErrorPause.
        if (isLocalPlayer)
        {
            return;
        }

        if (associatedActor == null)
        {
            return;
        }
        if (associatedActor.Bike == null)
        {
            return;
        }

        associatedActor.Bike.MultiplayerTurnOffNitroOnClientComputers();
    }

    [Command]
    public void CmdTellServerITurnedOnJumpJets(float fuelPercentageRemaining)
    {
        RpcTellClientsITurnedOnJumpJets();
    }

    [ClientRpc]
    public void RpcTellClientsITurnedOnJumpJets()
    {
        if (isLocalPlayer)
        {
            return;
        }

        if (associatedActor == null)
        {
            Debug.Log("actor is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor.jumpJets == null)
        {
            Debug.Log("jump jets is null");
            RRUtility.ErrorPause();
            return;
        }

        // Jump jets are reached through associatedActor.jumpJets, not through Bike, so a missing
        // bike does not block them.
        associatedActor.jumpJets.MultiplayerTurnOnJumpJetsOnClientComputers();
    }

    [Command]
    public void CmdTellServerITurnedOffJumpJets(float fuelPercentageRemaining)
    {
        RpcTellClientsITurnedOffJumpJets();
    }

    [ClientRpc]
    public void RpcTellClientsITurnedOffJumpJets()
    {
        if (isLocalPlayer)
        {
            return;
        }

        if (associatedActor == null)
        {
            Debug.Log("actor is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor.jumpJets == null)
        {
            Debug.Log("jump jets is null");
            RRUtility.ErrorPause();
            return;
        }

        associatedActor.jumpJets.MultiplayerTurnOffJumpJetsOnClientComputers();
    }

    // ----- Melee calls -----

    [Command]
    public void CmdDeflect(MeleeCombatScript.AttackSide newAttackSide)
    {
        // The deflect side is broadcast first. The server checks that follow only log and pause
        // when a component is missing.
        RpcDeflectOnClientComputers(newAttackSide);

        if (!OnlineMultiplayerController.Instance.thisComputerIsServer)
        {
            return;
        }

        if (OnlineMultiplayerController.Instance.serverComputerIsHost)
        {
            return;
        }


        if (associatedActor == null)
        {
            Debug.Log("actor is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor.UnchangingElements == null)
        {
            Debug.Log("unchaing elements is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor.UnchangingElements.myMeleeCombatScript == null)
        {
            Debug.Log("melee combat script is null");
            RRUtility.ErrorPause();
            return;
        }
    }

    [ClientRpc]
    private void RpcDeflectOnClientComputers(MeleeCombatScript.AttackSide newAttackSide)
    {
        if (isLocalPlayer)
        {
            return;
        }

        if (associatedActor == null)
        {
            Debug.Log("actor is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor.UnchangingElements == null)
        {
            Debug.Log("unchaing elements is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor.UnchangingElements.myMeleeCombatScript == null)
        {
            Debug.Log("melee combat script is null");
            RRUtility.ErrorPause();
            return;
        }

        // The owner's chosen attack side is passed through so the remote copy deflects the same
        // way.
        associatedActor.UnchangingElements.myMeleeCombatScript.CallDeflectOnOtherComputersForMultiplayer(newAttackSide);
    }

    [Command]
    public void CmdCrouch()
    {
        // Crouch carries no payload. Remote copies only learn that a crouch happened.
        RpcCrouchOnClientComputers();

        if (!OnlineMultiplayerController.Instance.thisComputerIsServer)
        {
            return;
        }
        if (OnlineMultiplayerController.Instance.serverComputerIsHost)
        {
            return;
        }

        if (associatedActor == null)
        {
            Debug.Log("actor is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor.UnchangingElements == null)
        {
            Debug.Log("unchaing elements is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor.UnchangingElements.myMeleeCombatScript == null)
        {
            Debug.Log("melee combat script is null");
            RRUtility.ErrorPause();
            return;
        }
    }

    [ClientRpc]
    private void RpcCrouchOnClientComputers()
    {
        if (isLocalPlayer)
        {
            return;
        }

        if (associatedActor == null)
        {
            Debug.Log("actor is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor.UnchangingElements == null)
        {
            Debug.Log("unchaing elements is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor.UnchangingElements.myMeleeCombatScript == null)
        {
            Debug.Log("melee combat script is null");
            RRUtility.ErrorPause();
            return;
        }

        associatedActor.UnchangingElements.myMeleeCombatScript.CallCrouchOnOtherComputersForMultiplayer();
    }

    public void CallKickOnOtherClients_client(MeleeCombatScript.AttackSide newAttackSide)
    {
        // Only the owning client may send this object's commands, so calls on remote copies are
        // dropped here.
        if (!isLocalPlayer)
        {
            return;
        }

        CmdKick(newAttackSide);
    }

    [Command]
    public void CmdKick(MeleeCombatScript.AttackSide newAttackSide)
    {
        // The server only relays the kick. Timing is handled on each receiving client.
        RpcKickOnClientComputers(newAttackSide);
    }

    [ClientRpc]
    private void RpcKickOnClientComputers(MeleeCombatScript.AttackSide newAttackSide)
    {
        if (isLocalPlayer)
        {
            return;
        }

        // The latency data comes from the sync script, so without it no delay can be computed and
        // the kick is abandoned.
        if (myPlayer_SyncPositionScript == null)
        {
            Debug.Log("syncpositionscript is null");
            RRUtility.ErrorPause();
            return;
        }

        // The side is held in a single field, not a queue. If a second kick arrives before the
        // first delay ends, both delayed calls use the later side.
        savedAttackSideForKick = newAttackSide;
        float actualTimeToWait;
        // The wait is howMuchLongerKicksTake minus this player's sync latency, and also minus the
        // local player's latency once that player is set up. For example, 0.4 minus 0.1 minus 0.15
        // gives a wait of 0.15.
        if (OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp)
        {
            actualTimeToWait = howMuchLongerKicksTake - myPlayer_SyncPositionScript.syncLatencyOnThisComputer - OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.myPlayer_SyncPositionScript.syncLatencyOnThisComputer;
        }
        else
        {
            actualTimeToWait = howMuchLongerKicksTake - myPlayer_SyncPositionScript.syncLatencyOnThisComputer;
        }
        // Any result under 1 ms, including a negative one when the latencies exceed the kick time,
        // kicks immediately instead of scheduling.
        if (actualTimeToWait < 0.001f)
        {
            KickAfterTimeHasPassed_client();
        }
        else
        {
            SmartInvoke(KickAfterTimeHasPassed_client, actualTimeToWait);
        }
    }

    private void KickAfterTimeHasPassed_client()
    {
        // These checks only log and return, without ErrorPause, because this runs after the delay
        // rather than directly from the RPC.
        if (associatedActor == null)
        {
            Debug.Log("actor is null");
            return;
        }
        if (associatedActor.UnchangingElements == null)
        {
            Debug.Log("unchaing elements is null");
            return;
        }
        if (associatedActor.UnchangingElements.myMeleeCombatScript == null)
        {
            Debug.Log("melee combat script is null");
            return;
        }

        // The kick uses savedAttackSideForKick as it is when the delay ends, not as it was when
        // this RPC arrived.
        associatedActor.UnchangingElements.myMeleeCombatScript.CallKickOnOtherComputersForOnline(savedAttackSideForKick);
    }

    public void CallMeleeWeaponAttackOnOtherClients_client(MeleeCombatScript.AttackSide newAttackSide)
    {
        if (!isLocalPlayer)
        {
            return;
        }

        CmdMeleeWeaponAttack(newAttackSide);
    }

    [Command]
    public void CmdMeleeWeaponAttack(MeleeCombatScript.AttackSide newAttackSide)
    {
        RpcMeleeWeaponAttackOnClientComputers(newAttackSide);
    }

    [ClientRpc]
    private void RpcMeleeWeaponAttackOnClientComputers(MeleeCombatScript.AttackSide newAttackSide)
    {
        if (isLocalPlayer)
        {
            return;
        }

        // Missing sync data pauses without clearing the queue, while every later failed check
        // clears savedAttackSides.
        if (myPlayer_SyncPositionScript == null)
        {
            Debug.Log("syncpositionscript is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor == null)
        {
            // Clearing empties all pending sides but does not cancel delayed calls already
            // scheduled. For example, with [RIGHT] queued, a failed second RPC clears the queue,
            // and the first delayed call then finds it empty and attacks LEFT.
            savedAttackSides.Clear();
            Debug.Log("actor is null");
            return;
        }
        if (associatedActor.UnchangingElements == null)
        {
            savedAttackSides.Clear();
            Debug.Log("unchaing elements is null");
            return;
        }
        if (associatedActor.UnchangingElements.myMeleeCombatScript == null)
        {
            savedAttackSides.Clear();
            Debug.Log("melee combat script is null");
            return;
        }
        if (associatedActor.UnchangingElements.myWeaponSelectScript == null)
        {
            savedAttackSides.Clear();
            Debug.Log("weapons select script is null");
            return;
        }
        if (associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected == null)
        {
            savedAttackSides.Clear();
            Debug.Log("current weapon selected is null");
            return;
        }

        // The queue is first in, first out: each RPC appends one side and each delayed call
        // removes the front. Two quick attacks, LEFT then RIGHT, replay in that order.
        savedAttackSides.Add(newAttackSide);
        float actualTimeToWait;
        // A fixed animation time of 0.5 is used here instead of howMuchLongerKicksTake. With
        // latencies of 0.1 and 0.2 the wait is 0.2, and with a combined latency of 0.6 it is -0.1,
        // which attacks at once.
        float meleeOnHandAnimationTotalTime = 0.5f;
        if (OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp)
        {
            actualTimeToWait = meleeOnHandAnimationTotalTime - myPlayer_SyncPositionScript.syncLatencyOnThisComputer - OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.myPlayer_SyncPositionScript.syncLatencyOnThisComputer;
        }
        else
        {
            actualTimeToWait = meleeOnHandAnimationTotalTime - myPlayer_SyncPositionScript.syncLatencyOnThisComputer;
        }
        if (actualTimeToWait < 0.001f)
        {
            AttackAfterTimeHasPassed_client();
        }
        else
        {
            SmartInvoke(AttackAfterTimeHasPassed_client, actualTimeToWait);
        }
    }

    private void AttackAfterTimeHasPassed_client()
    {
        if (associatedActor == null)
        {
            savedAttackSides.Clear();
            Debug.Log("actor is null");
            return;
        }
        if (associatedActor.UnchangingElements == null)
        {
            savedAttackSides.Clear();
            Debug.Log("unchaing elements is null");
            return;
        }
        if (associatedActor.UnchangingElements.myMeleeCombatScript == null)
        {
            savedAttackSides.Clear();
            Debug.Log("melee combat script is null");
            return;
        }
        // A copy knocked off its bike drops every queued side and attacks nothing.
        if (associatedActor.Bike.IsKnockedOffBike)
        {
            savedAttackSides.Clear();
            return;
        }

        // If the queue was cleared after this call was scheduled, LEFT is inserted so that index 0
        // exists.
        if (savedAttackSides.Count == 0)
        {
            savedAttackSides.Add(MeleeCombatScript.AttackSide.LEFT);
        }
        // The front side is used and then removed, keeping the queue length equal to the number of
        // delayed calls still pending.
        associatedActor.UnchangingElements.myMeleeCombatScript.CallMeleeWeaponAttackOnOtherComputersForOnline(savedAttackSides[0]);
        savedAttackSides.RemoveAt(0);
    }

    // ----- Gun calls -----

    [Command]
    public void CmdCallRapidFireShotOnOtherClients()
    {
        // The server relays the shot with no data. Each remote copy fires from its own currently
        // selected weapon.
        RpcRapidFireShotOnOtherClients();
    }

    [ClientRpc]
    public void RpcRapidFireShotOnOtherClients()
    {
        if (isLocalPlayer)
        {
            return;
        }

        if (associatedActor == null)
        {
            Debug.Log("actor is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor.UnchangingElements == null)
        {
            Debug.Log("unchaing elements is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor.UnchangingElements.myWeaponSelectScript == null)
        {
            Debug.Log("weapon select is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected == null)
        {
            Debug.Log("current weapon selected is null");
            RRUtility.ErrorPause();
            return;
        }
        // The remote copy's selected weapon must carry a raytrace gun controller. If this copy has
        // a different weapon selected, nothing fires and ErrorPause is called.
        if (associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected.GetComponent<PlayerRaytraceGunWeaponCombatController>() == null)
        {
            Debug.Log("player gun combat controller is null");
            RRUtility.ErrorPause();
            return;
        }

        // GetComponent is called again here, after the check, to reach the same controller.
        associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected.GetComponent<PlayerRaytraceGunWeaponCombatController>().MakeMultiplayerRapidFireGunShotHappenOnOtherClients();
    }

    [Command]
    public void CmdCallSingleShotOnOtherClients()
    {
        RpcSingleShotOnOtherClients();
    }

    [ClientRpc]
    public void RpcSingleShotOnOtherClients()
    {
        if (isLocalPlayer)
        {
            return;
        }

        if (associatedActor == null)
        {
            Debug.Log("actor is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor.UnchangingElements == null)
        {
            Debug.Log("unchaing elements is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor.UnchangingElements.myWeaponSelectScript == null)
        {
            Debug.Log("weapon select is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected == null)
        {
            Debug.Log("current weapon selected is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected.GetComponent<PlayerRaytraceGunWeaponCombatController>() == null)
        {
            Debug.Log("player gun combat controller is null");
            RRUtility.ErrorPause();
            return;
        }

        associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected.GetComponent<PlayerRaytraceGunWeaponCombatController>().MakeMultiplayerSingleShotHappenOnOtherClients();
    }

    [Command]
    public void CmdStopShootingOnOtherClients()
    {
        RpcStopShootingOnOtherClients();
    }

    [ClientRpc]
    private void RpcStopShootingOnOtherClients()
    {
        if (isLocalPlayer)
        {
            return;
        }

        if (associatedActor == null)
        {
            Debug.Log("actor is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor.UnchangingElements == null)
        {
            Debug.Log("unchaing elements is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor.UnchangingElements.myWeaponSelectScript == null)
        {
            Debug.Log("weapon select is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected == null)
        {
            Debug.Log("current weapon selected is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected.GetComponent<PlayerRaytraceGunWeaponCombatController>() == null)
        {
            Debug.Log("player gun combat controller is null");
            RRUtility.ErrorPause();
            return;
        }

        associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected.GetComponent<PlayerRaytraceGunWeaponCombatController>().MakeMultiplayerGunShotStopHappeningOnOtherClients();
    }

    [Command]
    public void CmdFireGrenadeLauncher(Vector3 position, Vector3 velocity)
    {
        // The grenade's start position and velocity, as computed on the firing client, are passed
        // unchanged to all clients.
        RpcFireGrenadeLauncherOnClientComputers(position, velocity);
    }

    [ClientRpc]
    private void RpcFireGrenadeLauncherOnClientComputers(Vector3 position, Vector3 velocity)
    {
        if (isLocalPlayer)
        {
            return;
        }

        if (associatedActor == null)
        {
            Debug.Log("actor is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor.UnchangingElements == null)
        {
            Debug.Log("unchaing elements is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor.UnchangingElements.myWeaponSelectScript == null)
        {
            Debug.Log("weapon select is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected == null)
        {
            Debug.Log("current weapon selected is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected.GetComponent<PlayerGrenadeLauncherCombatController>() == null)
        {
            Debug.Log("player grenade launcher weapon controller is null");
            RRUtility.ErrorPause();
            return;
        }

        // The remote copy must currently hold the grenade launcher for the shot to be replayed.
        PlayerGrenadeLauncherCombatController plgcc = associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected.GetComponent<PlayerGrenadeLauncherCombatController>();
        // The sender's sync latency, as measured on this computer, is passed along with the
        // position and velocity.
        plgcc.Online_MultiplayerFireGrenade(position, velocity, myPlayer_SyncPositionScript.syncLatencyOnThisComputer);
    }

    [Command]
    public void CmdTellPlayerHeWasHitWithGrenade(NetworkInstanceId netIDOfPlayerWhoDroppedBomb, NetworkInstanceId netIDOfPlayerWhoWasHitByExplosion, Vector3 positionOfExplosionRelativeToHitPlayer)
    {
        // The dictionary maps network ids to actors. An id that is not registered drops the hit
        // silently.
        if (!OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs.ContainsKey(netIDOfPlayerWhoWasHitByExplosion))
        {
            return;
        }

        RRActor actorWhoWasHit = OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs[netIDOfPlayerWhoWasHitByExplosion];
        // The RPC is invoked on the hit player's controller, not this one, so it runs on that
        // player's object on every client.
        actorWhoWasHit.myMultiplayerActorControllerScript.RpcTellPlayerHeWasHitWithGrenade(netIDOfPlayerWhoDroppedBomb, netIDOfPlayerWhoWasHitByExplosion, positionOfExplosionRelativeToHitPlayer);
    }

    [ClientRpc]
    public void RpcTellPlayerHeWasHitWithGrenade(NetworkInstanceId netIDOfPlayerWhoShotGrenade, NetworkInstanceId netIDOfPlayerWhoWasHitByExplosion, Vector3 positionOfExplosionRelativeToHitPlayer)
    {
        // Every copy converts the received offset into a position by subtracting it from its own
        // bike position. For example, bike (10,0,5) minus offset (2,0,1) gives (8,0,4). The result
        // is stored for RpcFallOffBikeFromExplosionOnOtherComputers to use later.
        Vector3 positionOfExplosionRelativeToHitPlayer_updated = associatedActor.Bike.bikeTransform.position - positionOfExplosionRelativeToHitPlayer;
        positionOfGrenadeExplosionIWasJustHitBy = positionOfExplosionRelativeToHitPlayer_updated;

        // Only the hit player's own client goes on to create the explosion. Other copies just keep
        // the stored position.
        if(!isLocalPlayer)
        {
            return;
        }
        if (!OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs.ContainsKey(netIDOfPlayerWhoShotGrenade))
        {
            return;
        }

        RRActor actorWhoShotGrenade = OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs[netIDOfPlayerWhoShotGrenade];
        if (actorWhoShotGrenade == null)
        {
            return;
        }

        // The launcher is looked up across the shooter's whole inventory rather than taken from
        // currentWeaponSelected. Empty slots are skipped and the first match is used.
        PlayerGrenadeLauncherCombatController globalCombatController = null;
        WeaponBase[] allWeaponsFound = actorWhoShotGrenade.UnchangingElements.myWeaponSelectScript.allWeaponsInInventory;

        for(int i = 0; i < allWeaponsFound.Length; i++)
        {
            if(allWeaponsFound[i] == null)
            {
                continue;
            }

            PlayerGrenadeLauncherCombatController testGrenadeLauncherController = allWeaponsFound[i].GetComponent<PlayerGrenadeLauncherCombatController>();
            if(testGrenadeLauncherController != null)
            {
                globalCombatController = testGrenadeLauncherController;
                break;
            }
        }

        // If the shooter has no grenade launcher in inventory, no explosion is made.
        if(globalCombatController == null)
        {
            return;
        }

        // The explosion is made at the position computed above, not at the raw offset that was
        // received.
        globalCombatController.OnlineMakeExplosion(positionOfExplosionRelativeToHitPlayer_updated);
    }

    [Command]
    public void CmdFallOffBikeFromExplosionOnOtherComputers()
    {
        // The server relays the fall-off to every client with no data, relying on the position
        // each client already stored.
        RpcFallOffBikeFromExplosionOnOtherComputers();
    }

    [ClientRpc]
    public void RpcFallOffBikeFromExplosionOnOtherComputers()
    {
        // This has no isLocalPlayer guard, so every copy, including the owner's, falls off. It
        // uses positionOfGrenadeExplosionIWasJustHitBy, so it depends on
        // RpcTellPlayerHeWasHitWithGrenade having run earlier on this copy.
        StartCoroutine(associatedActor.Bike.FallOffBikeFromExplosion(positionOfGrenadeExplosionIWasJustHitBy));
    }

    [Command]
    public void CmdCallGrapplingHookShotOnOtherClientsThatHitAPlayer(NetworkInstanceId playerHitNedID)
    {
        // The hit player is sent as a network id, because each client has its own instance of that
        // player.
        RpcFireGrapplingHookShotOnOtherClientsThatHitAPlayer(playerHitNedID);
    }

    [Command]
    public void CmdCallGrapplingHookShotOnOtherClientsThatDidNotHitAPlayer(Vector3 hitPoint)
    {
        RpcFireGrapplingHookShotOnOtherClientsThatDidNotHitAPlayer(hitPoint);
    }

    [ClientRpc]
    public void RpcFireGrapplingHookShotOnOtherClientsThatHitAPlayer(NetworkInstanceId playerHitNedID)
    {
        if (isLocalPlayer)
        {
            return;
        }

        if (associatedActor == null)
        {
            Debug.Log("actor is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor.UnchangingElements == null)
        {
            Debug.Log("unchaing elements is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor.UnchangingElements.myWeaponSelectScript == null)
        {
            Debug.Log("weapon select is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected == null)
        {
            Debug.Log("current weapon selected is null");
            RRUtility.ErrorPause();
            return;
        }
        if (associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected.GetComponent<PlayerGrapplingHookCombatController>() == null)
        {
            Debug.Log("player grappling hook controller is null");
            RRUtility.ErrorPause();
            return;
        }

        // FindLocalObject resolves the id to this client's instance. If that player does not exist
        // here, the shot is not replayed.
        GameObject testTargetPosition = ClientScene.FindLocalObject(playerHitNedID);
        if (testTargetPosition == null)
        {
            return;
        }
        RRActor targetActor = testTargetPosition.GetComponent<RRActor>();

        // The hook is attached to the target's bike rigidbody transform on this client, together
        // with its bike, so it follows that player's local movement.
        associatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected.GetComponent<PlayerGrapplingHookCombatController>().MakeOnlineShotHappenOnOtherClients(targetActor.Bike.Rigidbody.transform, targetActor.Bike);
    }
}
