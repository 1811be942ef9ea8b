using UnityEngine;
using Xunit;

namespace Tests.Combat
{
    public class ItemDropTests : CombatTest
    {
        [Fact]
        public void EnemyKilledByThePlayerDropsAWeaponOfTheLevelsDropsAndCash()
        {
            RROverseer overseer = MakeOverseer();
            MakeScene();
            RRActor player = MakeActor<PlayerHealthTracker>("Player", player: true);
            RRActor enemy = MakeActor<ActorHealthTracker>("Enemy");
            typeof(SavedDataManager).GetProperty("Settings").SetValue(null, new SavedDataManager.GameSettings()); // the settings the start loads: defaults
            Assert.True(player.AssociatedPlayer.rrHUD.RRInitializeHUD(player.AssociatedPlayer));
            WeaponGroup dropped = overseer.WeaponDropData.WeaponGroupData[0].weaponGroupsToDropHighChance[0];

            enemy.HealthTracker.ClaimCreditForKill(player, 1f, MeleeCombatScript.KillType.Weapon);
            enemy.HealthTracker.DamageDealtAttempt(100f, null);
            for (int i = 0; i < 3; i++) EngineLoop.Frame(1f / 60f);

            WeaponBase[] inventory = player.UnchangingElements.myWeaponSelectScript.allWeaponsInInventory;
            Assert.Contains(inventory, w => w != null && w.WeaponName == dropped.weaponsInGroup[0].WeaponName);
            Assert.Equal(1, player.AssociatedPlayer.stats.currentMoney);
        }
    }
}
