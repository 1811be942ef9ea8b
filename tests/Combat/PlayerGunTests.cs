using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests.Combat
{
    /* The keyboard player of tests/Riding on its road, with a target of this folder, or a practice target of the level, ahead,
       and the start scene's rifle that a kill drops. */
    public class PlayerGunTests : CombatTest
    {
        [Fact]
        public void ADroppedRifleShootsTheTargetAheadAndUsesARound()
        {
            MakeScene();
            RRPlayer player = Player(new Vector3(2f, 0f, 300f));
            RRActor target = MakeActor<ActorHealthTracker>("Target");
            target.transform.position = new Vector3(2f, 1f, 360f); // beyond the camera, which sits ahead of the bike here
            ((BoxCollider)BodyOf(target)).size = new Vector3(6f, 6f, 2f);

            PlayerRaytraceGunWeaponCombatController trigger = FireDroppedRifle(player);

            Assert.Equal(90f, target.HealthTracker.CurrentHealth, 3);
            Assert.Equal(29, typeof(PlayerCombatController).GetProperty("RemainingRounds", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(trigger));
        }

        [Fact]
        public void AShotPracticeTargetGivesTheShooterNitroAndShowsItsBillboard()
        {
            MakeScene();
            RRPlayer player = Player(new Vector3(2f, 0f, 300f));
            GameObject go = new GameObject("Practice target");
            go.SetActive(false);
            go.transform.position = new Vector3(2f, 1f, 360f);
            go.AddComponent<BoxCollider>().size = new Vector3(6f, 6f, 2f);
            PracticeTargetScript target = Host.SceneLoader.Add<PracticeTargetScript>(go);
            go.SetActive(true);
            target.TargetHitBillboard.SetActive(false);

            FireDroppedRifle(player);

            Assert.True(target.DidTargetHit);
            Assert.True(target.TargetHitBillboard.activeSelf);
            Assert.Equal(20f, player.stats.CurrentNitro, 3);
        }

        [Fact]
        public void SelectingInTheGroupWithNoWeaponLeftThrowsNothing()
        {
            MakeScene();
            RRPlayer player = Player(new Vector3(2f, 0f, 300f));
            player.actor.UnchangingElements.myWeaponSelectScript.DropAllWeapons();
            Input.SetKey(KeyCode.X, true); // SelectWeaponInGroup's default keyboard binding
            List<string> exceptions = Tests.Toolkit.EngineTest.ExceptionsLoggedDuring(() => EngineLoop.Frame(Host.Program.FrameTime));

            Assert.Null(player.actor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected);
            Assert.Empty(exceptions);
        }

        /* The rifle that an enemy's kill drops, drawn, then the fire key held for three frames, with no nitro before it. */
        static PlayerRaytraceGunWeaponCombatController FireDroppedRifle(RRPlayer player)
        {
            RRActor enemy = MakeActor<ActorHealthTracker>("Enemy");
            enemy.HealthTracker.ClaimCreditForKill(player.actor, 1f, MeleeCombatScript.KillType.Weapon);
            enemy.HealthTracker.DamageDealtAttempt(100f, null);
            for (int i = 0; i < 3; i++) EngineLoop.Frame(Host.Program.FrameTime);
            WeaponSelector selector = player.actor.UnchangingElements.myWeaponSelectScript;
            selector.AttemptWeaponSelectionChange(2);
            PlayerRaytraceGunWeaponCombatController trigger = selector.currentWeaponSelected.GetComponent<PlayerRaytraceGunWeaponCombatController>();
            for (int i = 0; i < 40; i++) EngineLoop.Frame(Host.Program.FrameTime); // a gun just drawn can't fire yet
            player.stats.CurrentNitro = 0f;

            Input.SetKey(KeyCode.Mouse0, true); // Fire's default keyboard binding
            for (int i = 0; i < 3; i++) EngineLoop.Frame(Host.Program.FrameTime);
            return trigger;
        }
    }
}
