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
            for (int i = 0; i < 60; i++) EngineLoop.Frame(Host.Program.FrameTime);

            AudioSource source = near.UnchangingElements.TauntSystemAudioSource;
            Assert.True(near.Bike.IsKnockedOffBike);
            Assert.True(source.isPlaying);
            Assert.Same(RROverseer.Instance.TauntData.ActorVoices[VoiceID].TauntSetsDict[ActorTauntSet.TriggerType.ActorDied].Taunts[0].Clip, source.clip);
            Assert.False(far.UnchangingElements.TauntSystemAudioSource.isPlaying);
        }

        [Fact]
        public void A_scream_cut_off_by_the_scene_teardown_is_screamed_again_by_the_next_rider_dying_near_the_player()
        {
            Player(new Vector3(2f, 0f, 300f));
            Set(RROverseer.Instance, "IsRRInitializedForScene", true); // as the overseer's scene start leaves it
            Rider(new Vector3(-2f, 0f, 305f)).HealthTracker.DamageDealtAttempt(1000f, null);
            for (int i = 0; i < 60; i++) EngineLoop.Frame(Host.Program.FrameTime);
            RROverseer.Instance.RRTeardownForScene();
            for (int i = 0; i < 120; i++) EngineLoop.Frame(Host.Program.FrameTime); // past the end of the first scream

            RRActor next = Rider(new Vector3(-2f, 0f, 310f));
            next.HealthTracker.DamageDealtAttempt(1000f, null);
            for (int i = 0; i < 60; i++) EngineLoop.Frame(Host.Program.FrameTime);

            Assert.True(next.UnchangingElements.TauntSystemAudioSource.isPlaying);
        }
    }
}
