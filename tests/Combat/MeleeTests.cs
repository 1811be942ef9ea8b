using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests.Combat
{
    public class MeleeTests : CombatTest
    {
        readonly RRActor player, enemy;
        readonly List<(RRActor, RRActor)> deaths = new List<(RRActor, RRActor)>();

        public MeleeTests()
        {
            MakeScene();
            player = MakeActor<PlayerHealthTracker>("Player", player: true);
            enemy = MakeActor<ActorHealthTracker>("Enemy");
            ActorHealthTracker.ActorDied_Event += OnDied;
        }

        void OnDied(RRActor victim, RRActor killer) { deaths.Add((victim, killer)); }

        [Fact]
        public void SwingThatLandsTakesHealthAndKillingBlowGivesCredit()
        {
            GiveMeleeWeapon(player, 60f, WeaponBase.WeaponDamageType.Sharp).WeaponName = "Katana";
            MeleeCombatScript melee = player.UnchangingElements.myMeleeCombatScript;
            try
            {
                melee.OurMeleeWeaponAttackCollision(BodyOf(enemy));
                Assert.Equal(40f, enemy.HealthTracker.CurrentHealth, 3);
                Assert.Empty(deaths);

                Set(melee, "collidersHitOnCurrentWeaponSwing", new List<Collider>());
                Set(melee, "healthTrackerScriptsAlreadyOnCurrentWeaponSwing", new List<HealthTracker>());
                melee.OurMeleeWeaponAttackCollision(BodyOf(enemy));
                Assert.False(enemy.HealthTracker.isAlive);
                Assert.Equal((enemy, player), Assert.Single(deaths));
                Assert.Same(player.AssociatedPlayer, enemy.HealthTracker.playerWhoWillGetCreditForKill);
                Assert.Equal(1, BradaNo.Tools.Manager<RRStats>.Instance.TotalKillCount);
                Assert.Equal(1, BradaNo.Tools.Manager<RRStats>.Instance.Get(RRStats.Stats.KatanaKillCount));
            }
            finally { ActorHealthTracker.ActorDied_Event -= OnDied; }
        }
    }
}
