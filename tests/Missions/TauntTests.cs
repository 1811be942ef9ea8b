using UnityEngine;
using Xunit;

namespace Tests.Missions
{
    public class TauntTests : MissionTest
    {
        private const int VoiceID = 1; // the start scene's rider voice

        /* An AI rider near the player, with its voice, taunt audio source and health, as its prefab holds them. */
        private static RRActor Rider(Vector3 position)
        {
            GameObject go = new GameObject("rider");
            go.transform.position = position;
            RRActor actor = go.AddComponent<RRActor>();
            actor.actorStats = go.AddComponent<ActorStats>();
            actor.actorStats.currentMaxHealth = 100f;
            RRActorUnchangingElements elements = Child(actor).AddComponent<RRActorUnchangingElements>();
            elements.actor = actor;
            elements.TauntSystemAudioSource = elements.gameObject.AddComponent<AudioSource>();
            RRRiderAttributes rider = go.AddComponent<RRRiderAttributes>();
            rider.VoiceID = VoiceID;
            Set(actor, "<UnchangingElements>k__BackingField", elements);
            Set(actor, "<RiderAttributes>k__BackingField", rider);
            go.AddComponent<ActorHealthTracker>().RRInitializeHealthTracker(actor);
            return actor;
        }

        [Fact]
        public void A_rider_dying_near_the_player_plays_its_death_taunt()
        {
            TauntDataContainer taunts = Overseer().TauntData;
            Player();
            RRActor far = Rider(new Vector3(0f, 0f, 80f));
            RRActor near = Rider(new Vector3(0f, 0f, 10f));

            far.GetComponent<ActorHealthTracker>().DamageDealtAttempt(1000f, null);
            near.GetComponent<ActorHealthTracker>().DamageDealtAttempt(1000f, null);
            Run(0.1f);

            AudioSource source = near.UnchangingElements.TauntSystemAudioSource;
            Assert.True(source.isPlaying);
            Assert.Same(taunts.ActorVoices[VoiceID].TauntSetsDict[ActorTauntSet.TriggerType.ActorDied].Taunts[0].Clip, source.clip);
            Assert.False(far.UnchangingElements.TauntSystemAudioSource.isPlaying);
        }
    }
}
