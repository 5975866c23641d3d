using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cursed;
using Cursed.view;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

// The game keeps static state (CursedGame.TheGame, the input devices), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Cursed.Tests
{
    /// <summary>
    /// Drives CursedGame as the program does: steps frames and gives input through the stand-in devices.
    /// </summary>
    internal static class Play
    {
        public static CursedGame Start()
        {
            Release();
            CursedGame game = new CursedGame();
            Frames(game, 3);
            return game;
        }

        public static void Frames(CursedGame game, int n)
        {
            for (int i = 0; i < n; i++) game.Tick();
        }

        /// <summary>Starts the game, waits for the main menu and clicks this button on it.</summary>
        public static CursedGame StartWith(string button)
        {
            CursedGame game = Start();
            Settle(game);
            Click(game, button);
            Settle(game);
            return game;
        }

        /// <summary>Holds these keys (and only these) from now on.</summary>
        public static void Keys(params Keys[] keys)
        {
            Keyboard.SetState(new KeyboardState(keys));
        }

        public static void Mouse(int x, int y, bool left = false, bool right = false)
        {
            Microsoft.Xna.Framework.Input.Mouse.SetState(new MouseState(x, y,
                left ? ButtonState.Pressed : ButtonState.Released, right ? ButtonState.Pressed : ButtonState.Released));
        }

        /// <summary>Puts the mouse over this world point, where the camera shows it now.</summary>
        public static void MouseAt(CursedGame game, Vector2 world, bool left = false, bool right = false)
        {
            ICamera c = game.Camera;
            Mouse((int)Math.Round(500 + (world.X - c.Position.X) * 1000 / c.ViewWidth),
                (int)Math.Round(375 - (world.Y - c.Position.Y) * 750 / c.ViewHeight), left, right);
        }

        public static void Release()
        {
            Keyboard.SetState(new KeyboardState());
            Microsoft.Xna.Framework.Input.Mouse.SetState(new MouseState(500, 375, ButtonState.Released, ButtonState.Released));
            GamePad.SetState(new GamePadState());
        }

        /// <summary>Holds a key for a frame, then lets it go for a frame.</summary>
        public static void Press(CursedGame game, params Keys[] keys)
        {
            Keys(keys);
            Frames(game, 1);
            Keys();
            Frames(game, 1);
        }

        /// <summary>Clicks the menu button with this text, as a player would with the mouse.</summary>
        public static void Click(CursedGame game, string text)
        {
            MenuButton button = Buttons(game).First(b => b.Text == text);
            Mouse((int)button.Center.X, (int)button.Center.Y, left: true);
            Frames(game, 1);
            Mouse((int)button.Center.X, (int)button.Center.Y);
            Frames(game, 1);
        }

        public static List<MenuButton> Buttons(CursedGame game)
        {
            return (List<MenuButton>)typeof(Menu).GetField("buttons", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(game.currentMenu);
        }

        /// <summary>Steps until a queued level is loaded (the fade-out lasts half a second).</summary>
        public static void Load(CursedGame game, string level)
        {
            game.LoadLevel(level);
            Settle(game);
        }

        public static void Settle(CursedGame game)
        {
            Frames(game, 25);
        }
    }
}
