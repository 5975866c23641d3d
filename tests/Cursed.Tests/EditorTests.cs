/*
 * Drives the level editor through simulated keyboard and mouse input and checks the editor's
 * state, the camera and the gobs it places or removes. Open loads a level and toggles the editor
 * with LeftShift plus OemTilde. At, Click and Drag turn world points and pixel rows into mouse
 * steps. Type and Command turn text into key presses on the editor's command line. Line reads that
 * line's state through three non-public fields. Because Open toggles the static Editor.active
 * rather than setting it, each test needs the editor off when it starts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Cursed.editor;
using Cursed.gob.mob.kob;
using Cursed.gob.tile;
using Cursed.input;
using Cursed.view;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Cursed.Tests
{
    public class EditorTests
    {
        [Fact]
        public void LeftShiftTildeTurnsTheEditorOnPausingAndFollowingItThenOff()
        {
            // The tutorial is reached through the main menu. OemTilde alone must leave the editor
            // off; it turns on only with LeftShift held.
            CursedGame game = Play.Start();
            Play.Settle(game);
            Play.Click(game, "Tutorial");
            Play.Settle(game);

            Play.Press(game, Keys.OemTilde);
            Assert.False(Editor.active);

            // Turning the editor on pauses the game and moves the camera focus to the Editor.
            // Turning it off unpauses and gives the focus back to the player druid.
            Play.Press(game, Keys.LeftShift, Keys.OemTilde);
            Assert.True(Editor.active);
            Assert.True(game.Paused);
            Assert.IsType<Editor>(Focus(game));

            Play.Press(game, Keys.LeftShift, Keys.OemTilde);
            Assert.False(Editor.active);
            Assert.False(game.Paused);
            Assert.Same(game.DruidPlayer, Focus(game));
        }

        [Fact]
        public void LeftClickAndDragPlaceOneSnappedCopyPerCellRightClickAndDragRemove()
        {
            CursedGame game = Open("new");
            Command(game, ".=wall");

            // A frame with no button comes first, so the press begins over the point. Five held
            // frames in one cell must add only one wall. Dragging on through x 2.5, 3.5 and 4.5
            // adds one wall per cell.
            At(game, 1.5f, 2.7f);
            for (int i = 0; i < 5; i++) At(game, 1.5f, 2.7f, left: true);
            for (float x = 2.5f; x < 5; x += 1) At(game, x, 2.7f, left: true);
            Play.Frames(game, 5);
            At(game, 4.5f, 2.7f);
            Play.Frames(game, 2);
            Assert.Equal(new[] { 1, 2, 3, 4 }, Walls(game).Select(w => w.X).OrderBy(x => x));
            // Placement snaps to whole cells. For example, (1.5, 2.7) becomes (1, 2), so every
            // wall ends up at (X, 2).
            Assert.All(Walls(game), w => Assert.Equal(new Vector2(w.X, 2), w.GobInfo.Loc));

            // A right press in cell 2 removes only that wall. A right drag from 3.5 to 4.5 then
            // clears cells 3 and 4, leaving cell 1.
            At(game, 2.5f, 2.5f, right: true);
            At(game, 2.5f, 2.5f);
            Play.Frames(game, 2);
            Assert.Equal(new[] { 1, 3, 4 }, Walls(game).Select(w => w.X).OrderBy(x => x));

            At(game, 3.5f, 2.5f, right: true);
            for (int i = 0; i < 5; i++) At(game, 4.5f, 2.5f, right: true);
            At(game, 4.5f, 2.5f);
            Play.Frames(game, 2);
            Assert.Equal(new[] { 1 }, Walls(game).Select(w => w.X));
        }

        [Fact]
        public void SpaceLeftDragAndWasdPan()
        {
            CursedGame game = Open("new");

            // With Space held, a left drag from pixel x 500 to 600 in steps of 10 pans the camera.
            // Its X must end near -1.6 to one decimal place, the opposite way to the drag.
            Play.Keys(Keys.Space);
            Play.Mouse(500, 375, left: true);
            for (int x = 500; x <= 600; x += 10) { Play.Mouse(x, 375, left: true); Play.Frames(game, 1); }
            Play.Frames(game, 100);
            Play.Mouse(600, 375);
            Play.Keys();
            Play.Frames(game, 100);
            Assert.Equal(-1.6f, game.Camera.Position.X, 1);

            // D and W together for ten frames move the focus the same 1.414 along X and Y,
            // starting from the panned X of -1.6.
            Play.Keys(Keys.D, Keys.W);
            Play.Frames(game, 10);
            Play.Keys();
            Assert.Equal(-1.6f + 1.414f, Focus(game).Loc.X, 1);
            Assert.Equal(1.414f, Focus(game).Loc.Y, 2);
        }

        [Fact]
        public void SpaceRightDragZoomsWithTheVerticalDragBetweenTheLimits()
        {
            CursedGame game = Open("new");
            // The focus is moved with W and left 100 frames to stop before any zoom drag.
            Play.Keys(Keys.W);
            Play.Frames(game, 100);
            Play.Keys();
            Play.Frames(game, 100);

            // A drag of zero rows keeps zoom at 1. Dragging up from row 740 to 10 must end exactly
            // at the 0.05 limit, and down from 10 to 740 exactly at 2.
            Drag(game, 375, 375);
            Assert.Equal(1f, game.Camera.Zoom, 2);
            Drag(game, 740, 10);
            Assert.Equal(0.05f, game.Camera.Zoom);
            Drag(game, 10, 740);
            Assert.Equal(2f, game.Camera.Zoom);
        }

        [Fact]
        public void EnterOpensAndClosesTheLineKeysTypeOnReleaseWithBackspaceAndHistory()
        {
            CursedGame game = Open("new");
            // Enter opens the line. A key types only when released: InProgress stays null while A
            // is held for two frames.
            Play.Press(game, Keys.Enter);
            Assert.True(Line(game).Active);

            Play.Keys(Keys.A);
            Play.Frames(game, 2);
            Assert.Null(Line(game).InProgress);
            Play.Keys();
            Play.Frames(game, 1);
            // Type adds "Bx;", using shift for B. F7 must add nothing, so Backspace removes the
            // semicolon and leaves "aBx".
            Type(game, "Bx;");
            Play.Press(game, Keys.F7);
            Play.Press(game, Keys.Back);
            Assert.Equal("aBx", Line(game).InProgress);

            // Enter submits. The line closes and its text becomes the last entry of Lines.
            Play.Press(game, Keys.Enter);
            Assert.False(Line(game).Active);
            Assert.Equal("aBx", Line(game).Lines.Last());

            // After a second command "c", Up recalls the history newest first: "c", then "aBx".
            // Down twice steps to "c" and then past the newest to an empty line.
            Command(game, "c");
            Play.Press(game, Keys.Enter);
            Play.Press(game, Keys.Up);
            Assert.Equal("c", Line(game).InProgress);
            Play.Press(game, Keys.Up);
            Assert.Equal("aBx", Line(game).InProgress);
            Play.Press(game, Keys.Down);
            Play.Press(game, Keys.Down);
            Assert.Equal("", Line(game).InProgress);
        }

        [Fact]
        public void PlacingAfterPanningAndZoomingLandsUnderTheCursor()
        {
            CursedGame game = Open("new");
            Command(game, ".=wall");
            // D and S pan for 50 frames, and a drag from row 375 to 740 takes zoom to the 2 limit.
            // A click at (8.5, -6.5) must still place one wall at (8, -6). This shows -6.5 lands
            // in cell -6, not -7.
            Play.Keys(Keys.D, Keys.S);
            Play.Frames(game, 50);
            Play.Keys();
            Drag(game, 375, 740);

            Click(game, 8.5f, -6.5f);
            Assert.Equal(new Vector2(8, -6), Walls(game).Single().GobInfo.Loc);
        }

        [Fact]
        public void WhileTheLineIsOpenKeysAndTheMouseOnlyType()
        {
            CursedGame game = Open("new");
            Command(game, ".=wall");
            // While the line is open, D, LeftShift plus OemTilde and a click must only type. The
            // focus stays at the origin, the editor stays on and no wall is placed.
            Play.Press(game, Keys.Enter);
            Play.Keys(Keys.D);
            Play.Frames(game, 10);
            Play.Keys(Keys.LeftShift, Keys.OemTilde);
            Play.Frames(game, 1);
            Click(game, 1.5f, 1.5f);

            Assert.Equal(Vector2.Zero, Focus(game).Loc);
            Assert.True(Editor.active);
            Assert.Empty(Walls(game));
        }

        [Fact]
        public void CommandsJoinedBySemicolonsSelectAPresetOrATypeAndSetItsFields()
        {
            CursedGame game = Open("new");
            // Semicolons chain three commands: select Wall, then set IsShort and Depth. Type and
            // field names match regardless of case. "minion" must create a Demon, snapped to (3,
            // 1).
            Command(game, ".=Wall;.isshort=true;.depth=-2");
            Click(game, 1.5f, 1.5f);
            Command(game, ".=minion");
            Click(game, 3.5f, 1.5f);

            WallInfo wall = (WallInfo)Walls(game).Single().GobInfo;
            Assert.True(wall.IsShort);
            Assert.Equal(-2f, wall.Depth);
            Assert.Equal(new Vector2(3, 1), game.Gobs.OfType<Demon>().Single().GobInfo.Loc);

            // With minion selected, right-clicking the wall's cell leaves the wall. Only the
            // Demon's cell loses its gob, so removal is expected to touch the selected kind.
            Click(game, 1.5f, 1.5f, right: true);
            Assert.Single(Walls(game));
            Click(game, 3.5f, 1.5f, right: true);
            Assert.Empty(game.Gobs.OfType<Demon>());
        }

        [Theory]
        [InlineData(".", "Error: Bad input \".\"")]
        [InlineData(".depth=1", "Error: Bad input \".depth=1\"")]
        [InlineData("s", "Error: Bad input \"s\"")]
        [InlineData("l a b", "Error: Bad input \"l a b\"")]
        [InlineData(".=nosuch", "Error: bad typename 'nosuch'")]
        public void ABadCommandIsReportedAndTheEditorGoesOn(string command, string report)
        {
            CursedGame game = Open("new");
            // Each bad command must leave exactly its report as the last line. The next command
            // and click must still place one wall with the editor on.
            Command(game, command);
            Assert.Equal(report, Line(game).Lines.Last());

            Command(game, ".=wall");
            Click(game, 1.5f, 1.5f);
            Assert.True(Editor.active);
            Assert.Single(Walls(game));
        }

        [Fact]
        public void SaveWritesTheLevelToTheSourceContentAndLoadReadsItBack()
        {
            // A temporary tree is built. root/a/b/c/Content/levels holds copies of the built
            // levels, and root/Content/levels is empty. The test then runs from root/a/b/c.
            string root = Path.Combine(Path.GetTempPath(), "cursed-editor-" + Guid.NewGuid().ToString("N"));
            string read = Path.Combine(root, "a", "b", "c", "Content", "levels");
            Directory.CreateDirectory(Path.Combine(root, "Content", "levels"));
            Directory.CreateDirectory(read);
            foreach (string file in Directory.GetFiles(Path.Combine("Content", "levels")))
                File.Copy(file, Path.Combine(read, Path.GetFileName(file)));
            string working = Directory.GetCurrentDirectory();
            try
            {
                Directory.SetCurrentDirectory(Path.Combine(root, "a", "b", "c"));
                CursedGame game = Open("tutorial");
                int walls = Walls(game).Count();
                Command(game, ".=wall");
                Click(game, 2.5f, 1.5f);

                // "s mine" is expected to write mine.xml into root/Content/levels, three folders
                // above the working directory. The extra wall is then removed, and the file is
                // copied to where "l mine" reads it.
                Command(game, "s mine");
                Click(game, 2.5f, 1.5f, right: true);
                Assert.Equal(walls, Walls(game).Count());
                File.Copy(Path.Combine(root, "Content", "levels", "mine.xml"), Path.Combine(read, "mine.xml"));
                Command(game, "l mine");
                Play.Settle(game);

                // The reloaded level must have the original walls plus the saved one at its
                // snapped cell (2, 1).
                Assert.Equal(walls + 1, Walls(game).Count());
                Assert.Contains(Walls(game), w => w.GobInfo.Loc == new Vector2(2, 1));
            }
            finally
            {
                // The working directory is restored before deleting, so the process's current
                // directory does not point into the removed tree.
                Directory.SetCurrentDirectory(working);
                Directory.Delete(root, true);
            }
        }

        /// <summary>
        /// "tutorial" goes through the main menu's Tutorial button, and any other name is loaded
        /// directly once the start screen settles. The editor is then toggled on.
        /// </summary>
        static CursedGame Open(string level)
        {
            CursedGame game;
            if (level == "tutorial") game = Play.StartWith("Tutorial");
            else { game = Play.Start(); Play.Settle(game); Play.Load(game, level); }
            Play.Press(game, Keys.LeftShift, Keys.OemTilde);
            return game;
        }

        static IFocus Focus(CursedGame game)
        {
            // The cast throws if the game uses a camera other than OrthoCamera.
            return ((OrthoCamera)game.Camera).Focus;
        }

        static IEnumerable<Wall> Walls(CursedGame game)
        {
            return game.Gobs.OfType<Wall>();
        }

        /// <summary>Moves the mouse to this world point and steps a frame.</summary>
        static void At(CursedGame game, float x, float y, bool left = false, bool right = false)
        {
            Play.MouseAt(game, new Vector2(x, y), left, right);
            Play.Frames(game, 1);
        }

        static void Click(CursedGame game, float x, float y, bool right = false)
        {
            // One frame at the point with no button, one held frame with the chosen button, one
            // released frame, then two more. The button goes down only once the mouse is already
            // at the point.
            At(game, x, y);
            At(game, x, y, !right, right);
            At(game, x, y);
            Play.Frames(game, 2);
        }

        /// <summary>Space with a right drag from one pixel row to another, held till it settles.</summary>
        static void Drag(CursedGame game, int fromY, int toY)
        {
            Play.Keys(Keys.Space);
            Play.Mouse(500, fromY, right: true);
            Play.Frames(game, 2);
            // Ten steps use integer arithmetic. For example, from 740 to 10 the fifth step is 740
            // + (-730) * 5 / 10 = 375. The drag is then held 50 frames before release.
            for (int i = 1; i <= 10; i++) { Play.Mouse(500, fromY + (toY - fromY) * i / 10, right: true); Play.Frames(game, 1); }
            Play.Frames(game, 50);
            Play.Mouse(500, toY);
            Play.Keys();
            Play.Frames(game, 2);
        }

        static void Type(CursedGame game, string text)
        {
            foreach (char c in text)
            {
                // ".", "=", "-" and ";" map to their Oem keys. Letters map to the Keys value of
                // their uppercase char code, since Keys.A to Keys.Z are 65 to 90. Uppercase
                // letters are pressed with LeftShift and get three extra frames.
                Keys key = c == '.' ? Keys.OemPeriod : c == '=' ? Keys.OemPlus : c == '-' ? Keys.OemMinus
                    : c == ';' ? Keys.OemSemicolon : (Keys)char.ToUpper(c);
                if (!char.IsUpper(c)) Play.Press(game, key);
                else { Play.Press(game, Keys.LeftShift, key); Play.Frames(game, 3); }
            }
        }

        static void Command(CursedGame game, string text)
        {
            // Enter opens the line, the text is typed, and Enter submits it. The two frames after
            // that let the command take effect before the caller checks.
            Play.Press(game, Keys.Enter);
            Type(game, text);
            Play.Press(game, Keys.Enter);
            Play.Frames(game, 2);
        }

        /// <summary>The console line the editor's text input keeps (no public way to read it).</summary>
        static TextInputInfo Line(CursedGame game)
        {
            const BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Instance;
            // Follows the chain game.editor, then Editor.textController, then
            // TextInputController.messageInfo. Renaming any of these fields makes GetField return
            // null and the chain throw.
            object editor = typeof(CursedGame).GetField("editor", hidden).GetValue(game);
            object text = typeof(Editor).GetField("textController", hidden).GetValue(editor);
            return (TextInputInfo)typeof(TextInputController).GetField("messageInfo", hidden).GetValue(text);
        }
    }
}
