using UnityEngine;
using Xunit;

namespace Tests.Combat
{
    public class ItemDropTests : CombatTest
    {
        [Fact]
        public void EnemyKilledByThePlayerDropsAWeaponOfTheLevelsDropsAndCash()
        {
            MakeScene();
            RRActor player = Player(new Vector3(2f, 0f, 300f)).actor;
            RRActor enemy = MakeActor<ActorHealthTracker>("Enemy");
            WeaponGroup dropped = RROverseer.Instance.WeaponDropData.WeaponGroupData[0].weaponGroupsToDropHighChance[0];

            enemy.HealthTracker.ClaimCreditForKill(player, 1f, MeleeCombatScript.KillType.Weapon);
            enemy.HealthTracker.DamageDealtAttempt(100f, null);
            for (int i = 0; i < 3; i++) EngineLoop.Frame(Host.Program.FrameTime);

            WeaponBase[] inventory = player.UnchangingElements.myWeaponSelectScript.allWeaponsInInventory;
            Assert.Contains(inventory, w => w != null && w.WeaponName == dropped.weaponsInGroup[0].WeaponName);
            Assert.Equal(1, player.AssociatedPlayer.stats.currentMoney);
        }
    }
}
