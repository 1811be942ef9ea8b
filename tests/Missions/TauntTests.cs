using Tests.Riding;
using UnityEngine;
using Xunit;

namespace Tests.Missions
{
    /* The keyboard player of tests/Riding on its road, with bikers of the level near and far. */
    public class TauntTests : Tests.Combat.CombatTest
    {
        private const int VoiceID = 1; // the start scene's rider voice, which the level gives its bikers

        /* A biker of the level (tests/Riding), riding, with the rider voice. */
        private static RRActor Rider(Vector3 position)
        {
            RRActor actor = Riders.Actor(position);
            actor.RRInitializeParticipant();
            actor.RRInitializeParticipantForScene();
            actor.RRActuateParticipant();
            actor.RiderAttributes.VoiceID = VoiceID;
            return actor;
        }

        [Fact]
        public void A_rider_knocked_off_dying_near_the_player_screams_on()
        {
            Player(new Vector3(2f, 0f, 300f));
            RRActor far = Rider(new Vector3(-2f, 0f, 380f));
            RRActor near = Rider(new Vector3(-2f, 0f, 305f));

            far.HealthTracker.DamageDealtAttempt(1000f, null);
            near.HealthTracker.DamageDealtAttempt(1000f, null);
            for (int i = 0; i < 60; i++) EngineLoop.Frame(1f / 60f);

            AudioSource source = near.UnchangingElements.TauntSystemAudioSource;
            Assert.True(near.Bike.IsKnockedOffBike);
            Assert.True(source.isPlaying);
            Assert.Same(RROverseer.Instance.TauntData.ActorVoices[VoiceID].TauntSetsDict[ActorTauntSet.TriggerType.ActorDied].Taunts[0].Clip, source.clip);
            Assert.False(far.UnchangingElements.TauntSystemAudioSource.isPlaying);
        }
    }
}
