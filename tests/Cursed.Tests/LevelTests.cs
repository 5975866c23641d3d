/*
 * Tests level loading and the GobInfo data helpers by driving a real CursedGame through Play. Each
 * game test starts a fresh game, clicks menu buttons, holds keys or queues a load, then settles
 * for 25 frames before checking game.Gobs, DruidPlayer, currentMenu and the static flags. The last
 * three tests use GobInfo directly, with no game running.
 */
using System.IO;
using System.Linq;
using Cursed.gob;
using Cursed.gob.mob.kob;
using Cursed.gob.tile;
using Cursed.ui;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Cursed.Tests
{
    public class LevelTests
    {
        /// <summary>
        /// Play.Start steps only 3 frames, so Settle adds 25 more to have the main menu built
        /// before a test clicks it.
        /// </summary>
        private static CursedGame startMenu()
        {
            CursedGame game = Play.Start();
            Play.Settle(game);
            return game;
        }

        /// <summary>
        /// Single throws when the label matches no Entrance or several, so a level with duplicate
        /// or missing spawn labels fails the test here.
        /// </summary>
        private static Vector2 entrance(CursedGame game, string label)
        {
            return game.GetLabeledGobs(label).OfType<Entrance>().Single().GobInfo.Loc;
        }

        [Fact]
        public void NewGameLoadsNewIslandsWithThePlayerAtEntrance1()
        {
            CursedGame game = Play.StartWith("New Game");

            Assert.Null(game.currentMenu);
            // An Exit leading to "final" is the sign that the New Game level, not some other one,
            // was loaded.
            Assert.Contains(game.Gobs, g => g is Exit && ((Exit)g).ExitInfo.Level == "final");
            Assert.True(game.DruidPlayer.DruidInfo.IsPlayer);
            Assert.Contains(game.DruidPlayer, game.Gobs);
            Assert.Equal(entrance(game, "entrance1"), game.DruidPlayer.GobInfo.Loc);
        }

        [Fact]
        public void TutorialLoadsTutorialWithThePlayerAtStartAndAllGreen()
        {
            CursedGame game = startMenu();
            // allGreen is static and may still be true from an earlier test, so it is cleared
            // first; otherwise the assert below would pass without Tutorial setting it.
            LifeMap.allGreen = false;
            Play.Click(game, "Tutorial");
            Play.Settle(game);

            Assert.True(LifeMap.allGreen);
            Assert.False(CursedGame.final);
            Assert.Contains(game.DruidPlayer, game.Gobs);
            Assert.Equal(entrance(game, "start"), game.DruidPlayer.GobInfo.Loc);
        }

        [Fact]
        public void WalkingOntoTheExitLoadsItsLevelKeepingThePlayer()
        {
            CursedGame game = Play.StartWith("New Game");
            DruidInfo player = game.DruidPlayer.DruidInfo;

            // W stays held while the loop steps one frame at a time, for at most 200 frames,
            // stopping as soon as SpawnLabel becomes "start"; if it never does, the asserts below
            // fail.
            Play.Keys(Keys.W);
            for (int i = 0; i < 200 && game.SpawnLabel != "start"; i++) Play.Frames(game, 1);
            Play.Keys();
            Play.Settle(game);

            Assert.True(CursedGame.final);
            // Same, not Equal: the very DruidInfo instance must carry over into the new level.
            Assert.Same(player, game.DruidPlayer.DruidInfo);
            Assert.Contains(game.DruidPlayer, game.Gobs);
            // The player was still under walking input up to arrival, so a distance below 0.5 is
            // accepted instead of exact equality.
            Assert.True((entrance(game, "start") - game.DruidPlayer.GobInfo.Loc).Length() < 0.5f);
        }

        [Fact]
        public void TheStartScreenPortalTakesTheFamiliarToTest1WithANewPlayer()
        {
            CursedGame game = startMenu();
            Vector2 familiar = game.Gobs.OfType<UIFamiliar>().Single().GobInfo.Loc;
            // The new-game tile is placed on the familiar's own location, truncated to whole
            // numbers, so the familiar stands on the portal at once.
            game.AddGob(new UINewGameTileInfo((int)familiar.X, (int)familiar.Y).Create(game));
            Play.Settle(game);

            Assert.Null(game.currentMenu);
            Assert.NotNull(game.GetFirstLabeledGob("door3"));
            Assert.True(game.DruidPlayer.DruidInfo.IsPlayer);
            Assert.Contains(game.DruidPlayer, game.Gobs);
        }

        [Fact]
        public void AMissingLevelFallsBackToTheStartScreenGobs()
        {
            CursedGame game = Play.StartWith("New Game");
            // Console output is captured and restored in finally, so a throwing Load cannot leave
            // later tests writing into this StringWriter.
            StringWriter output = new StringWriter();
            TextWriter standard = System.Console.Out;
            System.Console.SetOut(output);
            try
            {
                Play.Load(game, "NoSuchLevel");
            }
            finally
            {
                System.Console.SetOut(standard);
            }

            Assert.Contains("Couldn't find level NoSuchLevel", output.ToString());
            // On the fallback the start screen's familiar is present but no Tile is, so nothing of
            // a level was loaded.
            Assert.Contains(game.Gobs, g => g is UIFamiliar);
            Assert.DoesNotContain(game.Gobs, g => g is Tile);
        }

        [Theory]
        [InlineData("NewIslands", "entrance1")]
        [InlineData("final", null)]
        public void WhenThePlayerDiesTheLevelReloadsOrFinalGoesToTheMainMenu(string level, string spawn)
        {
            CursedGame game = Play.StartWith("New Game");
            Play.Load(game, level);
            // One tile of the first load is kept; if it is gone after death, the level really was
            // rebuilt rather than left in place.
            Gob oldTile = game.Gobs.OfType<Tile>().First();
            // Moving the player to (2, 2) means that matching the entrance afterwards shows a
            // respawn.
            game.DruidPlayer.GobInfo.Loc = new Vector2(2, 2);

            // Damage equal to MaxHealth kills from any health; the source is null.
            game.DruidPlayer.takeDamage(game.DruidPlayer.DruidInfo.MaxHealth, null);
            Play.Settle(game);

            Assert.DoesNotContain(oldTile, game.Gobs);
            // A null spawn marks the "final" case, where death goes to the main menu and leaves no
            // player.
            if (spawn == null)
            {
                Assert.Null(game.DruidPlayer);
                Assert.Equal("New Game", Play.Buttons(game)[0].Text);
                Assert.Contains(game.Gobs, g => g is UIFamiliar);
                return;
            }
            Assert.Null(game.currentMenu);
            // The reload also restores full health.
            Assert.Equal(game.DruidPlayer.DruidInfo.MaxHealth, game.DruidPlayer.DruidInfo.CurrentHealth);
            Assert.Contains(game.Gobs, g => g is Exit && ((Exit)g).ExitInfo.Level == "final");
            Assert.Equal(entrance(game, spawn), game.DruidPlayer.GobInfo.Loc);
        }

        [Fact]
        public void PresetsAreFreshPerCallAndUnknownNamesGiveNull()
        {
            GobInfo a = GobInfo.getPresetInfo("minion");
            GobInfo b = GobInfo.getPresetInfo("minion");

            Assert.IsType<DemonInfo>(a);
            // NotSame: each call builds a new info, so changing one preset cannot leak into the
            // next.
            Assert.NotSame(a, b);
            Assert.Null(GobInfo.getPresetInfo("nothing"));
        }

        /// <summary>
        /// Names match case-insensitively, with or without the "Info" suffix; an unknown name gives
        /// null.
        /// </summary>
        [Theory]
        [InlineData("WallInfo", typeof(WallInfo))]
        [InlineData("wall", typeof(WallInfo))]
        [InlineData("DEMONINFO", typeof(DemonInfo))]
        [InlineData("UINewGameTile", typeof(UINewGameTileInfo))]
        [InlineData("Nothing", null)]
        public void InstantiateFindsTheInfoClassByName(string name, System.Type type)
        {
            GobInfo info = GobInfo.Instantiate(name);

            Assert.Equal(type, info == null ? null : info.GetType());
        }

        [Fact]
        public void SetFieldParsesTextAndIgnoresUnknownFieldsAndBadValues()
        {
            ExitInfo info = new ExitInfo(0, 0);
            // Field names also match case-insensitively, as "x" sets Loc.X.
            info.SetField("x", "3");
            info.SetField("Level", "final");
            info.SetField("mask", "1 2 3");
            info.SetField("Triggered", "True");
            info.SetField("Depth", "oops");
            info.SetField("Nothing", "1");

            Assert.Equal(new Vector2(3, 0), info.Loc);
            Assert.Equal("final", info.Level);
            // "1 2 3" is read as red, green and blue, and alpha becomes 255.
            Assert.Equal(new Color(1, 2, 3, 255), info.Mask);
            Assert.True(info.Triggered);
            // "oops" cannot be parsed, so Depth keeps -0.1 and the call does not throw.
            Assert.Equal(-0.1f, info.Depth);
        }
    }
}
