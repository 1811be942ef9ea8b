using System.Collections.ObjectModel;
using BradaNo.Tools.Input;
using UnityEngine;

namespace Tests.Toolkit
{
    /* The actions a game hands to the toolkit's providers (the game's own are GUIInputActions and GameplayInputActions). */
    public class TestActions : InputActions
    {
        public static readonly InputActionDescription AccelerateDescription = new InputActionDescription("Accelerate", "Accelerate");
        public static readonly InputActionDescription BoostDescription = new InputActionDescription("Boost", "Boost");
        public static readonly InputActionDescription MenuUpDescription = new InputActionDescription("MenuUp", "Menu Up", repeat: true);
        public static readonly InputActionDescription SteerDescription = new InputActionDescription("Steer", "Steer", noSmoothing: true);
        public static readonly InputActionDescription LeanDescription = new InputActionDescription("Lean", "Lean");

        public IButton Accelerate { get; private set; }
        public IButton Boost { get; private set; }
        public IButton MenuUp { get; private set; }
        public IAxis Steer { get; private set; }
        public IAxis Lean { get; private set; }

        public override ReadOnlyCollection<InputActionDescription> Descriptions
        {
            get { return GetDescriptions<TestActions>(); }
        }
    }

    public abstract class EngineTest
    {
        protected EngineTest()
        {
            EngineLoop.Reset();
            Application.platform = RuntimePlatform.LinuxPlayer;
        }

        /* One frame of the game: the engine's frame, then the provider reads its input. */
        protected static void Step(InputProvider provider, int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                EngineLoop.Frame(1f / 60f);
                provider.UpdateInputProvider();
            }
        }
    }
}
