using System.IO;
using System.Linq;
using BradaNo.Tools.Input;
using UnityEngine;
using Xunit;

namespace Tests.Menus
{
    public class RebindingTests : MenuTest
    {
        private RebindingMenu menu;
        private MenuWorld world;

        public RebindingTests()
        {
            world = MenuWorld.Start(w =>
            {
                menu = MenuWorld.Get<RebindingMenu>(w.Gui, "rebindingMenu");
                MenuWorld.Set(menu, "navBarButtons", new[] { GUINavBar.NavType.Back });
                MenuWorld.OwnParts(menu);
                GUIRebindingListItem template = MenuWorld.Get<GUIRebindingListItem>(menu, "listItemTemplate");
                MenuWorld.OwnParts(template);
                MenuWorld.Get<GUIRebindDialog>(template, "rebindDialog").transform.SetParent(w.Gui.transform, false);
                GUIScrollView scrollView = MenuWorld.Get<GUIScrollView>(menu, "scrollView");
                UIGrid list = MenuWorld.Own<UIGrid>(scrollView, "grid");
                MenuWorld.Own<UIPanel>(scrollView, "scrollPanel").baseClipRegion = new Vector4(0f, 0f, 600f, 2000f);
                MenuWorld.Own<UIWidget>(template, "boundsWidget").height = 40;
                template.transform.SetParent(list.transform, false);
                MenuWorld.OwnParts(MenuWorld.Get<InputOptionsMenu>(w.Gui, "inputOptionsMenu"));
            });
        }

        /* A player's controller on the keyboard, as the actor sets it up. */
        private RRActorController Controller()
        {
            GameObject go = new GameObject("controller");
            go.SetActive(false);
            RRActorController controller = Host.SceneLoader.Add<RRActorController>(go);
            go.SetActive(true);
            controller.SetInputSource(InputSource.MouseAndKeyboard);
            controller.RRInitializeController(null);
            return controller;
        }

        private void Rebind(string action, KeyCode key)
        {
            GUIRebindingListItem item = menu.GetComponentsInChildren<GUIRebindingListItem>().First(i => i.name.EndsWith(" - " + action));
            Choose(MenuWorld.Get<GUIInteractable>(item, "keyboardEntry"));
            Tap(KeyCode.Return);
            Tap(key);
            Frames(40);
        }

        [Fact]
        public void AKeyReboundIsSavedToTheProfileAndDrivesTheGameplayAction()
        {
            RRActorController controller = Controller();
            GUIManager.InputOptionsMenu.Show();
            Frames(2);
            Choose(MenuWorld.Get<GUIInteractable>(GUIManager.InputOptionsMenu, "rebindingMenuButton"));
            Tap(KeyCode.Return);
            Assert.Same(GUIManager.RebindingMenu, GUIMenu.CurrentMenu);

            Rebind("Nitro", KeyCode.N);
            Tap(KeyCode.Escape);
            Frames(2);

            Assert.Contains(SavedDataManager.CurrentProfileSettings.GameplayKeybindings_Keyboard, b => b.action == "Nitro" && b.input == "N");
            Assert.Contains("<Binding action=\"Nitro\" input=\"N\" />", File.ReadAllText(Path.Combine(SaveFolder.Game, "Saves", "0.settings")));

            world.Overseer.SwitchFromGUIModeToGameplayMode();
            world.Overseer.RRActuateForGameplay();
            controller.RRActuateController();
            Input.SetKey(KeyCode.N, true);
            Frames(1);
            Assert.True(controller.Nitro.IsDown);
            Input.SetKey(KeyCode.N, false);
            Input.SetKey(KeyCode.Space, true);
            Frames(1);
            Assert.False(controller.Nitro.IsDown);
        }
    }
}
