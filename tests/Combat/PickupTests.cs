using UnityEngine;
using Xunit;

namespace Tests.Combat
{
    public class PickupTests : CombatTest
    {
        readonly RRPlayer player;

        public PickupTests()
        {
            MakeScene();
            player = Player(new Vector3(2f, 0f, 300f));
        }

        ResourcePickup MakePickup(ResourcePickup.PickupType type, int amount, Vector3 at)
        {
            GameObject go = new GameObject("Pickup");
            go.SetActive(false);
            go.transform.position = at;
            go.AddComponent<BoxCollider>().isTrigger = true;
            GameObject root = new GameObject("Model");
            root.transform.SetParent(go.transform, false);
            ResourcePickup pickup = go.AddComponent<ResourcePickup>();
            Set(pickup, "root", root);
            Host.SceneLoader.Fill(pickup);
            pickup.pickupType = type;
            pickup.amountOfResourceToAdd = amount;
            go.SetActive(true);
            return pickup;
        }

        void RideThrough(Vector3 at)
        {
            player.actor.Bike.transform.position = at;
            for (int i = 0; i < 3; i++) EngineLoop.Frame(Host.Program.FrameTime);
            player.actor.Bike.transform.position = new Vector3(0f, 0f, -50f);
            for (int i = 0; i < 3; i++) EngineLoop.Frame(Host.Program.FrameTime);
        }

        [Fact]
        public void RidingThroughPickupsGivesNitroAndHealthOnce()
        {
            player.stats.actualMaxNitro = 100f;
            player.stats.CurrentNitro = 10f;
            player.health.SetCurrentHealth(50f);
            Vector3 nitroAt = new Vector3(0f, 0f, 10f), healthAt = new Vector3(0f, 0f, 20f);
            MakePickup(ResourcePickup.PickupType.NITRO, 30, nitroAt);
            MakePickup(ResourcePickup.PickupType.HEALTH, 25, healthAt);

            RideThrough(nitroAt);
            Assert.Equal(40f, player.stats.CurrentNitro, 3);
            RideThrough(nitroAt);
            Assert.Equal(40f, player.stats.CurrentNitro, 3); // taken: gone for a while

            RideThrough(healthAt);
            Assert.Equal(75f, player.health.CurrentHealth, 3);
        }

        [Fact]
        public void JumpJetsPickedUpLiftTheBike()
        {
            Vector3 at = new Vector3(0f, 0f, 10f);
            MakePickup(ResourcePickup.PickupType.JUMPJET, 100, at);
            RideThrough(at);
            Assert.NotNull(player.actor.jumpJets);
            for (int i = 0; i < 60; i++) EngineLoop.Frame(Host.Program.FrameTime); // a second after the last jump (at the clock's start)

            Input.SetKey(KeyCode.E, true); // JumpJets' default keyboard binding
            for (int i = 0; i < 30; i++) EngineLoop.Frame(Host.Program.FrameTime);
            Input.SetKey(KeyCode.E, false);

            Assert.True(player.actor.Bike.Rigidbody.position.y > 2f, "at " + player.actor.Bike.Rigidbody.position);
        }
    }
}
