using System.IO;
using UnityEngine;
using Xunit;

namespace Tests.Menus
{
    public class UpgradesMenuTests : MenuTest
    {
        [Fact]
        public void BuyingASkillRankSpendsXPAtARisingPriceOpensTheSkillsThatNeedItAndIsSavedOnLeaving()
        {
            StartGame();
            RRPlayer player = MenuWorld.QuickRacePlayer();
            player.stats.currentXP = 260;
            float nitroGain = player.stats.NitroGainMultiplier;

            GUIManager.UpgradesMenu.Show(null);
            Frames(40);
            GUIUpgradeItem[] items = GUIManager.UpgradesMenu.GetComponentsInChildren<GUIUpgradeItem>();
            GUIUpgradeItem nitroGainUp = System.Array.Find(items, item => item.UpgradeItem is NitroGainUpSkillTree);
            GUIUpgradeItem fullNitro = System.Array.Find(items, item => item.UpgradeItem is StartWithFullNitroSkillTree);
            Assert.True(fullNitro.IsLocked);
            Choose(nitroGainUp, 0);
            Press(KeyCode.Return);
            Assert.Equal(160, player.stats.currentXP);
            Assert.Equal(1, SavedDataManager.CurrentProfileSave.nitroGainUpRank);
            Assert.Equal(nitroGain + 0.1f, player.stats.NitroGainMultiplier, 3);
            Assert.False(fullNitro.IsLocked);

            Press(KeyCode.Return);
            Assert.Equal(10, player.stats.currentXP);
            Press(KeyCode.Return);
            Assert.Equal(10, player.stats.currentXP);
            Assert.Equal(2, SavedDataManager.CurrentProfileSave.nitroGainUpRank);

            Press(KeyCode.F);
            Frames(40);
            Assert.False(GUIManager.UpgradesMenu.isShowing);
            Assert.Contains("<nitroGainUpRank>2</nitroGainUpRank>", File.ReadAllText(Path.Combine(SaveFolder.Game, "Saves", "0_0.save")));
        }
    }
}
