using System.IO;
using System.Linq;
using BradaNo.Tools.Input;
using UnityEngine;
using Xunit;

namespace Tests.Menus
{
    public class RebindingTests : MenuTest
    {
        [Fact]
        public void AKeyReboundInTheOptionsIsSavedToTheProfileAndDrivesTheGameplayAction()
        {
            RROverseer overseer = StartGame();
            MoveTo("mainOptionsButton");
            Press(KeyCode.Return);
            MoveTo("inputOptionsButton");
            Press(KeyCode.Return);
            MoveTo("rebindingMenuButton");
            Press(KeyCode.Return);
            Assert.Same(GUIManager.RebindingMenu, GUIMenu.CurrentMenu);

            GUIRebindingListItem nitro = GUIManager.RebindingMenu.GetComponentsInChildren<GUIRebindingListItem>().First(item => item.name.EndsWith(" - Nitro"));
            MoveTo(MenuWorld.Get<GUIInteractable>(nitro, "keyboardEntry").name);
            Press(KeyCode.Return);
            Assert.IsType<GUIRebindDialog>(GUIPopup.CurrentPopup);
            Press(KeyCode.N);
            Frames(30);
            Press(KeyCode.Escape);

            Assert.Contains(SavedDataManager.CurrentProfileSettings.GameplayKeybindings_Keyboard, b => b.action == "Nitro" && b.input == "N");
            Assert.Contains("<Binding action=\"Nitro\" input=\"N\" />", File.ReadAllText(Path.Combine(SaveFolder.Game, "Saves", "0.settings")));

            // A player's controller on the keyboard, as the actor sets it up.
            GameObject go = new GameObject("controller");
            go.SetActive(false);
            RRActorController controller = Host.SceneLoader.Add<RRActorController>(go);
            go.SetActive(true);
            controller.SetInputSource(InputSource.MouseAndKeyboard);
            controller.RRInitializeController(null);
            // Torn down and set up again before the gameplay starts, as a pooled actor is.
            controller.RRTeardownController();
            controller.RRInitializeController(null);
            overseer.SwitchFromGUIModeToGameplayMode();
            overseer.RRActuateForGameplay();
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
