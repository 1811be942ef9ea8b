using Tests.Riding;
using UnityEngine;
using Xunit;

namespace Tests.Combat
{
    /* The keyboard player of tests/Riding with the start scene's pipe, a biker of the level riding beside him on his left,
       and an enemy of this folder. The animation events that open a swing's or a kick's collider are the tests' to send. */
    public class MeleeTests : CombatTest
    {
        readonly RRActor player, biker, enemy;
        readonly MeleeCombatScript melee;

        public MeleeTests()
        {
            MakeScene();
            player = Player(new Vector3(1f, 0f, 300f)).actor;
            biker = Riders.Actor(new Vector3(-1f, 0f, 300f));
            biker.RRInitializeParticipant();
            biker.RRInitializeParticipantForScene();
            enemy = MakeActor<ActorHealthTracker>("Enemy");
            melee = player.UnchangingElements.myMeleeCombatScript;
            typeof(RRMission).GetProperty("IsMissionActuated").SetValue(null, true);
            Frames(60);
        }

        static void Frames(int count)
        {
            for (int i = 0; i < count; i++) EngineLoop.Frame(Host.Program.FrameTime);
        }

        static void Press(KeyCode key)
        {
            Input.SetKey(key, true);
            Frames(1);
            Input.SetKey(key, false);
        }

        [Fact]
        public void APipeSwingHitsTheRiderOnItsSideOnly()
        {
            float health = biker.HealthTracker.CurrentHealth;
            Press(KeyCode.Mouse1); // AttackRight: the side he isn't on
            melee.currentlyPerformingMeleeWeaponAttack = true; // the swing's animation
            melee.EnableMeleeWeaponAttackCollider(MeleeCombatScript.AttackSide.RIGHT);
            Frames(30);
            Assert.Equal(health, biker.HealthTracker.CurrentHealth, 3);

            Press(KeyCode.Mouse0); // AttackLeft
            melee.currentlyPerformingMeleeWeaponAttack = true;
            melee.EnableMeleeWeaponAttackCollider(MeleeCombatScript.AttackSide.LEFT);
            Frames(2);
            Assert.Equal(health - 25f, biker.HealthTracker.CurrentHealth, 3);
            Assert.Equal(player.actorStats.currentMaxHealth, player.HealthTracker.CurrentHealth, 3);
        }

        [Fact]
        public void TheBikerBesideTargetsThePlayerAndHisSwingTakesThePlayersHealth()
        {
            MeleeCombatScript bikersMelee = biker.UnchangingElements.myMeleeCombatScript;
            biker.AIBikeController.percentChanceToKick = 0f;
            biker.VehicleTransform.position = new Vector3(-1f, 0f, 280f); // he rides up from behind
            biker.RRActuateParticipant();
            for (int i = 0; i < 600 && bikersMelee.currentAttackSide == MeleeCombatScript.AttackSide.NONE; i++) Frames(1);
            bikersMelee.currentlyPerformingMeleeWeaponAttack = true; // the swing's animation, its collider open as he passes
            bikersMelee.EnableMeleeWeaponAttackCollider(bikersMelee.currentAttackSide);
            for (int i = 0; i < 120 && biker.VehicleTransform.position.z < player.VehicleTransform.position.z + 0.5f; i++) Frames(1);

            Assert.Equal(player.actorStats.currentMaxHealth - 10f, player.HealthTracker.CurrentHealth, 3); // the pipe's damage for the AI
        }

        [Fact]
        public void AKickLandsOnTheRiderOfItsSide()
        {
            Press(KeyCode.Q); // Kick, to the left with no steering
            melee.currentlyKicking = true; // the kick's animation
            melee.EnableKickingCollider(MeleeCombatScript.AttackSide.LEFT);
            Frames(2);

            Assert.True(biker.IsGettingKicked);
            Assert.InRange(player.VehicleTransform.position.y, -0.1f, 0.1f); // still on the road
        }

        [Fact]
        public void HisOwnSwingNeverHurtsHim()
        {
            Collider[] self = player.UnchangingElements.myDontHurtSelfScript.selfColliders;
            Assert.Contains(player.RiderAttributes.mainBodyCollider, self); // kept by the actor, not warned of as left out
            Assert.Contains(player.RiderAttributes.mainHeadCollider, self);
            SwingHits(player, player.RiderAttributes.mainBodyCollider);
            SwingHits(player, player.RiderAttributes.mainHeadCollider);
            Assert.Equal(player.actorStats.currentMaxHealth, player.HealthTracker.CurrentHealth, 3);
        }

        [Fact]
        public void SwingsThatLandTakeHealthAndTheKillingBlowGivesCredit()
        {
            for (int i = 0; i < 3; i++) SwingHits(player, BodyOf(enemy));
            Assert.Equal(25f, enemy.HealthTracker.CurrentHealth, 3);
            Assert.Empty(actorDeaths);

            SwingHits(player, BodyOf(enemy));
            Assert.False(enemy.HealthTracker.isAlive);
            Assert.Equal((enemy, player), Assert.Single(actorDeaths));
            Assert.Same(player.AssociatedPlayer, enemy.HealthTracker.playerWhoWillGetCreditForKill);
            Assert.Equal(1, BradaNo.Tools.Manager<RRStats>.Instance.TotalKillCount);
        }
    }
}
