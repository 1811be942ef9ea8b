/*
 * Knocks riders off their bikes and damages them, or destroys cars, when they enter the zone
 * during an actuated mission or online play. In the falling mode, entering bikes are instead kept
 * in a list and a coroutine polls each physics step, damaging a bike only once its downward speed
 * passes the limit. Damage routing distinguishes players, online AI, network-controlled actors and
 * exempt mission participants.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeathZone : TriggerZone {

    [Tooltip("If this is true, this death zone will only deal damage to RRActors who are falling at a high velocity while within the death zone.")]
    public bool onlyCrashIfBikeIsFallingAtHighVelocity;

    /// <summary>
    /// When set, player actors are ignored entirely, and the gizmo turns yellow.
    /// </summary>
    public bool onlyDamageAI;

    /// <summary>
    /// A bike falling faster than this (velocity.y below -3 by default) counts as a high-velocity
    /// fall.
    /// </summary>
    public float verticalSpeedLimit = -3f;

    private List<RRBike> bikesInZone = new List<RRBike>();

    protected override Color GizmoColor { get { return onlyDamageAI ? new Color(1f, 1f, 0f, 0.3f) : new Color(1f, 0f, 1f, 0.3f); } }

    void OnTriggerEnter(Collider other) {

        if (RRMission.IsMissionActuated || OnlineMultiplayerController.onlineModeOn) {
            if (!onlyCrashIfBikeIsFallingAtHighVelocity) DamageThingThatEnteredDeathZone(other);
            else {
                RRBike rrBike = other.GetComponent<RRBike>();
                if (rrBike != null) bikesInZone.Add(rrBike);
                // A coroutine is started on every entry in this mode; each one ends once the list
                // empties or play is neither in a mission nor online.
                StartCoroutine(CheckForHighVelocityFall());
            }
        }

    }

    void OnTriggerExit(Collider other) {
        if (onlyCrashIfBikeIsFallingAtHighVelocity) {
            RRBike rrBike = other.GetComponent<RRBike>();
            if (rrBike != null) bikesInZone.Remove(rrBike);
        }
    }

    public IEnumerator CheckForHighVelocityFall() {
        if (!onlyCrashIfBikeIsFallingAtHighVelocity) yield break;
        while (true) {
            yield return new WaitForFixedUpdate();
            if (!RRMission.IsMissionActuated && !OnlineMultiplayerController.onlineModeOn) yield break;
            if (bikesInZone == null || bikesInZone.Count == 0) yield break;
            CheckForBikesFallingAtHighVelocity();
        }
    }

    void OnDestroy() {
        StopAllCoroutines();
    }

    void CheckForBikesFallingAtHighVelocity() {
        if (bikesInZone == null) return;
        for (int i = 0; i < bikesInZone.Count; i++) {
            RRBike bike = bikesInZone[i];
            // A destroyed bike is dropped and the scan stops for this step, resuming on the next
            // one.
            if (bike == null) {
                bikesInZone.RemoveAt(i);
                return;
            }
            // At most one bike is handled per physics step because each removal returns at once,
            // so the loop never continues over the shortened list.
            if (bike.Rigidbody.velocity.y < verticalSpeedLimit) {
                bikesInZone.Remove(bike);
                DamageThingThatEnteredDeathZone(bike.bikeOnWorldCollider);
                return;
            }
        }
    }

    void DamageThingThatEnteredDeathZone(Collider other) {
        // Nothing is damaged online while the race is in its start phase.
        if (OnlineMultiplayerController.onlineModeOn && OnlineMultiplayerController.Instance.currentMode == OnlineMultiplayerController.CurrentMode.START_OF_RACE) return;
        GameObject gameObject = other.gameObject;
        RRActorUnchangingElements myRRActorUnchangingElements = gameObject.GetComponent<RRActorUnchangingElements>();
        if (myRRActorUnchangingElements != null) {
            RRActor rrActor = myRRActorUnchangingElements.actor;
            RRBike rrBike = gameObject.GetComponent<RRBike>();
            if (rrActor.IsPlayer && onlyDamageAI) return;
            // Online, non-AI actors controlled over the network are skipped here.
            if (OnlineMultiplayerController.onlineModeOn && !rrActor.IsOnlineAI && rrActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK) return;
            // Online AI get a lethal 9999 hit tagged as a death-zone kill.
            if (OnlineMultiplayerController.onlineModeOn && rrActor.IsOnlineAI && !rrBike.IsKnockedOffBike) {
                ActorHealthTracker AHT = rrActor.HealthTracker as ActorHealthTracker;
                StartCoroutine(rrBike.FallOffBikeFromDeathZone());
                AHT.howWasIKilled = MeleeCombatScript.KillType.OnlineDeathZone;
                AHT.DamageDealtAttempt(9999f, base.gameObject, other);
            }
            // Actors already knocked off fall through to the car check below instead of taking
            // damage again.
            if (!rrBike.IsKnockedOffBike) {
                StartCoroutine(rrBike.FallOffBikeFromDeathZone());
                // Exempt actors still fall off; they just take no damage.
                if (!IsActorExemptFromDamage(rrActor)) {
                    ActorHealthTracker AHT = rrActor.HealthTracker as ActorHealthTracker;
                    if (OnlineMultiplayerController.onlineModeOn) AHT.howWasIKilled = MeleeCombatScript.KillType.OnlineDeathZone;
                    // Player profiles scale the base loss: with a base of 40, the infinite-nitro
                    // profile takes 100 and the shovel profile takes 80.
                    if (rrBike.AssociatedActor.IsPlayer && rrBike.AssociatedActor.AssociatedPlayer.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.INFINITE_NITRO_AND_JUMP) AHT.DamageDealtAttempt(rrActor.actorStats.actualHPLossOnDeathZone * 2.5f, base.gameObject, other);
                    else if (rrBike.AssociatedActor.IsPlayer && rrBike.AssociatedActor.AssociatedPlayer.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.SHOVEL_KNIGHT) AHT.DamageDealtAttempt(rrActor.actorStats.actualHPLossOnDeathZone * 2f, base.gameObject, other);
                    else AHT.DamageDealtAttempt(rrActor.actorStats.actualHPLossOnDeathZone, base.gameObject, other);
                }
                return;
            }
        }
        RRCarReferences rrCarReferences = gameObject.GetComponent<RRCarReferences>();
        if (rrCarReferences != null) {
            // Cars take 99999, preferring the advanced tracker on the car's rigidbody over the
            // plain one.
            AdvancedCarHealthTracker advancedCarHealthTracker = rrCarReferences.Rigidbody.GetComponent<AdvancedCarHealthTracker>();
            if (advancedCarHealthTracker != null) {
                advancedCarHealthTracker.DamageDealtAttempt(99999f, base.gameObject, other);
            }
            else {
                CarHealthTracker carHealthTracker = rrCarReferences.Rigidbody.GetComponent<CarHealthTracker>();
                if (carHealthTracker != null) {
                    carHealthTracker.DamageDealtAttempt(99999f, base.gameObject, other);
                }
            }
        }
    }

    private bool IsActorExemptFromDamage(RRActor actor) {
        // An actor is exempt when it lacks a TAGPlayer and nobody would get kill credit; offline,
        // it must also be a mission participant.
        return actor.GetComponent<TAGPlayer>() == null && (OnlineMultiplayerController.onlineModeOn ? actor.HealthTracker.playerWhoWillGetCreditForKill == null : RRGameMode.Current.CurrentMission.IsMissionParticipant(actor) && actor.HealthTracker.playerWhoWillGetCreditForKill == null);
    }
}
