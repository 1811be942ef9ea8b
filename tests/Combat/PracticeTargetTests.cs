using Tests.Riding;
using UnityEngine;
using Xunit;

namespace Tests.Combat
{
    /* The keyboard player of tests/Riding on its road, with a practice target of the level ahead. */
    public class PracticeTargetTests : CombatTest
    {
        public override void Dispose()
        {
            base.Dispose();
            Riders.ClearStatics();
        }

        [Fact]
        public void AShotPracticeTargetGivesTheShooterNitroAndShowsItsBillboard()
        {
            Riders.Road(40);
            Riders.Overseer();
            Riders.Mission();
            RRPlayer player = Riders.Player(new Vector3(2f, 0f, 300f));
            GameObject go = new GameObject("Practice target");
            go.SetActive(false);
            go.transform.position = new Vector3(2f, 1f, 360f); // beyond the camera, which sits ahead of the bike here
            go.AddComponent<BoxCollider>().size = new Vector3(6f, 6f, 2f);
            PracticeTargetScript target = Host.SceneLoader.Add<PracticeTargetScript>(go);
            go.SetActive(true);
            target.TargetHitBillboard.SetActive(false);

            RayTraceProjectileWeapon prefab = WeaponPrefab<RayTraceProjectileWeapon>("Pistol");
            prefab.WeaponTip = prefab.PhysicalWeapon.transform;
            prefab.hudInventoryLocation = WeaponBase.WeaponHUDInventoryLocation.SLOT_TWO;
            PlayerRaytraceGunWeaponCombatController trigger = Host.SceneLoader.Add<PlayerRaytraceGunWeaponCombatController>(prefab.gameObject);
            trigger.StartingRounds = 5;
            Set(trigger, "ShootableLayers", (LayerMask)(-1));
            WeaponSelector selector = player.actor.UnchangingElements.myWeaponSelectScript;
            selector.AcquireNewWeapon(prefab, false);
            selector.AttemptWeaponSelectionChange(2);
            for (int i = 0; i < 40; i++) EngineLoop.Frame(1f / 60f); // a gun just drawn can't fire yet
            player.stats.CurrentNitro = 0f;

            Input.SetKey(KeyCode.Mouse0, true); // Fire's default keyboard binding
            for (int i = 0; i < 3; i++) EngineLoop.Frame(1f / 60f);

            Assert.True(target.DidTargetHit);
            Assert.True(target.TargetHitBillboard.activeSelf);
            Assert.Equal(20f, player.stats.CurrentNitro, 3);
        }
    }
}
