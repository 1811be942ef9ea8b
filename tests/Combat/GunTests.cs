using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests.Combat
{
    public class GunTests : CombatTest
    {
        [Fact]
        public void AIGunShotsDamageTheTargetTheyHitOnceAShotInterval()
        {
            MakeScene();
            Player(new Vector3(2f, 0f, 300f)); // his allies' shots take his ally multiplier
            RRActor shooter = MakeActor<ActorHealthTracker>("Shooter");
            RRActor target = MakeActor<ActorHealthTracker>("Target");
            shooter.transform.position = new Vector3(0f, 2f, 0f); // a body's height above the road: a shot aimed low still meets the target first
            target.transform.position = new Vector3(0f, 2f, 20f);
            ((BoxCollider)BodyOf(target)).size = new Vector3(4f, 4f, 4f);

            RayTraceProjectileWeapon gun = WeaponPrefab<RayTraceProjectileWeapon>("Pistol");
            gun.RayTraceBulletDamageForAI = 15f;
            gun.weaponDamageType = WeaponBase.WeaponDamageType.Bullets;
            gun.MinTimeBetweenShots = 0.5f;
            gun.WeaponTip = gun.PhysicalWeapon.transform;
            gun.transform.SetParent(shooter.UnchangingElements.transform, false);
            gun.transform.localPosition = new Vector3(0f, 0f, 2f);
            AIProjectileWeaponCombatController ai = gun.gameObject.AddComponent<AIProjectileWeaponCombatController>();
            gun.gameObject.SetActive(true);
            gun.associatedActor = shooter;
            WeaponSelector selector = shooter.UnchangingElements.myWeaponSelectScript;
            selector.currentWeaponSelected = gun;
            ai.SetImportantReferences(shooter);
            ai.StartupAIWeapon();
            selector.DetectZoneForAIProjectileWeapons.potentialTargets.Add(target);

            for (int i = 0; i < 6; i++) EngineLoop.Frame(Host.Program.FrameTime);
            Assert.Equal(85f, target.HealthTracker.CurrentHealth, 3);
            Assert.Equal(100f, shooter.HealthTracker.CurrentHealth, 3);
            for (int i = 0; i < 30; i++) EngineLoop.Frame(Host.Program.FrameTime);
            Assert.Equal(70f, target.HealthTracker.CurrentHealth, 3);
        }
    }
}
