using UnityEngine;
using Xunit;

namespace Tests.Menus
{
    public class SoundOptionsTests : MenuTest
    {
        [Fact]
        public void TheMusicSliderSetsTheMixerVolumeThroughTheAudioManagerAndIsSaved()
        {
            RROverseer overseer = StartGame();
            MoveTo("mainOptionsButton");
            Press(KeyCode.Return);
            MoveTo("soundOptionsButton");
            Press(KeyCode.Return);
            MoveTo("musicVolumeSlider");

            Press(KeyCode.LeftArrow);
            Press(KeyCode.LeftArrow);

            Assert.Equal(98, MenuWorld.Get<GUISlider>(GUIManager.SoundOptionsMenu, "musicVolumeSlider").Value);
            Assert.Equal(0.98f, SavedDataManager.Settings.musicVolume, 4);
            float mixer;
            overseer.GeneralData.MusicAudioMixerGroup.audioMixer.GetFloat("musicVolume", out mixer);
            Assert.Equal((1f - 0.98f) * -40f - 3f, mixer, 3);
            Assert.Equal(1f, SavedDataManager.Settings.sfxVolume);

            Press(KeyCode.Escape);
            Assert.Same(GUIManager.MainOptionsMenu, GUIMenu.CurrentMenu);
            Run(SavedDataManager.LoadSettings());
            Assert.Equal(0.98f, SavedDataManager.Settings.musicVolume, 4);
        }
    }
}
