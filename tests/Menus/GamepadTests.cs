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
            StartGame();
            MoveTo("mainOptionsButton");
            Press(KeyCode.Return);
            MoveTo("soundOptionsButton");
            Press(KeyCode.Return);
            MoveTo("sfxVolumeSlider");
            GUISlider sfx = MenuWorld.Get<GUISlider>(GUIManager.SoundOptionsMenu, "sfxVolumeSlider");

            Input.SetAxis("Joy1AxisX", -1f);
            Frames(1);
            Input.SetAxis("Joy1AxisX", 0f);
            Frames(1);

            Assert.True(GUIInputManager.CurrentInput == GUIInputManager.Joystick1Input);
            Assert.Equal(99, sfx.Value);
            Assert.Equal(0.99f, SavedDataManager.Settings.sfxVolume, 4);

            Press(KeyCode.Joystick1Button1);
            Assert.Same(GUIManager.MainOptionsMenu, GUIMenu.CurrentMenu);
        }
    }
}
