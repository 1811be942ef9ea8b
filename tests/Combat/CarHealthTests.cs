using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests.Combat
{
    public class CarHealthTests : CombatTest
    {
        [Fact]
        public void BluntBlowsDoHalfDamageToACarAndTheKillingOneRaisesItsDeathWithTheKiller()
        {
            MakeScene();
            RRActor player = Player(new Vector3(2f, 0f, 300f)).actor;
            GameObject go = new GameObject("Car");
            go.SetActive(false);
            RRAdvancedCar car = Host.SceneLoader.Add<RRAdvancedCar>(go);
            AdvancedCarHealthTracker health = go.AddComponent<AdvancedCarHealthTracker>();
            Set(health, "maxHP", 25f);
            GameObject body = new GameObject("Body");
            body.transform.SetParent(go.transform, false);
            body.AddComponent<BoxCollider>();
            body.AddComponent<TAGSubstanceMetalVehicle>();
            body.AddComponent<HPColliderScript>().RRInitializeHpCollider(health);
            go.SetActive(true);
            health.RRInitializeHealthTracker(car);

            var deaths = new List<(RRAdvancedCar, RRActor)>();
            System.Action<RRAdvancedCar, RRActor> onDied = (c, k) => deaths.Add((c, k));
            AdvancedCarHealthTracker.AdvancedCarDied_Event += onDied;
            try
            {
                SwingHits(player, body.GetComponent<Collider>()); // the pipe: 25, blunt
                Assert.Equal(12.5f, health.CurrentHealth, 3);
                Assert.Empty(deaths);

                SwingHits(player, body.GetComponent<Collider>());
                Assert.False(health.isAlive);
                Assert.Equal((car, player), Assert.Single(deaths));

                health.SimpleCarRemovedFromTrack();
                Assert.True(health.isAlive);
                Assert.Equal(25f, health.CurrentHealth);
                Assert.Null(health.playerWhoWillGetCreditForKill);
            }
            finally { AdvancedCarHealthTracker.AdvancedCarDied_Event -= onDied; }
        }
    }
}
