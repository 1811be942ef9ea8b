using System.IO;
using UnityEngine;
using Xunit;

namespace Tests.Menus
{
    public class VideoOptionsTests : MenuTest
    {
        public VideoOptionsTests()
        {
            Screen.SetResolution(1920, 1080, true);
            QualitySettings.SetQualityLevel(4, true);
        }

        [Fact]
        public void OptionsVideoShowsTheQualityAndAppliesTheOneChosenThroughQualitySettingsManagerAndSavesIt()
        {
            StartGame();
            MoveTo("mainOptionsButton");
            Press(KeyCode.Return);
            MoveTo("videoOptionsButton");
            Press(KeyCode.Return);
            VideoOptionsMenu menu = GUIManager.VideoOptionsMenu;
            Assert.Same(menu, GUIMenu.CurrentMenu);
            Assert.Equal("Very High", MenuWorld.Get<UILabel>(menu, "qualitySliderLabel").text);

            MoveTo("qualitySlider");
            Press(KeyCode.LeftArrow);
            Assert.Equal("High", MenuWorld.Get<UILabel>(menu, "qualitySliderLabel").text);
            MoveTo("applyButton");
            Press(KeyCode.Return);

            Assert.Equal(3, QualitySettings.GetQualityLevel());
            Assert.Equal(150f, QualitySettings.shadowDistance);
            Assert.Contains("<qualityLevelMacro>3</qualityLevelMacro>", File.ReadAllText(Path.Combine(SaveFolder.Game, "GameSettings.xml")));
        }

        [Fact]
        public void ASavedResolutionTheScreenLacksFallsBackToTheClosestAndIsSavedAgain()
        {
            Run(SavedDataManager.LoadSettings());
            SavedDataManager.Settings.resolution = new Resolution { width = 1900, height = 1000, refreshRate = 60 };
            Run(SavedDataManager.SaveSettings());

            StartGame();

            Assert.Equal(1920, Screen.width);
            Assert.Contains("<width>1920</width>", File.ReadAllText(Path.Combine(SaveFolder.Game, "GameSettings.xml")));
        }
    }
}
