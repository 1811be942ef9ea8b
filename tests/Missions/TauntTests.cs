using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests.Missions
{
    public class TauntTests : MissionTest
    {
        private const int VoiceID = 3;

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
            Player();
            AudioClip scream = new AudioClip("scream", 1f);
            ActorTauntSet deathTaunts = new ActorTauntSet(ActorTauntSet.TriggerType.ActorDied);
            deathTaunts.AddTaunt(new Taunt(scream, 100));
            ActorVoice voice = new ActorVoice(VoiceID);
            voice.AddTauntSet(deathTaunts);
            TauntDataContainer taunts = Asset<TauntDataContainer>(("actorVoices", new List<ActorVoice> { voice }),
                ("areActorTauntsEnabled", true), ("playerInAudioRangeDistance", 50f));
            RRActor far = Rider(new Vector3(0f, 0f, 80f));
            RRActor near = Rider(new Vector3(0f, 0f, 10f));

            try
            {
                far.GetComponent<ActorHealthTracker>().DamageDealtAttempt(1000f, null);
                near.GetComponent<ActorHealthTracker>().DamageDealtAttempt(1000f, null);
                Run(0.1f);

                AudioSource source = near.UnchangingElements.TauntSystemAudioSource;
                Assert.True(source.isPlaying);
                Assert.Same(scream, source.clip);
                Assert.False(far.UnchangingElements.TauntSystemAudioSource.isPlaying);
            }
            finally
            {
                typeof(TauntDataContainer).GetMethod("OnDisable", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(taunts, null);
            }
        }
    }
}
