using UnityEngine;
using Xunit;

namespace Tests.Combat
{
    public class ExplosionTests : CombatTest
    {
        [Fact]
        public void ExplosionDamagesWhatIsInItsRadiusOnly()
        {
            MakeScene();
            RRActor near = MakeActor<ActorHealthTracker>("Near");
            RRActor far = MakeActor<ActorHealthTracker>("Far");
            near.transform.position = new Vector3(3f, 0f, 0f);
            far.transform.position = new Vector3(30f, 0f, 0f);
            ExplosionScript explosion = SceneObject<ExplosionScript>("Explosion");
            explosion.maxExplosionDamage = 45f;

            explosion.Explode();
            Assert.Equal(55f, near.HealthTracker.CurrentHealth, 3);
            Assert.Equal(100f, far.HealthTracker.CurrentHealth, 3);
        }
    }
}
