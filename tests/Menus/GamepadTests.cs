using UnityEngine;
using Xunit;

namespace Tests.Menus
{
    public class GamepadTests : MenuTest
    {
        [Fact]
        public void TheMenusFollowTheGamepadUsedLastWithItsDefaultBindings()
        {
            Input.SetJoystickNames("Pad 1");
            MenuWorld.Start(w =>
            {
                SoundOptionsMenu menu = MenuWorld.Get<SoundOptionsMenu>(w.Gui, "soundOptionsMenu");
                MenuWorld.Set(menu, "navBarButtons", new[] { GUINavBar.NavType.Back });
                MenuWorld.OwnParts(menu);
            });
            GUIManager.SoundOptionsMenu.Show();
            Frames(2);
            GUISlider sfx = MenuWorld.Get<GUISlider>(GUIManager.SoundOptionsMenu, "sfxVolumeSlider");
            Choose(sfx);

            Input.SetAxis("Joy1AxisX", -1f);
            Frames(1);
            Input.SetAxis("Joy1AxisX", 0f);
            Frames(1);

            Assert.True(GUIInputManager.CurrentInput == GUIInputManager.Joystick1Input);
            Assert.Equal(99, sfx.Value);
            Assert.Equal(0.99f, SavedDataManager.Settings.sfxVolume, 4);

            Input.SetKey(KeyCode.Joystick1Button1, true);
            Frames(1);
            Input.SetKey(KeyCode.Joystick1Button1, false);
            Frames(2);
            Assert.Same(GUIManager.MainOptionsMenu, GUIMenu.CurrentMenu);
        }
    }
}
