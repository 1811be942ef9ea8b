using UnityEngine;
using Xunit;

namespace Tests.Combat
{
    public class HealthRulesTests : CombatTest
    {
        readonly RRActor player;

        public HealthRulesTests()
        {
            MakeScene();
            player = Player(new Vector3(2f, 0f, 300f)).actor;
        }

        [Fact]
        public void PowershieldTakesAttacksBeforeHealthButNotTheRoad()
        {
            RRActor enemy = MakeActor<ActorHealthTracker>("Enemy", powershield: true);
            ActorHealthTracker health = (ActorHealthTracker)enemy.HealthTracker;

            SwingHits(player, BodyOf(enemy)); // the pipe: 25
            Assert.Equal(75f, health.CurrentPowershieldHP, 3);
            Assert.Equal(100f, health.CurrentHealth, 3);

            health.DamageDealtAttempt(10f, null);
            Assert.Equal(90f, health.CurrentHealth, 3);
            Assert.Equal(75f, health.CurrentPowershieldHP, 3);

            for (int i = 0; i < 3; i++) SwingHits(player, BodyOf(enemy));
            Assert.Equal(0f, health.CurrentPowershieldHP);
            Assert.False(enemy.actorStats.hasPowerShield);
            SwingHits(player, BodyOf(enemy));
            Assert.Equal(65f, health.CurrentHealth, 3);
        }

        [Fact]
        public void KillCreditRunsOutSoALaterDeathHasNoKiller()
        {
            RRActor enemy = MakeActor<ActorHealthTracker>("Enemy");
            SwingHits(player, BodyOf(enemy));
            Assert.Same(player.AssociatedPlayer, enemy.HealthTracker.playerWhoWillGetCreditForKill);
            for (int i = 0; i < 60; i++) EngineLoop.Frame(Host.Program.FrameTime);
            Assert.Null(enemy.HealthTracker.playerWhoWillGetCreditForKill);

            enemy.HealthTracker.DamageDealtAttempt(75f, null);
            Assert.False(enemy.HealthTracker.isAlive);
            Assert.Equal((enemy, (RRActor)null), Assert.Single(actorDeaths));
            Assert.False(enemy.HealthTracker.DidPlayerActorHaveCreditForOurDeath());
            Assert.Equal(0, BradaNo.Tools.Manager<RRStats>.Instance.TotalKillCount);
        }

        [Fact]
        public void CritSwingMultipliesDamageAndEmptiesTheMeter()
        {
            RRActor enemy = MakeActor<ActorHealthTracker>("Enemy");
            player.actorStats.currentCritDamageMultiplier = 3f;
            GeneralCombatController combat = player.UnchangingElements.myGeneralCombatScript;
            combat.AddToCriticalAttackPoints(100f);
            Assert.True(combat.CriticalAttackMeterFull);
            MeleeCombatScript melee = player.UnchangingElements.myMeleeCombatScript;
            Set(melee, "currentMeleeWeaponCritAttackState", MeleeCombatScript.CriticalAttackState.CRIT_ATTACK_ACTIVE); // the swing's button held

            SwingHits(player, BodyOf(enemy));
            Assert.Equal(25f, enemy.HealthTracker.CurrentHealth, 3);
            Assert.Equal(MeleeCombatScript.CriticalAttackState.CRIT_ATTACK_OVER, melee.CurrentMeleeWeaponCritAttackState);
            Assert.False(combat.CriticalAttackMeterFull);

            SwingHits(player, BodyOf(enemy));
            Assert.Equal(0f, enemy.HealthTracker.CurrentHealth, 3);
        }

        [Fact]
        public void CrashThatWouldKillThePlayerSpendsAnExtraLifeInstead()
        {
            PlayerStats stats = player.AssociatedPlayer.stats;
            stats.extraLifeCount = 1;
            stats.ActualHPLossOnCrash = stats.currentMaxHealth + 50f;
            ActorHealthTracker health = (ActorHealthTracker)player.HealthTracker;
            health.RemoveBikeCrashedHP();
            Assert.True(health.isAlive);
            Assert.Equal(stats.currentMaxHealth, health.CurrentHealth, 3);
            Assert.Equal(0, stats.extraLifeCount);
            Assert.Empty(actorDeaths);
            Assert.Equal(0, BradaNo.Tools.Manager<RRStats>.Instance.DeathCount);
        }
    }
}
