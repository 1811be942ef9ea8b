using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests.Combat
{
    /* The keyboard player of tests/Riding on its road, with a target of this folder, or a practice target of the level, ahead. */
    public class PlayerGunTests : CombatTest
    {
        [Fact]
        public void TheFireKeyShootsTheTargetAheadAndUsesARound()
        {
            RRPlayer player = Player(new Vector3(2f, 0f, 300f));
            RRActor target = MakeActor<ActorHealthTracker>("Target");
            target.transform.position = new Vector3(2f, 1f, 360f); // beyond the camera, which sits ahead of the bike here
            ((BoxCollider)BodyOf(target)).size = new Vector3(6f, 6f, 2f);

            PlayerRaytraceGunWeaponCombatController trigger = FirePistol(player);

            Assert.Equal(85f, target.HealthTracker.CurrentHealth, 3);
            Assert.Equal(4, typeof(PlayerCombatController).GetProperty("RemainingRounds", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(trigger));
        }

        [Fact]
        public void AShotPracticeTargetGivesTheShooterNitroAndShowsItsBillboard()
        {
            RRPlayer player = Player(new Vector3(2f, 0f, 300f));
            GameObject go = new GameObject("Practice target");
            go.SetActive(false);
            go.transform.position = new Vector3(2f, 1f, 360f);
            go.AddComponent<BoxCollider>().size = new Vector3(6f, 6f, 2f);
            PracticeTargetScript target = Host.SceneLoader.Add<PracticeTargetScript>(go);
            go.SetActive(true);
            target.TargetHitBillboard.SetActive(false);

            FirePistol(player);

            Assert.True(target.DidTargetHit);
            Assert.True(target.TargetHitBillboard.activeSelf);
            Assert.Equal(20f, player.stats.CurrentNitro, 3);
        }

        /* A pistol of 15 damage and 5 rounds drawn, then the fire key held for three frames, with no nitro before it. */
        static PlayerRaytraceGunWeaponCombatController FirePistol(RRPlayer player)
        {
            RayTraceProjectileWeapon prefab = WeaponPrefab<RayTraceProjectileWeapon>("Pistol");
            prefab.RayTraceBulletDamage = 15f;
            prefab.weaponDamageType = WeaponBase.WeaponDamageType.Bullets;
            prefab.WeaponTip = prefab.PhysicalWeapon.transform;
            prefab.hudInventoryLocation = WeaponBase.WeaponHUDInventoryLocation.SLOT_TWO;
            PlayerRaytraceGunWeaponCombatController trigger = Host.SceneLoader.Add<PlayerRaytraceGunWeaponCombatController>(prefab.gameObject);
            trigger.StartingRounds = 5;
            Set(trigger, "ShootableLayers", (LayerMask)(-1));
            WeaponSelector selector = player.actor.UnchangingElements.myWeaponSelectScript;
            selector.AcquireNewWeapon(prefab, false);
            selector.AttemptWeaponSelectionChange(2);
            trigger = selector.currentWeaponSelected.GetComponent<PlayerRaytraceGunWeaponCombatController>();
            for (int i = 0; i < 40; i++) EngineLoop.Frame(1f / 60f); // a gun just drawn can't fire yet
            player.stats.CurrentNitro = 0f;

            Input.SetKey(KeyCode.Mouse0, true); // Fire's default keyboard binding
            for (int i = 0; i < 3; i++) EngineLoop.Frame(1f / 60f);
            return trigger;
        }
    }
}
