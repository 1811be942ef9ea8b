using System.IO;
using I2.Loc;
using Tests.Toolkit;
using UnityEngine;
using Xunit;

namespace Tests.Menus
{
    public class MainOptionsTests : MenuTest
    {
        public MainOptionsTests()
        {
            LocalizationManager.CurrentLanguage = "English";
        }

        private static void ShowOptions()
        {
            StartGame();
            MoveTo("mainOptionsButton");
            Press(KeyCode.Return);
            Assert.Same(GUIManager.MainOptionsMenu, GUIMenu.CurrentMenu);
        }

        [Fact]
        public void TheLanguageOptionIsSavedToTheProfilePromptsARestartAndSwitchesTheLanguageOnTheNextStart()
        {
            ShowOptions();
            Assert.Equal("English", SavedDataManager.CurrentProfileSettings.language);

            MoveTo("languageSlider");
            Press(KeyCode.RightArrow);

            Assert.Equal("French", SavedDataManager.CurrentProfileSettings.language);
            Assert.Equal("Français", MenuWorld.Get<UILabel>(GUIManager.MainOptionsMenu, "languageSliderLabel").text);
            Assert.Contains("<language>French</language>", File.ReadAllText(Path.Combine(SaveFolder.Game, "Saves", "0.settings")));
            Assert.Same(GUIManager.ConfirmationDialog, GUIPopup.CurrentPopup);
            Assert.Contains(GUIManager.ConfirmationDialog.GetComponentsInChildren<UILabel>(), label => label.text == "Restart the game to show it in the new language.");

            EngineTest.NewWorld();
            ShowOptions();
            Assert.Equal("French", LocalizationManager.CurrentLanguage);
            Assert.Equal("Échap", ScriptLocalization.Input.Escape);
        }

        [Fact]
        public void ResettingThePlayerDataAfterConfirmingStartsAFreshSave()
        {
            ShowOptions();
            SavedDataManager.CurrentProfileSave.maxHealthUpRank = 2;
            Run(SavedDataManager.SavePlayerData());

            MoveTo("resetPlayerDataButton");
            Press(KeyCode.Return);
            Assert.Same(GUIManager.ConfirmationDialog, GUIPopup.CurrentPopup);
            Assert.Equal(2, SavedDataManager.CurrentProfileSave.maxHealthUpRank);
            Choose(MenuWorld.Get<GUIInteractable>(GUIManager.ConfirmationDialog, "affirmativeButton"));
            Press(KeyCode.Return);

            Assert.Equal(0, SavedDataManager.CurrentProfileSave.maxHealthUpRank);
            Assert.False(File.Exists(Path.Combine(SaveFolder.Game, "Saves", "0_0.save")));
        }
    }
}
