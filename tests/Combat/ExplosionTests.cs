using UnityEngine;
using Xunit;

namespace Tests.Combat
{
    public class ExplosionTests : CombatTest
    {
        [Fact]
        public void ExplosionDamagesWhatIsInItsRadiusAndSparesPlayersBeyondFourMetres()
        {
            MakeScene();
            RRPlayer playerAtThree = Player(new Vector3(0f, 0f, 297f));
            RRPlayer playerAtSix = Player(new Vector3(-6f, 0f, 300f));
            RRActor near = MakeActor<ActorHealthTracker>("Near");
            RRActor enemyAtSix = MakeActor<ActorHealthTracker>("Enemy at six");
            RRActor far = MakeActor<ActorHealthTracker>("Far");
            near.transform.position = new Vector3(3f, 0f, 300f);
            enemyAtSix.transform.position = new Vector3(0f, 0f, 306f);
            far.transform.position = new Vector3(30f, 0f, 300f);
            ExplosionScript explosion = SceneObject<ExplosionScript>("Explosion");
            explosion.transform.position = new Vector3(0f, 0f, 300f);
            explosion.maxExplosionDamage = 45f;
            typeof(RRMission).GetProperty("IsMissionActuated").SetValue(null, true); // players take hits while a mission runs

            explosion.Explode();

            Assert.Equal(55f, near.HealthTracker.CurrentHealth, 3);
            Assert.Equal(55f, enemyAtSix.HealthTracker.CurrentHealth, 3);
            Assert.Equal(playerAtThree.stats.currentMaxHealth - 45f, playerAtThree.health.CurrentHealth, 3);
            Assert.Equal(playerAtSix.stats.currentMaxHealth, playerAtSix.health.CurrentHealth, 3);
            Assert.Equal(100f, far.HealthTracker.CurrentHealth, 3);
        }
    }
}
