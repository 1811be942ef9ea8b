namespace Tests.Missions
{
    /* A rider the police mission counts kills of, without its bike, rider model and AI (RRActor's own lifecycle builds
       those from its prefabs): it takes the health tracker beside it. */
    public class PoliceOfficer : RRActor
    {
        protected override bool AttemptRRInitializeParticipant()
        {
            HealthTracker = GetComponent<HealthTracker>();
            return HealthTracker.RRInitializeHealthTracker(this);
        }

        protected override bool AttemptRRInitializeParticipantForScene() { return true; }
        protected override bool AttemptRRTeardownParticipantForScene() { return true; }
        protected override bool AttemptRRActuateParticipant() { return true; }
        protected override void AttemptRRDeactuateParticipant() { }
        protected override void AttemptRRTeardownParticipant() { }

        /* Killed by the given actor, who holds the credit for the kill. */
        public void KilledBy(RRActor killer)
        {
            HealthTracker.ClaimCreditForKill(killer, 5f, MeleeCombatScript.KillType.Weapon);
            HealthTracker.DamageDealtAttempt(float.MaxValue, killer.gameObject);
        }
    }
}
