// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Input): Keyboard, Mouse and GamePad read no
// device; each GetState returns the state last given to its SetState, nothing pressed by default.
// Keys keep XNA's numeric values (virtual key codes).

using System;

namespace Microsoft.Xna.Framework.Input
{
    public static class Keyboard
    {
        private static KeyboardState state;

        public static KeyboardState GetState()
        {
            return state;
        }

        public static void SetState(KeyboardState keyboardState)
        {
            state = keyboardState;
        }
    }

    public struct KeyboardState
    {
        private Keys[] keys;

        public KeyboardState(params Keys[] keys)
        {
            this.keys = (Keys[])keys.Clone();
        }

        public KeyState this[Keys key]
        {
            get { return IsKeyDown(key) ? KeyState.Down : KeyState.Up; }
        }

        public bool IsKeyDown(Keys key)
        {
            return keys != null && Array.IndexOf(keys, key) >= 0;
        }

        public Keys[] GetPressedKeys()
        {
            return keys == null ? new Keys[0] : (Keys[])keys.Clone();
        }
    }

    public enum KeyState
    {
        Up = 0,
        Down = 1
    }

    public enum Keys
    {
        Back = 8,
        Enter = 13,
        Escape = 27,
        Space = 32,
        Up = 38,
        Down = 40,
        D0 = 48, D1 = 49, D2 = 50, D3 = 51, D4 = 52, D5 = 53, D6 = 54, D7 = 55, D8 = 56, D9 = 57,
        A = 65, B = 66, C = 67, D = 68, E = 69, F = 70, G = 71, H = 72, I = 73, J = 74, K = 75, L = 76, M = 77,
        N = 78, O = 79, P = 80, Q = 81, R = 82, S = 83, T = 84, U = 85, V = 86, W = 87, X = 88, Y = 89, Z = 90,
        F1 = 112, F2 = 113, F7 = 118,
        LeftShift = 160,
        OemSemicolon = 186,
        OemPlus = 187,
        OemMinus = 189,
        OemPeriod = 190,
        OemTilde = 192
    }

    public static class Mouse
    {
        private static MouseState state;

        public static MouseState GetState()
        {
            return state;
        }

        public static void SetState(MouseState mouseState)
        {
            state = mouseState;
        }
    }

    /// <summary>
    /// This stub holds only the position and the left and right buttons, whereas XNA's MouseState
    /// also has the middle and extra buttons and the scroll wheel value.
    /// </summary>
    public struct MouseState
    {
        private int x;
        private int y;
        private ButtonState leftButton;
        private ButtonState rightButton;

        public MouseState(int x, int y, ButtonState leftButton, ButtonState rightButton)
        {
            this.x = x;
            this.y = y;
            this.leftButton = leftButton;
            this.rightButton = rightButton;
        }

        public int X
        {
            get { return x; }
        }

        public int Y
        {
            get { return y; }
        }

        public ButtonState LeftButton
        {
            get { return leftButton; }
        }

        public ButtonState RightButton
        {
            get { return rightButton; }
        }
    }

    public enum ButtonState
    {
        Released = 0,
        Pressed = 1
    }

    /// <summary>
    /// One state for every player index.
    /// </summary>
    public static class GamePad
    {
        private static GamePadState state;

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            return state;
        }

        public static void SetState(GamePadState gamePadState)
        {
            state = gamePadState;
        }
    }

    /// <summary>
    /// Connected when made by the constructor; the default state is not connected.
    /// </summary>
    public struct GamePadState
    {
        private bool isConnected;
        private GamePadThumbSticks thumbSticks;
        private GamePadTriggers triggers;
        private Buttons buttons;

        public GamePadState(Vector2 leftThumbStick, Vector2 rightThumbStick, float leftTrigger, float rightTrigger, params Buttons[] buttons)
        {
            isConnected = true;
            thumbSticks = new GamePadThumbSticks(leftThumbStick, rightThumbStick);
            triggers = new GamePadTriggers(leftTrigger, rightTrigger);
            this.buttons = 0;
            foreach (Buttons button in buttons)
            {
                this.buttons |= button;
            }
        }

        public bool IsConnected
        {
            get { return isConnected; }
        }

        public GamePadThumbSticks ThumbSticks
        {
            get { return thumbSticks; }
        }

        public GamePadTriggers Triggers
        {
            get { return triggers; }
        }

        public GamePadButtons Buttons
        {
            get { return new GamePadButtons(buttons); }
        }

        public bool IsButtonDown(Buttons button)
        {
            return (buttons & button) == button;
        }
    }

    public struct GamePadThumbSticks
    {
        private Vector2 left;
        private Vector2 right;

        internal GamePadThumbSticks(Vector2 left, Vector2 right)
        {
            this.left = left;
            this.right = right;
        }

        public Vector2 Left
        {
            get { return left; }
        }

        public Vector2 Right
        {
            get { return right; }
        }
    }

    public struct GamePadTriggers
    {
        private float left;
        private float right;

        internal GamePadTriggers(float left, float right)
        {
            this.left = left;
            this.right = right;
        }

        public float Left
        {
            get { return left; }
        }

        public float Right
        {
            get { return right; }
        }
    }

    /// <summary>
    /// Only Back and A are exposed here, whereas XNA's GamePadButtons has one property per button.
    /// </summary>
    public struct GamePadButtons
    {
        private Buttons buttons;

        internal GamePadButtons(Buttons buttons)
        {
            this.buttons = buttons;
        }

        public ButtonState Back
        {
            get { return (buttons & Input.Buttons.Back) != 0 ? ButtonState.Pressed : ButtonState.Released; }
        }

        public ButtonState A
        {
            get { return (buttons & Input.Buttons.A) != 0 ? ButtonState.Pressed : ButtonState.Released; }
        }
    }

    [Flags]
    public enum Buttons
    {
        Start = 16,
        Back = 32,
        A = 4096
    }
}
