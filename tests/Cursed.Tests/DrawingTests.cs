/*
 * Drives a running CursedGame through the Play helpers and checks what it draws, shows, plays and
 * how its menus answer input. Most tests build a game with Play.Start, Play.StartWith or Level,
 * step a set number of frames, then read state back. Where that state sits in non-public fields,
 * Bar, Playing and LoadedSounds reach it by reflection with the Hidden flags. Renaming those
 * fields or changing their collection types therefore fails at run time in a cast, not at compile
 * time. Drawing checks read the parameters on the effects/BasicEffect asset, so they see what the
 * last draw of the last frame left there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Cursed.gob;
using Cursed.gob.mob;
using Cursed.gob.mob.kob;
using Cursed.gob.tile;
using Cursed.input;
using Cursed.sound;
using Cursed.view;
using Cursed.view.renders;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace Cursed.Tests
{
    public class DrawingTests
    {
        /// <summary>
        /// Only non-public instance members match these flags. A static or public field makes
        /// GetField return null, and the GetValue call chained onto it then throws.
        /// </summary>
        private const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// The main menu's captions in order. Assert.Equal compares them as a sequence, so an
        /// extra, missing or reordered button fails.
        /// </summary>
        private static readonly string[] MainButtons = { "New Game", "Tutorial", "Quit" };

        /// <summary>
        /// The druid is created from a fresh DruidInfo with IsPlayer set, and stored with
        /// spawnLabel on the game. Callers run this before Play.Load, so the druid is already in
        /// place when the level loads.
        /// </summary>
        private static void NewPlayer(CursedGame game, string spawnLabel = "")
        {
            DruidInfo info = new DruidInfo();
            info.IsPlayer = true;
            game.DruidPlayer = (Druid)info.Create(game);
            game.SpawnLabel = spawnLabel;
        }

        /// <summary>
        /// The player is set up before Play.Load and the extra gobs are added after it, so they
        /// join the loaded "new" level. The two frames let the added gobs take part in the game
        /// loop before the caller asserts anything.
        /// </summary>
        private static CursedGame Level(bool player, params GobInfo[] infos)
        {
            CursedGame game = Play.Start();
            if (player) NewPlayer(game);
            Play.Load(game, "new");
            foreach (GobInfo info in infos) game.AddGob(info.Create(game));
            Play.Frames(game, 2);
            return game;
        }

        /// <summary>
        /// Run blocks, so it runs on its own thread with a two-second wait. On a timeout Exit is
        /// called and the thread is joined again, so no running loop is left behind for later
        /// tests. An exception inside Run would not reach xUnit from the worker thread, so it is
        /// caught into error and checked after the join.
        /// </summary>
        private static bool RunReturns(CursedGame game)
        {
            Exception error = null;
            Thread run = new Thread(() => { try { game.Run(); } catch (Exception e) { error = e; } });
            run.Start();
            bool returned = run.Join(TimeSpan.FromSeconds(2));
            if (!returned) game.Exit();
            run.Join();
            Assert.Null(error);
            return returned;
        }

        /// <summary>
        /// Walks the game's hud field, the HUD's components list and the bar's Fraction property by
        /// reflection. Single throws unless exactly one component is of type T.
        /// </summary>
        private static float Bar<T>(CursedGame game) where T : HUDBar
        {
            HUD hud = (HUD)typeof(CursedGame).GetField("hud", Hidden).GetValue(game);
            HUDBar bar = ((List<HUDBar>)typeof(HUD).GetField("components", Hidden).GetValue(hud)).OfType<T>().Single();
            return (float)typeof(HUDBar).GetProperty("Fraction", Hidden).GetValue(bar);
        }

        /// <summary>
        /// Counts only sounds in the SoundManager's private set that do not report stopped. Tests
        /// compare the count before and after an action to see how many new sounds started.
        /// </summary>
        private static List<Sound> Playing(CursedGame game)
        {
            return ((HashSet<Sound>)typeof(SoundManager).GetField("sounds", Hidden).GetValue(game.SoundManager))
                .Where(s => !s.isStopped()).ToList();
        }

        /// <summary>
        /// The keys of the SoundBank's private dictionary are the names loaded so far. Taking two
        /// snapshots and diffing them gives the names an action loaded.
        /// </summary>
        private static List<string> LoadedSounds(CursedGame game)
        {
            return ((Dictionary<string, SoundEffect>)typeof(SoundBank).GetField("sounds", Hidden).GetValue(game.SoundBank))
                .Keys.ToList();
        }

        /// <summary>
        /// ContentManager caches loaded assets by name, so this returns the effect instance the
        /// game draws with, not a new copy.
        /// </summary>
        private static Effect BasicEffect(CursedGame game)
        {
            return game.Content.Load<Effect>("effects/BasicEffect");
        }

        [Fact]
        public void EveryGobOfALoadedLevelDrawsAndSpritesAfterATrailUseTheSpriteShader()
        {
            CursedGame game = Play.Start();
            ((OrthoCamera)game.Camera).Zoom = 0.25f;
            // The camera zoom of 0.25 and the spawn label "start" are set before loading Test1.
            // The test then expects every gob that has a Shape to lie inside the camera bounds.
            NewPlayer(game, "start");
            Play.Load(game, "Test1");
            Play.Frames(game, 10);

            // The gobs inside the camera bounds are treated as the drawn set. Gobs without a Shape
            // are not checked.
            ICollection<Gob> drawn = game.GobsInBounds(game.Camera.Bounds);
            Assert.All(game.Gobs.Where(g => g.Shape != null), g => Assert.Contains(g, drawn));
            // The last draw of the tenth frame must leave ShaderIndex at 0.
            Assert.Equal(0, BasicEffect(game).Parameters["ShaderIndex"].GetValueInt32());
        }

        [Fact]
        public void AMobsSpriteTakesItsTransformFromItsPlaceAndAngle()
        {
            // A Rock obstruction at (2, 1) with scale 2, in a level without a player. It is then
            // steered along +Y for three frames.
            ObstructionInfo info = new ObstructionInfo { Preset = "Rock", Loc = new Vector2(2, 1), Scale = 2 };
            CursedGame game = Level(false, info);
            ((Mob)game.Gobs.Single(g => g.GobInfo == info)).control(new DirectionControlInfo { Direction = new Vector2(0, 1) });
            Play.Frames(game, 3);

            // Worked value: Atan2(1, 0) is π/2, the angle of direction (0, 1). The expected world
            // matrix scales by 2, turns a quarter turn about Z, then moves to (2, 1, 0). XNA
            // multiplies row vectors left to right, so scaling and turning happen about the mob's
            // own origin before the move.
            Matrix expected = Matrix.CreateScale(2) * Matrix.CreateRotationZ((float)Math.Atan2(1, 0))
                * Matrix.CreateTranslation(new Vector3(2, 1, 0));
            Assert.Equal(expected, BasicEffect(game).Parameters["World"].GetValueMatrix());
            // The "rock" texture must be the one bound. View and Projection must equal the
            // camera's own matrices, so sprites take the camera transform unchanged.
            Assert.Same(CursedGame.textureLib.GetTexture("rock"), BasicEffect(game).Parameters["BasicTexture"].GetValueTexture2D());
            OrthoCamera camera = (OrthoCamera)game.Camera;
            Assert.Equal(camera.View, BasicEffect(game).Parameters["View"].GetValueMatrix());
            Assert.Equal(camera.Projection, BasicEffect(game).Parameters["Projection"].GetValueMatrix());
        }

        [Fact]
        public void WaterDrawsItsSecondLayerOverTheFirst()
        {
            // With only water added, the texture left bound after the frames must be "water2".
            // That means the second layer is drawn after the first.
            CursedGame game = Level(false, new WaterInfo(0, 0));

            Assert.Same(CursedGame.textureLib.GetTexture("water2"), BasicEffect(game).Parameters["BasicTexture"].GetValueTexture2D());
        }

        [Theory]
        [InlineData(false, "Quit")]
        [InlineData(true, "Quit Game")]
        public void QuitEndsRun(bool fromPauseMenu, string button)
        {
            // The pause-menu case starts with New Game already clicked and opens the menu with P.
            // The other case clicks Quit on the main menu. Either way, Run must return within
            // RunReturns' two seconds.
            CursedGame game = fromPauseMenu ? Play.StartWith("New Game") : Play.Start();
            Play.Settle(game);
            if (fromPauseMenu) Play.Press(game, Keys.P);
            Play.Click(game, button);

            Assert.True(RunReturns(game));
        }

        [Fact]
        public void AMenuButtonFiresOnlyWhenReleasedOverIt()
        {
            CursedGame game = Play.Start();
            Play.Settle(game);
            MenuButton newGame = Play.Buttons(game).First(b => b.Text == "New Game");
            // The button is pressed at the New Game button's centre for one frame and released at
            // pixel (10, 10). No game may start: there is still no player druid, and the main menu
            // still shows.
            Play.Mouse((int)newGame.Center.X, (int)newGame.Center.Y, left: true);
            Play.Frames(game, 1);
            Play.Mouse(10, 10);
            Play.Settle(game);

            Assert.Null(game.DruidPlayer);
            Assert.Equal(MainButtons, Play.Buttons(game).Select(b => b.Text));
        }

        [Theory]
        [InlineData(Keys.P)]
        public void PausingStopsGameTimeAndShowsThePauseMenu(Keys key)
        {
            CursedGame game = Play.StartWith("New Game");
            Druid druid = game.DruidPlayer;
            // Mana is set to 0.5 so regeneration can be observed. It must stay exactly 0.5 through
            // ten paused frames and rise above it within ten frames after Resume.
            druid.DruidInfo.CurrentMana = 0.5f;
            Play.Press(game, key);
            Play.Frames(game, 10);

            Assert.True(game.Paused);
            Assert.Equal(new[] { "Resume", "Restart Level", "Main Menu", "Quit Game" }, Play.Buttons(game).Select(b => b.Text));
            Assert.Equal(0.5f, druid.DruidInfo.CurrentMana);

            Play.Click(game, "Resume");
            Play.Frames(game, 10);
            Assert.False(game.Paused);
            Assert.Null(game.currentMenu);
            Assert.True(druid.DruidInfo.CurrentMana > 0.5f);
        }

        [Fact]
        public void RestartLevelPutsThePlayerBackAtTheEntrance()
        {
            CursedGame game = Play.StartWith("New Game");
            // The entrance location is read from the gob labelled entrance1 before the player is
            // moved to (3, 3). After Restart Level the player must be back there, unpaused and
            // with no menu.
            Vector2 entrance = game.GetFirstLabeledGob("entrance1").GobInfo.Loc;
            game.DruidPlayer.GobInfo.Loc = new Vector2(3, 3);
            Play.Press(game, Keys.P);
            Play.Click(game, "Restart Level");
            Play.Settle(game);

            Assert.False(game.Paused);
            Assert.Null(game.currentMenu);
            Assert.Equal(entrance, game.DruidPlayer.Loc);
        }

        [Fact]
        public void MainMenuFromThePauseMenuShowsTheMainMenuWhichCannotBePaused()
        {
            CursedGame game = Play.StartWith("New Game");
            // Escape opens the pause menu just as P does. Back on the main menu, a second Escape
            // must not pause, since no game is in play.
            Play.Press(game, Keys.Escape);
            Play.Click(game, "Main Menu");
            Play.Settle(game);
            Play.Press(game, Keys.Escape);

            Assert.False(game.Paused);
            Assert.Null(game.DruidPlayer);
            Assert.Equal(MainButtons, Play.Buttons(game).Select(b => b.Text));
        }

        [Fact]
        public void ADialogZoneTouchedByTheFamiliarPlaysItsSceneLineByLine()
        {
            // A 20 by 20 zone with Scene 1 is set to trigger on the familiar, in a level that has
            // a player. Over 200 frames every line shown by any DialogMob is collected.
            DialogTriggerZoneInfo zone = new DialogTriggerZoneInfo { Scene = 1, ByFamiliar = true, Label = "Warren", Width = 20, Height = 20 };
            CursedGame game = Level(true, zone);
            List<string> shown = new List<string>();
            for (int i = 0; i < 200; i++)
            {
                Play.Frames(game, 1);
                foreach (DialogMob mob in game.Gobs.OfType<DialogMob>())
                {
                    string line = ((DialogRenderInfo)mob.RenderInfo).Line;
                    // Lines are kept in first-seen order without repeats. The assertion therefore
                    // checks the order and that no other line appeared. No DialogMob may remain at
                    // the end.
                    if (!shown.Contains(line)) shown.Add(line);
                }
            }

            Assert.Equal(new[] { "Wake Up!", "Come on Wake Up!" }, shown);
            Assert.DoesNotContain(game.Gobs, g => g is DialogMob);
        }

        [Theory]
        [InlineData(false, "Press LEFT MOUSE BUTTON to cast")]
        [InlineData(true, "Press RIGHT TRIGGER to cast")]
        public void AMessageShowsItsLineWithTheTagsOfTheDeviceInUse(bool pad, string expected)
        {
            CursedGame game = Level(true);
            // A neutral pad state is set before the frame so the game can switch to pad tags.
            // "[LIFE]" is then expected to read RIGHT TRIGGER, and LEFT MOUSE BUTTON otherwise.
            if (pad) GamePad.SetState(new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0));
            Play.Frames(game, 1);
            game.AddGob(new MessageMobInfo { Line = "Press [LIFE] to cast", MaxWidth = 12 }.Create(game));
            Play.Frames(game, 2);
            string line = ((DialogRenderInfo)game.Mobs.OfType<MessageMob>().Single().RenderInfo).Line;
            // USING_GAMEPAD is static, so input and that flag are reset before asserting. A
            // failing assertion then cannot leave the pad in use for later tests.
            Play.Release();
            GamePadController.USING_GAMEPAD = false;

            Assert.Equal(expected, line.Trim());
        }

        [Fact]
        public void TheCreditsRollLineByLineThenReturnToTheMainMenu()
        {
            CreditMobInfo info = new CreditMobInfo();
            CursedGame game = Level(false, info);
            List<string> shown = new List<string>();
            // The loop runs up to 2000 frames while a CreditMob exists. A line is recorded only
            // when it differs from the last one recorded, so a line held for many frames counts
            // once. The result must equal info.Lines in order.
            for (int i = 0; i < 2000 && game.Gobs.OfType<CreditMob>().Any(); i++)
            {
                string line = ((DialogRenderInfo)game.Gobs.OfType<CreditMob>().Single().RenderInfo).Line;
                if (shown.LastOrDefault() != line) shown.Add(line);
                Play.Frames(game, 1);
            }
            Play.Settle(game);

            Assert.Equal(info.Lines, shown);
            Assert.Equal(MainButtons, Play.Buttons(game).Select(b => b.Text));
        }

        [Fact]
        public void TheLifeMapIsBrightestWhereTheWandIsAndFadesAwayFromIt()
        {
            CursedGame game = Play.StartWith("New Game");
            // The mouse is pointed 5 right and 3 up from the camera centre. 2 * Position - wand
            // mirrors the wand through the camera. For example, camera (0, 0) and wand (5, 3) give
            // (-5, -3). Both that point and a point 0.75 to the wand's right must be dimmer than
            // the wand's spot.
            Play.MouseAt(game, game.Camera.Position + new Vector2(5, 3));
            Play.Frames(game, 12);
            Vector2 wand = game.DruidPlayer.Wand.GobInfo.Loc;

            Assert.True(game.LifeMap[wand] > game.LifeMap[2 * game.Camera.Position - wand]);
            Assert.True(game.LifeMap[wand] > game.LifeMap[wand + new Vector2(0.75f, 0)]);
        }

        [Fact]
        public void TheHudBarsFollowThePlayersManaAndHealth()
        {
            CursedGame game = Play.StartWith("New Game");
            Druid druid = game.DruidPlayer;
            druid.DruidInfo.CurrentMana = 1;
            // A left press and release at pixel (600, 375) casts once from mana 1. The mana bar
            // must drop below 1 and equal CurrentMana exactly.
            Play.Mouse(600, 375, left: true);
            Play.Frames(game, 1);
            Play.Mouse(600, 375);

            Assert.True(Bar<ManaBar>(game) < 1);
            Assert.Equal(druid.DruidInfo.CurrentMana, Bar<ManaBar>(game));

            // A demon is placed one unit right of the druid. The loop waits up to 300 frames for
            // the health bar to leave 1, and the bar must then equal health over max health.
            game.AddGob(new DemonInfo { Loc = druid.Loc + new Vector2(1, 0) }.Create(game));
            for (int i = 0; i < 300 && Bar<HealthBar>(game) == 1; i++) Play.Frames(game, 1);

            Assert.True(Bar<HealthBar>(game) < 1);
            Assert.Equal(druid.DruidInfo.CurrentHealth / druid.DruidInfo.MaxHealth, Bar<HealthBar>(game));
            // One more frame lets the druid's LifeBar refresh. Vertex 1 must sit left of the bar's
            // right edge, so the bar is drawn shorter than its full width.
            Play.Frames(game, 1);
            LifebarRenderInfo lifeBar = (LifebarRenderInfo)game.Gobs.OfType<LifeBar>().Single(b => b.Source == druid).RenderInfo;
            Assert.True(lifeBar.Vertices[1].Position.X < lifeBar.Bounds.MaxX);
        }

        [Theory]
        [InlineData(true, "guitar\\chord234_", 2, 3, 4)]
        [InlineData(false, "guitar\\scritche", 4, 5, 6)]
        public void ACastPlaysItsSpellSound(bool left, string sound, int a, int b, int c)
        {
            CursedGame game = Level(true);
            Play.Frames(game, 10);
            int playing = Playing(game).Count;
            List<string> loaded = LoadedSounds(game);
            // Left presses only the left button and right only the right, then both are released.
            // Exactly one more sound must be playing. The newly loaded names must be the base plus
            // a, b and c in order, for example guitar\chord234_2, _3 and _4.
            Play.Mouse(600, 375, left, !left);
            Play.Frames(game, 1);
            Play.Mouse(600, 375);
            Play.Frames(game, 1);

            Assert.Equal(playing + 1, Playing(game).Count);
            Assert.Equal(new[] { sound + a, sound + b, sound + c }, LoadedSounds(game).Except(loaded));
        }

        [Fact]
        public void AnEntranceSetsTheLevelsMusic()
        {
            // The entrance's Music "forest" must become game.Music. The queued song's name carries
            // the music\ folder prefix.
            CursedGame game = Level(false, new EntranceInfo(0, 0) { Music = "forest" });

            Assert.Equal("forest", game.Music);
            Assert.Equal("music\\forest", MediaPlayer.Queue.ActiveSong.Name);
        }
    }
}
