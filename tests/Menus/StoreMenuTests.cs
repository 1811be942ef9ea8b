using UnityEngine;
using Xunit;

namespace Tests.Menus
{
    public class StoreMenuTests : MenuTest
    {
        [Fact]
        public void TheStoreSellsItsSmallHealthItemOnceAVisitForItsPriceAndOpensHalfItsSlotsWithoutTheExtraItemsSkill()
        {
            StartGame();
            RRPlayer player = MenuWorld.QuickRacePlayer();
            player.stats.currentMoney = 150;
            player.health.AddToCurrentHealth(-50f);
            float health = player.health.CurrentHealth;

            GUIManager.StoreMenu.Show(null);
            Frames(40);
            GUIStoreItem[] slots = MenuWorld.Get<Transform>(GUIManager.StoreMenu, "storeItemsParent").GetComponentsInChildren<GUIStoreItem>();
            Assert.Equal("Beef Jerky", MenuWorld.Get<UILabel>(slots[0], "itemNameLabel").text);
            Assert.Equal("Lottery Ticket", MenuWorld.Get<UILabel>(slots[1], "itemNameLabel").text);
            Assert.False(slots[2].IsInteractive);
            Choose(slots[0], 0);
            Press(KeyCode.Return);

            Assert.Equal(50, player.stats.currentMoney);
            Assert.Equal(health + 35f, player.health.CurrentHealth, 3);
            Assert.Single(player.actor.currentPlayerInstantUseList);

            // The slot's item is sold once a visit.
            Press(KeyCode.Return);
            Assert.Equal(50, player.stats.currentMoney);
            Assert.Single(player.actor.currentPlayerInstantUseList);
        }
    }
}
