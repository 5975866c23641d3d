/*
 * Checks how the game starts: the main menu with its three buttons over the start screen, and the
 * F1 profiler print firing once per key press rather than once per frame.
 */
using System.IO;
using System.Linq;
using Cursed.ui;
using Cursed.view;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Cursed.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartsOnTheMainMenuWithTheStartScreen()
        {
            CursedGame game = Play.Start();
            Play.Settle(game);

            // The buttons are read from the Menu's private field, in their on-screen order.
            Assert.Equal(new[] { "New Game", "Tutorial", "Quit" }, Play.Buttons(game).Select(b => b.Text));
            Assert.Contains(game.Gobs, g => g is UIFamiliar);
        }

        [Fact]
        public void F1PrintsTheProfilerOnlyOnTheFrameTheKeyGoesDown()
        {
            CursedGame game = Play.Start();
            StringWriter output = new StringWriter();
            TextWriter standard = System.Console.Out;
            System.Console.SetOut(output);
            try
            {
                Play.Keys(Keys.F1);
                // F1 stays held for five frames, with no release.
                Play.Frames(game, 5);
            }
            finally
            {
                System.Console.SetOut(standard);
            }
            // Exactly one "Profiler:" line in five frames shows the print fires only when the key
            // goes down.
            Assert.Equal(1, output.ToString().Split('\n').Count(l => l.StartsWith("Profiler:")));
        }
    }
}
