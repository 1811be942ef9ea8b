using BradaNo.Tools.Input;
using UnityEngine;
using Xunit;
using Axis = BradaNo.Tools.Input.Unity.Axis;

namespace Tests.Toolkit
{
    public class UnityInputProviderTests : EngineTest
    {
        private readonly TestActions actions = new TestActions();

        private InputProvider Keyboard(params InputBinding[] bindings)
        {
            InputProvider provider = InputUtility.GetProvider(InputSource.MouseAndKeyboard, bindings, actions);
            Step(provider);
            return provider;
        }

        [Fact]
        public void KeyboardButtonAndAxisFollowTheKeys()
        {
            InputProvider provider = Keyboard(new InputBinding("Accelerate", KeyCode.W), new InputBinding("Steer", KeyCode.D, KeyCode.A));

            Input.SetKey(KeyCode.W, true);
            Input.SetKey(KeyCode.A, true);
            Step(provider);
            Assert.True(actions.Accelerate.Pressed);
            Assert.True(actions.Accelerate.IsDown);
            Assert.Equal(-1f, actions.Steer.Value);
            Assert.True(provider.AnyButton);

            Step(provider);
            Assert.False(actions.Accelerate.Pressed);
            Assert.True(actions.Accelerate.IsDown);

            Input.SetKey(KeyCode.W, false);
            Input.SetKey(KeyCode.A, false);
            Input.SetKey(KeyCode.D, true);
            Step(provider);
            Assert.True(actions.Accelerate.Released);
            Assert.False(actions.Accelerate.IsDown);
            Assert.Equal(1f, actions.Steer.Value);
            Assert.Equal(-1f, actions.Steer.LastNonZeroValue);
        }

        [Fact]
        public void SmoothedKeyAxisRampsUpOverTheSmoothingTime()
        {
            InputProvider provider = Keyboard(new InputBinding("Lean", KeyCode.UpArrow, KeyCode.DownArrow));

            Input.SetKey(KeyCode.UpArrow, true);
            Step(provider, 10);
            float expected = 10f / 60f / AxisFromButton.DefaultSmoothingTime;
            Assert.InRange(actions.Lean.Value, expected - 0.06f, expected + 0.06f);

            Step(provider, 30);
            Assert.Equal(1f, actions.Lean.Value);
        }

        [Fact]
        public void DoubleTapPressesOnlyOnAQuickSecondTap()
        {
            InputProvider provider = Keyboard(new InputBinding("Boost", KeyCode.Space, doubleTap: true));

            Tap(provider);
            Assert.False(actions.Boost.Pressed);
            Input.SetKey(KeyCode.Space, true);
            Step(provider);
            Assert.True(actions.Boost.Pressed);
            Input.SetKey(KeyCode.Space, false);
            Step(provider);
            Assert.True(actions.Boost.Released);

            Step(provider, 60);
            Tap(provider);
            Step(provider, 40);
            Input.SetKey(KeyCode.Space, true);
            Step(provider);
            Assert.False(actions.Boost.Pressed);
        }

        private static void Tap(InputProvider provider)
        {
            Input.SetKey(KeyCode.Space, true);
            Step(provider);
            Input.SetKey(KeyCode.Space, false);
            Step(provider);
        }

        [Fact]
        public void RepeatButtonRepeatsAfterTheStartDelay()
        {
            InputProvider provider = Keyboard(new InputBinding("MenuUp", KeyCode.UpArrow));

            Input.SetKey(KeyCode.UpArrow, true);
            Step(provider);
            Assert.True(actions.MenuUp.Pressed);
            int presses = 0;
            for (int i = 0; i < 12; i++)
            {
                Step(provider);
                presses += actions.MenuUp.Pressed ? 1 : 0;
            }
            Assert.Equal(0, presses);

            for (int i = 0; i < 30; i++)
            {
                Step(provider);
                presses += actions.MenuUp.Pressed ? 1 : 0;
            }
            Assert.InRange(presses, 10, 30);
        }

        [Fact]
        public void TwoBindingsOfAnActionCombineToTheLargerInput()
        {
            InputProvider provider = Keyboard(new InputBinding("Steer", KeyCode.D, KeyCode.A), new InputBinding("Steer", Axis.Type.AxisX),
                new InputBinding("Accelerate", KeyCode.W), new InputBinding("Accelerate", KeyCode.UpArrow));

            Input.SetAxis("JoyAxisX", 0.5f);
            Step(provider);
            Assert.Equal((0.5f - 0.25f) / 0.75f, actions.Steer.Value, 4);

            Input.SetKey(KeyCode.A, true);
            Input.SetKey(KeyCode.UpArrow, true);
            Step(provider);
            Assert.Equal(-1f, actions.Steer.Value);
            Assert.True(actions.Accelerate.Pressed);
        }

        [Fact]
        public void JoystickProviderReadsOnlyItsOwnJoystick()
        {
            InputBinding[] bindings = { new InputBinding("Accelerate", StandardJoystick.A), new InputBinding("Steer", StandardJoystick.LeftAnalogX) };
            InputUtility.ConvertStandardKeysToPlatformKeys(bindings);
            Input.SetJoystickNames("Pad 1", "Pad 2");
            InputProvider provider = InputUtility.GetProvider(InputSource.Joystick2, bindings, actions);
            Assert.IsType<BradaNo.Tools.Input.Unity.UnityInputProvider>(provider);
            Step(provider);
            Assert.True(provider.IsConnected);

            Input.SetKey(KeyCode.Joystick1Button0, true);
            Input.SetAxis("Joy1AxisX", 1f);
            Step(provider);
            Assert.False(actions.Accelerate.IsDown);
            Assert.Equal(0f, actions.Steer.Value);

            Input.SetKey(KeyCode.Joystick2Button0, true);
            Input.SetAxis("Joy2AxisX", -0.1f);
            Step(provider);
            Assert.True(actions.Accelerate.Pressed);
            Assert.Equal(0f, actions.Steer.Value);
            Input.SetAxis("Joy2AxisX", -1f);
            Step(provider);
            Assert.Equal(-1f, actions.Steer.Value);
        }

        [Fact]
        public void UnboundActionsGetInertInputs()
        {
            InputProvider provider = Keyboard(new InputBinding("NoSuchAction", KeyCode.W));

            Input.SetKey(KeyCode.W, true);
            Step(provider);
            Assert.False(actions.Accelerate.Pressed);
            Assert.Equal(0f, actions.Steer.Value);
            Assert.False(provider.AnyInput);
        }
    }
}
