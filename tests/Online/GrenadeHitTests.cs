using System.Collections.Generic;
using System.Reflection;
using Tests.Riding;
using Tests.Toolkit;
using UnityEngine;
using Xunit;
using Side = OnlineMultiplayerController.MultiplayerTeam;

namespace Tests.Online
{
    /* A joined player's grenade lands by this computer's player: his computer tells the server (a command), the server
       tells the hit player (an RPC), and the hit player's own computer makes the explosion and takes his health. */
    public class GrenadeHitTests : EngineTest, System.IDisposable
    {
        private readonly OnlineSession session;

        public GrenadeHitTests()
        {
            session = new OnlineSession(riders: true);
        }

        public void Dispose()
        {
            Riders.ClearStatics();
        }

        /* The grenade launcher as the online scene names it and the overseer lists it: the weapon with its player combat
           controller, firing a grenade whose explosion is a prefab of its own. */
        private static WeaponBase GrenadeLauncher()
        {
            Grenade grenade = Riders.Prefab<Grenade>("Grenade", root =>
            {
                root.AddComponent<Rigidbody>();
                root.AddComponent<Grenade>().Explosion = Riders.Prefab<ExplosionScript>("Explosion");
            });
            PhysicalProjectileWeapon launcher = Riders.Prefab<PhysicalProjectileWeapon>("Grenade launcher", root =>
            {
                root.AddComponent<PhysicalProjectileWeapon>().PhysicalProjectile = grenade;
                root.AddComponent<PlayerGrenadeLauncherCombatController>();
            });
            launcher.WeaponName = "Grenade Launcher";
            launcher.weaponDamageType = WeaponBase.WeaponDamageType.Explosive;
            launcher.PhysicalWeapon.AddComponent<Rigidbody>();
            launcher.PhysicalWeapon.AddComponent<CosmeticRigidbodyColliderScript>();
            return launcher;
        }

        [Fact]
        public void JoinersGrenadeHitReachesTheServerAndTakesHealthOnTheHitPlayersComputer()
        {
            MultiplayerActorController me = session.StartHost();
            MultiplayerActorController joiner = session.RemotePlayer();
            me.CallCmdSendServerMyLoadoutChoices((int)Side.RED_TEAM, 1, 1, "Host");
            joiner.CallCmdSendServerMyLoadoutChoices((int)Side.BLUE_TEAM, 1, 1, "Joiner");
            OnlineSession.Frames(2);
            session.Controller.grenadeLauncher = GrenadeLauncher();
            session.Controller.pipeBomb = Riders.Prefab<DroppableExplosiveWeapon>("Pipe bomb");
            session.Controller.pipeBomb.WeaponName = "Pipe Bomb";
            List<WeaponBase> allWeapons = (List<WeaponBase>)typeof(GeneralDataContainer).GetField("allWeapons", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(RROverseer.Instance.GeneralData);
            allWeapons.Add(session.Controller.grenadeLauncher);
            joiner.NetworksyncMyWeapon = allWeapons.Count - 1; // the joiner drew it: the server's record of his weapon reaches this computer
            OnlineSession.Frames(2);
            float myHealth = me.associatedActor.HealthTracker.CurrentHealth;
            Vector3 explosion = me.associatedActor.Bike.bikeTransform.position - new Vector3(0f, 0f, 3f);

            // As the joiner's computer's explosion sends it: his grenade went off three metres behind this player's bike
            joiner.CallCmdTellPlayerHeWasHitWithGrenade(joiner.netId, me.netId, new Vector3(0f, 0f, 3f));
            OnlineSession.Frames(2);

            Assert.Equal(explosion, me.positionOfGrenadeExplosionIWasJustHitBy);
            // The online grenade's damage: 100 at its centre down to 40 at thirteen metres
            Assert.Equal(myHealth - (40f + 60f * (1f - 3f / 13f)), me.associatedActor.HealthTracker.CurrentHealth, 3);
        }
    }
}
