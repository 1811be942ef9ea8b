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
            RRActor near = MakeActor<ActorHealthTracker>("Near");
            RRActor enemyAtSix = MakeActor<ActorHealthTracker>("Enemy at six");
            RRActor playerAtThree = MakeActor<PlayerHealthTracker>("Player at three", player: true);
            RRActor playerAtSix = MakeActor<PlayerHealthTracker>("Player at six", player: true);
            RRActor far = MakeActor<ActorHealthTracker>("Far");
            near.transform.position = new Vector3(3f, 0f, 0f);
            enemyAtSix.transform.position = new Vector3(0f, 0f, 6f);
            playerAtThree.transform.position = new Vector3(0f, 0f, -3f);
            playerAtSix.transform.position = new Vector3(-6f, 0f, 0f);
            far.transform.position = new Vector3(30f, 0f, 0f);
            ExplosionScript explosion = SceneObject<ExplosionScript>("Explosion");
            explosion.maxExplosionDamage = 45f;
            // players take hits while they are set up in the scene and a mission runs
            Set(playerAtThree.AssociatedPlayer, "IsRRInitializedForScene", true);
            Set(playerAtSix.AssociatedPlayer, "IsRRInitializedForScene", true);
            System.Reflection.PropertyInfo missionRuns = typeof(RRMission).GetProperty("IsMissionActuated");
            missionRuns.SetValue(null, true);
            try
            {
                explosion.Explode();
            }
            finally
            {
                missionRuns.SetValue(null, false);
            }
            Assert.Equal(55f, near.HealthTracker.CurrentHealth, 3);
            Assert.Equal(55f, enemyAtSix.HealthTracker.CurrentHealth, 3);
            Assert.Equal(55f, playerAtThree.HealthTracker.CurrentHealth, 3);
            Assert.Equal(100f, playerAtSix.HealthTracker.CurrentHealth, 3);
            Assert.Equal(100f, far.HealthTracker.CurrentHealth, 3);
        }
    }
}
