using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests.Menus
{
    public class MainMenuTests : MenuTest
    {
        [Fact]
        public void TheMainMenuShowsItsButtonsLabelsAndTheTooltipOfTheSelectedButton()
        {
            StartGame();
            string[] labels = GUIManager.MainMenu.GetComponentsInChildren<UILabel>().Select(label => label.text).ToArray();
            Assert.Equal(new[] { "Campaign", "Campaign+", "Quick Race", "Online", "Options", "Exit Game" }, labels.Where(text => text != "").Take(6));

            MoveTo("campaignPlusButton");
            Frames(30);
            GUITooltip tooltip = Object.FindObjectsOfType<GUITooltip>().Single();
            Assert.Equal("Beat the campaign to unlock Campaign+", tooltip.GetComponentInChildren<UILabel>().text);
        }

        [Fact]
        public void EscapeLeavesTheLevelSelectForTheMainMenu()
        {
            StartGame();
            Press(KeyCode.Return);
            Assert.IsType<MainMenuLevelSelect>(GUIPopup.CurrentPopup);

            Press(KeyCode.Escape);
            Frames(60);
            Assert.Null(GUIPopup.CurrentPopup);
            Assert.IsType<MainMenu>(GUIMenu.CurrentMenu);
        }

        [Fact]
        public void TheMainMenuPlaysItsMusic()
        {
            RROverseer overseer = StartGame();
            AudioManager audio = overseer.GetComponentInChildren<AudioManager>();
            Frames(60 * 4);

            AudioSource music = MenuWorld.Get<AudioSource>(audio, "musicPlayerAudioSource");
            Assert.True(music.isPlaying);
            Assert.Same(MenuWorld.Get<AudioClip>(audio, "mainMenuMusicClip"), music.clip);
        }
    }
}
