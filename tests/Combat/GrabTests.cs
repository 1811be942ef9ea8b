using Tests.Riding;
using UnityEngine;
using Xunit;

namespace Tests.Combat
{
    /* The keyboard player of tests/Riding beside a biker of the level (made, not yet riding), each rider with the parts its
       prefab holds for a grab: the player's grab hands, the biker's body area. */
    public class GrabTests : CombatTest
    {
        [Fact]
        public void TheGrabKeyGrabsTheBikerBeside()
        {
            Riders.Road(40);
            Riders.Overseer();
            Riders.Mission();
            RRActor biker = Riders.Actor(new Vector3(-1f, 0f, 300f));
            Part<TAGRiderBodyArea>(biker.riderVariantsPrefabs[0], 1f);
            biker.RRInitializeParticipant();
            biker.RRInitializeParticipantForScene();
            RRPlayer player = Riders.Player(new Vector3(1f, 0f, 300f));
            RRRiderAttributes rider = player.actor.RiderAttributes;
            rider.LeftGrabCollider = Part<GrabHandCollider>(rider, 4f);
            rider.RightGrabCollider = Part<GrabHandCollider>(rider, 4f);
            MeleeCombatScript melee = player.actor.UnchangingElements.myMeleeCombatScript;
            melee.RRTeardownMeleeCombat(); // the player's rider is made again with its hands
            melee.RRInitializeMeleeCombat(player.actor);
            typeof(RRMission).GetProperty("IsMissionActuated").SetValue(null, true);
            for (int i = 0; i < 60; i++) EngineLoop.Frame(1f / 60f); // a grab follows the last one (at the clock's start) by 0.7 s

            Input.SetKey(KeyCode.F, true); // Grab's default keyboard binding
            EngineLoop.Frame(1f / 60f);
            EngineLoop.Frame(1f / 60f);
            Input.SetKey(KeyCode.F, false);

            Assert.Equal(MeleeCombatScript.GrabMoveState.OTHER_RIDER_GRABBED, melee.CurrentGrabMoveState);
            Assert.Equal(RRActor.CapabilityState.GRABBED_BY_OTHER_RIDER, biker.currentCapabilityState);
        }

        /* A part of the rider on a box trigger of the given size around it. */
        static Collider Part<T>(Component rider, float size) where T : Component
        {
            GameObject part = Host.StartScene.Child(rider.gameObject, typeof(T).Name);
            BoxCollider box = part.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(size, 2f, size);
            box.center = new Vector3(0f, 1f, 0f);
            part.AddComponent<T>();
            return box;
        }
    }
}
