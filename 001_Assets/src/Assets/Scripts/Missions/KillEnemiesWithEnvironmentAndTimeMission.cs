/*
 * A timed takedown variant that reports its own mission type. Kill credit goes only to an actor
 * killed by the environment with player credit; a target that is not an actor never earns credit.
 */
using UnityEngine;
using BradaNo.Tools;
using BradaNo.Tools.Presentation;

public class KillEnemiesWithEnvironmentBeforeTimeMission : KillEnemiesBeforeTimeMission {
    public override TypeOfMission MissionType { get { return TypeOfMission.TakedownWithEnvironment; } }


    protected override bool EnemyKilledInAppropriateMannerForMissionCredit(RRParticipant enemyThatWasKilled) {
        if (enemyThatWasKilled is RRActor) {
            var healthTracker = enemyThatWasKilled.HealthTracker as ActorHealthTracker;
            return healthTracker.DidPlayerActorHaveCreditForOurDeath() && healthTracker.WereWeKilledByEnvironment;
        }

        return false;
    }
}
