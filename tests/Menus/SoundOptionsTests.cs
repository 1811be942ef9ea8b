using UnityEngine;
using Xunit;

namespace Tests.Menus
{
    public class SoundOptionsTests : MenuTest
    {
        [Fact]
        public void TheMusicSliderSetsTheMixerVolumeThroughTheAudioManagerAndIsSaved()
        {
            MenuWorld world = MenuWorld.Start(w =>
            {
                SoundOptionsMenu menu = MenuWorld.Get<SoundOptionsMenu>(w.Gui, "soundOptionsMenu");
                MenuWorld.Set(menu, "navBarButtons", new[] { GUINavBar.NavType.Back });
                MenuWorld.OwnParts(menu);
            });
            GUISlider music = MenuWorld.Get<GUISlider>(GUIManager.SoundOptionsMenu, "musicVolumeSlider");
            GUIManager.SoundOptionsMenu.Show();
            Frames(2);
            Choose(music);

            Tap(KeyCode.LeftArrow);
            Tap(KeyCode.LeftArrow);

            Assert.Equal(98, music.Value);
            Assert.Equal(0.98f, SavedDataManager.Settings.musicVolume, 4);
            float mixer;
            world.GeneralData.MusicAudioMixerGroup.audioMixer.GetFloat("musicVolume", out mixer);
            Assert.Equal((1f - 0.98f) * -40f - 3f, mixer, 3);
            Assert.Equal(1f, SavedDataManager.Settings.sfxVolume);

            Tap(KeyCode.Escape);
            Frames(2);
            Assert.Same(GUIManager.MainOptionsMenu, GUIMenu.CurrentMenu);
            Run(SavedDataManager.LoadSettings());
            Assert.Equal(0.98f, SavedDataManager.Settings.musicVolume, 4);
        }
    }
}
