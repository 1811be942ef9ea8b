using UnityEngine;
using Xunit;

namespace Tests.Combat
{
    public class MeleeTests : CombatTest
    {
        readonly RRActor player, enemy;

        public MeleeTests()
        {
            MakeScene();
            player = Player(new Vector3(2f, 0f, 300f)).actor;
            enemy = MakeActor<ActorHealthTracker>("Enemy");
        }

        [Fact]
        public void SwingThatLandsTakesHealthAndKillingBlowGivesCredit()
        {
            GiveMeleeWeapon(player, 60f, WeaponBase.WeaponDamageType.Sharp).WeaponName = "Katana";
            SwingHits(player, BodyOf(enemy));
            Assert.Equal(40f, enemy.HealthTracker.CurrentHealth, 3);
            Assert.Empty(actorDeaths);

            SwingHits(player, BodyOf(enemy));
            Assert.False(enemy.HealthTracker.isAlive);
            Assert.Equal((enemy, player), Assert.Single(actorDeaths));
            Assert.Same(player.AssociatedPlayer, enemy.HealthTracker.playerWhoWillGetCreditForKill);
            Assert.Equal(1, BradaNo.Tools.Manager<RRStats>.Instance.TotalKillCount);
            Assert.Equal(1, BradaNo.Tools.Manager<RRStats>.Instance.Get(RRStats.Stats.KatanaKillCount));
        }
    }
}
