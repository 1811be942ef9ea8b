// Stand-in for XInputDotNetPure (the XInput gamepad wrapper): four pads whose state the host sets with
// GamePad.SetState; GetState reads it back, SetVibration keeps the motor speeds.
namespace XInputDotNetPure
{
    public enum PlayerIndex
    {
        One = 0,
        Two = 1,
        Three = 2,
        Four = 3
    }

    public enum ButtonState
    {
        Pressed = 0,
        Released = 1
    }

    public enum GamePadDeadZone
    {
        None
    }

    public struct GamePadButtons
    {
        public ButtonState A, B, X, Y, LeftShoulder, RightShoulder, LeftStick, RightStick, Start, Back, Guide;

        /* All buttons released. */
        public static GamePadButtons Released
        {
            get
            {
                ButtonState r = ButtonState.Released;
                return new GamePadButtons { A = r, B = r, X = r, Y = r, LeftShoulder = r, RightShoulder = r, LeftStick = r, RightStick = r, Start = r, Back = r, Guide = r };
            }
        }
    }

    public struct GamePadDPad
    {
        public ButtonState Up, Down, Left, Right;

        public static GamePadDPad Released
        {
            get { return new GamePadDPad { Up = ButtonState.Released, Down = ButtonState.Released, Left = ButtonState.Released, Right = ButtonState.Released }; }
        }
    }

    public struct GamePadThumbSticks
    {
        public struct StickValue
        {
            public float X, Y;
        }

        public StickValue Left, Right;
    }

    public struct GamePadTriggers
    {
        public float Left, Right;
    }

    public struct GamePadState
    {
        public bool IsConnected;
        public GamePadButtons Buttons;
        public GamePadDPad DPad;
        public GamePadThumbSticks ThumbSticks;
        public GamePadTriggers Triggers;

        /* A connected pad with nothing pressed. */
        public static GamePadState Idle
        {
            get { return new GamePadState { IsConnected = true, Buttons = GamePadButtons.Released, DPad = GamePadDPad.Released }; }
        }
    }

    public static class GamePad
    {
        private static readonly GamePadState[] states = new GamePadState[4];
        private static readonly float[,] vibration = new float[4, 2];

        static GamePad()
        {
            for (int i = 0; i < states.Length; i++)
            {
                states[i] = new GamePadState { Buttons = GamePadButtons.Released, DPad = GamePadDPad.Released };
            }
        }

        public static void SetState(PlayerIndex playerIndex, GamePadState state) { states[(int)playerIndex] = state; }

        /* The dead zone is applied by the caller's own code in this project, which asks for None. */
        public static GamePadState GetState(PlayerIndex playerIndex, GamePadDeadZone deadZone) { return states[(int)playerIndex]; }

        public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            vibration[(int)playerIndex, 0] = leftMotor;
            vibration[(int)playerIndex, 1] = rightMotor;
        }

        public static float GetVibration(PlayerIndex playerIndex, bool leftMotor) { return vibration[(int)playerIndex, leftMotor ? 0 : 1]; }
    }
}
