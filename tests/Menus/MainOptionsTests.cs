using System.IO;
using I2.Loc;
using UnityEngine;
using Xunit;

namespace Tests.Menus
{
    public class MainOptionsTests : MenuTest
    {
        private MainOptionsMenu menu;
        private ConfirmationDialog dialog;

        public MainOptionsTests()
        {
            LocalizationManager.CurrentLanguage = "English";
        }

        private void StartWorld()
        {
            MenuWorld.Start(w =>
            {
                menu = MenuWorld.Get<MainOptionsMenu>(w.Gui, "mainOptionsMenu");
                MenuWorld.OwnParts(menu);
                dialog = MenuWorld.Get<ConfirmationDialog>(w.Gui, "confirmationDialog");
                MenuWorld.OwnParts(dialog);
            });
            GUIManager.MainOptionsMenu.Show();
            Frames(2);
        }

        [Fact]
        public void TheLanguageOptionIsSavedToTheProfileAndSwitchesTheLanguageOnTheNextStart()
        {
            StartWorld();
            Assert.Equal("English", SavedDataManager.CurrentProfileSettings.language);

            Choose(MenuWorld.Get<GUISlider>(menu, "languageSlider"));
            Tap(KeyCode.RightArrow);

            Assert.Equal("French", SavedDataManager.CurrentProfileSettings.language);
            Assert.Contains("<language>French</language>", File.ReadAllText(Path.Combine(SaveFolder.Game, "Saves", "0.settings")));
            Assert.Same(dialog, GUIPopup.CurrentPopup);

            EngineLoop.Reset();
            StartWorld();
            Assert.Equal("French", LocalizationManager.CurrentLanguage);
            Assert.Equal("Échap", ScriptLocalization.Input.Escape);
        }

        [Fact]
        public void ResettingThePlayerDataAfterConfirmingStartsAFreshSave()
        {
            StartWorld();
            SavedDataManager.CurrentProfileSave.maxHealthUpRank = 2;
            Run(SavedDataManager.SavePlayerData());

            Choose(MenuWorld.Get<GUIInteractable>(menu, "resetPlayerDataButton"));
            Tap(KeyCode.Return);
            Assert.Same(dialog, GUIPopup.CurrentPopup);
            Assert.Equal(2, SavedDataManager.CurrentProfileSave.maxHealthUpRank);
            Choose(MenuWorld.Get<GUIInteractable>(dialog, "affirmativeButton"));
            Tap(KeyCode.Return);
            Frames(2);

            Assert.Equal(0, SavedDataManager.CurrentProfileSave.maxHealthUpRank);
            Assert.False(File.Exists(Path.Combine(SaveFolder.Game, "Saves", "0_0.save")));
        }
    }
}
