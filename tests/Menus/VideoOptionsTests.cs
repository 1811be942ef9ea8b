using System.IO;
using UnityEngine;
using Xunit;

namespace Tests.Menus
{
    public class VideoOptionsTests : MenuTest
    {
        private VideoOptionsMenu menu;

        public VideoOptionsTests()
        {
            Screen.SetResolution(1920, 1080, true);
            QualitySettings.SetQualityLevel(4, true);
        }

        /* The quality levels and the menu's macro settings, as the scene holds them. */
        private MenuWorld StartWorld()
        {
            return MenuWorld.Start(w =>
            {
                QualitySettingsManager.QualityLevel[] levels = new QualitySettingsManager.QualityLevel[6];
                for (int i = 0; i < levels.Length; i++)
                    levels[i] = new QualitySettingsManager.QualityLevel();
                MenuWorld.Set(w.Overseer.QualitySettingsManager, "qualityLevels", levels);

                menu = MenuWorld.Get<VideoOptionsMenu>(w.Gui, "videoOptionsMenu");
                MenuWorld.Set(menu, "navBarButtons", new[] { GUINavBar.NavType.Back });
                MenuWorld.OwnParts(menu);
                VideoOptionsMenu.CachedSettings[] macros = new VideoOptionsMenu.CachedSettings[5];
                for (int i = 0; i < macros.Length; i++)
                {
                    macros[i] = new VideoOptionsMenu.CachedSettings { qualityIndex = i, antialiasing = i, shadowDist = 50 * i, textureQual = 4 - i, rearView = true };
                }
                MenuWorld.Set(menu, "qualityMacroSettings", macros);
            });
        }

        private GUISlider Slider(string name) { return MenuWorld.Get<GUISlider>(menu, name); }

        [Fact]
        public void ApplyingChangesTheResolutionAndQualityThroughQualitySettingsManagerAndSavesThem()
        {
            StartWorld();
            Assert.Equal(1280, Screen.width);
            GUIManager.VideoOptionsMenu.Show();
            Frames(2);

            Choose(Slider("resolutionSlider"));
            Tap(KeyCode.RightArrow);
            Choose(Slider("qualitySlider"));
            Tap(KeyCode.LeftArrow);
            Choose(MenuWorld.Get<GUIInteractable>(menu, "applyButton"));
            Tap(KeyCode.Return);
            Frames(2);

            Assert.Equal(1920, Screen.width);
            Assert.Equal(1080, Screen.height);
            Assert.Equal(3, QualitySettings.GetQualityLevel());
            Assert.Equal(150f, QualitySettings.shadowDistance);
            Assert.Equal(1, QualitySettings.masterTextureLimit);
            string saved = File.ReadAllText(Path.Combine(SaveFolder.Game, "GameSettings.xml"));
            Assert.Contains("<width>1920</width>", saved);
            Assert.Contains("<qualityLevelMacro>3</qualityLevelMacro>", saved);
        }

        [Fact]
        public void ASavedResolutionTheScreenLacksFallsBackToTheClosestAndIsSavedAgain()
        {
            Run(SavedDataManager.LoadSettings());
            SavedDataManager.Settings.resolution = new Resolution { width = 1900, height = 1000, refreshRate = 60 };
            Run(SavedDataManager.SaveSettings());

            StartWorld();
            Frames(2);

            Assert.Equal(1920, Screen.width);
            Assert.Contains("<width>1920</width>", File.ReadAllText(Path.Combine(SaveFolder.Game, "GameSettings.xml")));
        }
    }
}
