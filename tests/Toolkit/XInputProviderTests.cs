using BradaNo.Tools.Input;
using BradaNo.Tools.Input.XInput;
using UnityEngine;
using XInputDotNetPure;
using Xunit;

namespace Tests.Toolkit
{
    public class XInputProviderTests : EngineTest
    {
        private readonly TestActions actions = new TestActions();

        public XInputProviderTests()
        {
            Application.platform = RuntimePlatform.WindowsPlayer;
            GamePad.SetState(PlayerIndex.One, GamePadState.Idle);
        }

        [Fact]
        public void PadButtonsAndSticksDriveTheActions()
        {
            InputBinding[] bindings = { new InputBinding("Accelerate", StandardJoystick.A), new InputBinding("Steer", StandardJoystick.LeftAnalogX) };
            InputUtility.ConvertStandardKeysToPlatformKeys(bindings);
            InputProvider provider = InputUtility.GetProvider(InputSource.Joystick1, bindings, actions);
            Assert.IsType<XInputProvider>(provider);
            Step(provider);

            GamePadState state = GamePadState.Idle;
            state.Buttons.A = ButtonState.Pressed;
            state.ThumbSticks.Left.X = 0.625f;
            GamePad.SetState(PlayerIndex.One, state);
            Step(provider);
            Assert.True(actions.Accelerate.Pressed);
            Assert.Equal(0.5f, actions.Steer.Value, 4);
            Assert.True(provider.IsConnected);

            GamePad.SetState(PlayerIndex.One, GamePadState.Idle);
            Step(provider);
            Assert.True(actions.Accelerate.Released);
            Assert.Equal(0f, actions.Steer.Value);
        }

        [Fact]
        public void AnInputThePadDoesNotHaveLeavesTheActionInert()
        {
            InputProvider provider = InputUtility.GetProvider(InputSource.Joystick1, new[] { new InputBinding("Accelerate", "Nonsense") }, actions);

            Step(provider);
            Assert.NotNull(actions.Accelerate);
            Assert.False(actions.Accelerate.IsDown);
        }

        [Fact]
        public void RumbleStopsAfterItsDuration()
        {
            InputProvider provider = InputUtility.GetProvider(InputSource.Joystick1, new InputBinding[0], actions);

            provider.EnableRumble(0.5f, 0.5f);
            Step(provider);
            Assert.Equal(0.5f, GamePad.GetVibration(PlayerIndex.One, true));
            Step(provider, 40);
            Assert.Equal(0f, GamePad.GetVibration(PlayerIndex.One, true));
        }
    }
}
