using System.IO;
using UnityEngine;
using Xunit;

namespace Tests.Menus
{
    public class UpgradesMenuTests : MenuTest
    {
        [Fact]
        public void BuyingASkillRankSpendsXPAtARisingPriceAndIsSavedOnLeaving()
        {
            GUIUpgradeItem item = null;
            NitroGainUpSkillTree skill = null;
            MenuWorld.Start(w =>
            {
                UpgradesMenu menu = MenuWorld.Get<UpgradesMenu>(w.Gui, "upgradesMenu");
                MenuWorld.Set(menu, "navBarButtons", new[] { GUINavBar.NavType.Done });
                GameObject go = new GameObject("nitroGainUp");
                go.transform.SetParent(menu.transform, false);
                skill = Host.SceneLoader.Add<NitroGainUpSkillTree>(go);
                MenuWorld.Set(skill, "basePriceInExperience", 100);
                MenuWorld.Set(skill, "maxAllowedAmountOfSkill", 3);
                skill.amountToAlterStatBy = 0.1f;
                item = Host.SceneLoader.Add<GUIUpgradeItem>(go);
                MenuWorld.Set(item, "upgradeItem", skill);
            });
            RRPlayer player = MenuWorld.QuickRacePlayer();
            player.stats.currentXP = 260;
            float nitroGain = player.stats.NitroGainMultiplier;

            GUIManager.UpgradesMenu.Show(null);
            Frames(40);
            Choose(item, 0);
            Tap(KeyCode.Return);
            Assert.Equal(160, player.stats.currentXP);
            Assert.Equal(1, SavedDataManager.CurrentProfileSave.nitroGainUpRank);
            Assert.Equal(nitroGain + 0.1f, player.stats.NitroGainMultiplier, 3);

            Tap(KeyCode.Return);
            Assert.Equal(10, player.stats.currentXP);
            Tap(KeyCode.Return);
            Assert.Equal(10, player.stats.currentXP);
            Assert.Equal(2, SavedDataManager.CurrentProfileSave.nitroGainUpRank);

            Tap(KeyCode.F);
            Frames(40);
            Assert.False(GUIManager.UpgradesMenu.isShowing);
            Assert.Contains("<nitroGainUpRank>2</nitroGainUpRank>", File.ReadAllText(Path.Combine(SaveFolder.Game, "Saves", "0_0.save")));
        }
    }
}
