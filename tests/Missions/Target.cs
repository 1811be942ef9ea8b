namespace Tests.Missions
{
    /* A mission's target without the full car (an RRAdvancedCar needs its car AI prefab, wheels and colliders): it
       takes the health tracker beside it, as RRAdvancedCar does. */
    public class Target : RRParticipant
    {
        protected override bool AttemptRRInitializeParticipant()
        {
            base.AttemptRRInitializeParticipant();
            HealthTracker = GetComponent<HealthTracker>();
            return HealthTracker.RRInitializeHealthTracker(this);
        }

        /* A death as the game's trackers tell it: the health runs out and the participant hears of it. */
        public void Kill()
        {
            HealthTracker.DamageDealtAttempt(float.MaxValue, null);
        }
    }

    /* Tells its participant of its death, as the actor's and advanced car's trackers do. */
    public class TargetHealthTracker : CarHealthTracker
    {
        protected override void Die()
        {
            AssociatedParticipant.NotifiyParticipantThatHeDied();
        }
    }
}
