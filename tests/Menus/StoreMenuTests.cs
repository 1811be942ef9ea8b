using UnityEngine;
using Xunit;

namespace Tests.Menus
{
    public class StoreMenuTests : MenuTest
    {
        private GUIStoreItem item;

        /* The store's item slot, one player region with its purchased-item slots, and the generator's nitro refill. */
        private MenuWorld StartWorld()
        {
            return MenuWorld.Start(w =>
            {
                StoreMenu menu = MenuWorld.Get<StoreMenu>(w.Gui, "storeMenu");
                MenuWorld.Set(menu, "navBarButtons", new GUINavBar.NavType[0]);
                Transform items = MenuWorld.Get<Transform>(menu, "storeItemsParent");
                GameObject slot = new GameObject("item");
                slot.transform.SetParent(items, false);
                item = Host.SceneLoader.Add<GUIStoreItem>(slot);
                MenuWorld.Set(item, "itemType", GUIStoreItem.ItemTypeEnum.SmallHealthItem);
                GameObject unlocked = new GameObject("unlockedParent");
                unlocked.transform.SetParent(slot.transform, false);
                MenuWorld.Set(item, "unlockedParent", unlocked.AddComponent<UISprite>().transform);
                System.Type info = typeof(GUIStoreItem).GetNestedType("SelectionInfo", System.Reflection.BindingFlags.NonPublic);
                System.Array infos = System.Array.CreateInstance(info, 1);
                object first = System.Activator.CreateInstance(info);
                MenuWorld.Set(first, "animator", Part<GUIAnimator>(item, "selection"));
                MenuWorld.Set(first, "cantAffordIndicatorParent", new GameObject("cantAfford"));
                MenuWorld.Set(first, "alreadyOwnedIndicatorParent", new GameObject("alreadyOwned"));
                infos.SetValue(first, 0);
                MenuWorld.Set(item, "selectionInfo", infos);

                StoreMenu.PlayerRegion region = new StoreMenu.PlayerRegion
                {
                    playerCurrencyDisplay = w.Overseer.GetComponentInChildren<PlayerCurrencyDisplay>(true),
                    playerStatsDisplay = w.Overseer.GetComponentInChildren<PlayerStatsDisplay>(true),
                    purchasedItemsParent = new GameObject("purchased").transform,
                    doneNavButton = Part<GUINavButton>(menu, "done"),
                    doneIndicator = Part<GUIAnimator>(menu, "doneIndicator"),
                };
                region.purchasedItemsParent.SetParent(menu.transform, false);
                for (int i = 0; i < 3; i++)
                {
                    GameObject purchased = new GameObject("purchased " + i);
                    purchased.transform.SetParent(region.purchasedItemsParent, false);
                    Host.SceneLoader.Add<GUIPurchasedItem>(purchased);
                }
                MenuWorld.Set(menu, "playerRegions", new[] { region });

                GameObject refill = new GameObject("nitro refill");
                refill.transform.SetParent(w.Overseer.transform, false);
                Gain50PercentNitroInstantUse nitro = Host.SceneLoader.Add<Gain50PercentNitroInstantUse>(refill);
                MenuWorld.Set(nitro, "basePrice", 100);
                w.Overseer.InstantUseItemStoreGenerator.SmallHealthItem = nitro;
            });
        }

        private static T Part<T>(Component menu, string name) where T : Component
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(menu.transform, false);
            return Host.SceneLoader.Add<T>(go);
        }

        [Fact]
        public void BuyingAnItemTakesItsPriceInCashAndGivesItToThePlayerOnce()
        {
            StartWorld();
            RRPlayer player = MenuWorld.QuickRacePlayer();
            player.stats.currentMoney = 150;
            player.stats.AddToNitro(-player.stats.actualMaxNitro);

            GUIManager.StoreMenu.Show(null);
            Frames(40);
            Choose(item, 0);
            Tap(KeyCode.Return);

            Assert.Equal(50, player.stats.currentMoney);
            Assert.Equal(0.5f * player.stats.actualMaxNitro, player.stats.CurrentNitro, 3);
            Assert.Single(player.actor.currentPlayerInstantUseList);

            // The slot's item is sold once a visit.
            player.stats.AddToNitro(-player.stats.actualMaxNitro);
            Tap(KeyCode.Return);
            Assert.Equal(50, player.stats.currentMoney);
            Assert.Single(player.actor.currentPlayerInstantUseList);
        }
    }
}
