/*
 * Checks how casts, the familiar, enemies, spawns and the Warren script respond to simulated
 * mouse, keyboard and gamepad input in the tutorial room. Tests add gobs with Add, step a set
 * number of frames, then compare positions, mana and health. ClickAt makes one press and release
 * at a world point. Stroke makes a short four-frame drag that starts from (-1, 1).
 */
using System.Collections.Generic;
using System.Linq;
using Cursed.gob;
using Cursed.gob.mob;
using Cursed.gob.mob.kob;
using Cursed.gob.tile;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Cursed.Tests
{
    public class InputTests
    {
        // Each test starts in the tutorial room: floor from -3 to 3 walled in, the player at the origin with its familiar.

        static T Add<T>(CursedGame game, GobInfo info) where T : Gob
        {
            // The cast to T throws if the info creates a gob of another type.
            Gob gob = info.Create(game);
            game.AddGob(gob);
            return (T)gob;
        }

        static void ClickAt(CursedGame game, Vector2 world, bool right)
        {
            // The button is held for one frame at the point, then released there. Two more frames
            // let whatever the release starts take effect.
            Play.MouseAt(game, world, !right, right);
            Play.Frames(game, 1);
            Play.MouseAt(game, world);
            Play.Frames(game, 2);
        }

        static void Stroke(CursedGame game, bool right, Vector2 way)
        {
            // Four held frames step half a unit along way from (-1, 1), and the release is 1.5
            // units along. With UnitX the points are x = -1, -0.5, 0 and 0.5, and the release is
            // at 0.5.
            for (int i = 0; i < 4; i++)
            {
                Play.MouseAt(game, new Vector2(-1, 1) + way * i * .5f, !right, right);
                Play.Frames(game, 1);
            }
            Play.MouseAt(game, new Vector2(-1, 1) + way * 1.5f);
            Play.Frames(game, 1);
        }

        static IEnumerable<string> Stickers(CursedGame game)
        {
            // The preset names of every Sticker gob, in the game's gob order.
            return game.Gobs.OfType<Sticker>().Select(s => s.GobInfo.Preset);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheLeftButtonCastsLifeAndTheRightButtonWoodAtTheMouse(bool right)
        {
            CursedGame game = Play.StartWith("Tutorial");
            Druid druid = game.DruidPlayer;
            float mana = druid.DruidInfo.CurrentMana;
            Vector2 target = new Vector2(2, 1);

            ClickAt(game, target, right);

            // A left click must leave a LifeBlob from the druid within 0.6 of the target. A right
            // click must leave a Wood whose Destination is that close. Either way mana must fall.
            Assert.Equal(!right, game.Gobs.OfType<LifeBlob>().Any(b => b.Source == druid && (b.GobInfo.Loc - target).Length() < .6f));
            Assert.Equal(right, game.Gobs.OfType<Wood>().Any(w => w.Source == druid && (w.WoodInfo.Destination - target).Length() < .6f));
            Assert.True(druid.DruidInfo.CurrentMana < mana);
        }

        [Theory]
        // Mana .4 is enough to cast but too little for Space's teleport.
        [InlineData(false, true, .4f)]
        [InlineData(true, true, .4f)]
        [InlineData(false, false, 0f)]
        public void NothingIsCastUnderSpaceOrWithoutMana(bool right, bool space, float mana)
        {
            CursedGame game = Play.StartWith("Tutorial");
            game.DruidPlayer.DruidInfo.CurrentMana = mana;
            if (space) Play.Keys(Keys.Space);

            // No LifeBurst or Wood may appear, and mana must not fall below its starting value.
            ClickAt(game, new Vector2(2, 1), right);

            Assert.DoesNotContain(game.Gobs, g => g is LifeBurst || g is Wood);
            Assert.True(game.DruidPlayer.DruidInfo.CurrentMana >= mana);
        }

        [Theory]
        [InlineData(false, 1f, true)]
        [InlineData(false, .4f, false)]
        [InlineData(true, 1f, true)]
        public void SpaceOrTheAButtonTeleportsTheFamiliarIfManaAllows(bool pad, float mana, bool teleports)
        {
            CursedGame game = Play.StartWith("Tutorial");
            Druid druid = game.DruidPlayer;
            Familiar familiar = druid.Familiar;
            // The familiar is first moved to (3, 3). A teleport shows as druid.Familiar becoming a
            // different object within 1 unit of the druid, with mana down by more than 0.5.
            familiar.GobInfo.Loc = new Vector2(3, 3);
            druid.DruidInfo.CurrentMana = mana;

            if (!pad) Play.Press(game, Keys.Space);
            else
            {
                // The pad case holds A for two frames instead of pressing Space.
                GamePad.SetState(new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, Buttons.A));
                Play.Frames(game, 2);
            }

            Assert.Equal(teleports, druid.Familiar != familiar);
            Assert.Equal(teleports, (druid.Familiar.GobInfo.Loc - druid.GobInfo.Loc).Length() < 1);
            Assert.Equal(teleports, druid.DruidInfo.CurrentMana < mana - .5f);
        }

        [Fact]
        public void TheLeftStickMovesTheDruid()
        {
            CursedGame game = Play.StartWith("Tutorial");
            // The left stick is held fully right for 20 frames. The druid must pass x 0.5 while y
            // stays 0 to one decimal place.
            GamePad.SetState(new GamePadState(new Vector2(1, 0), Vector2.Zero, 0, 0));

            Play.Frames(game, 20);

            Assert.True(game.DruidPlayer.GobInfo.Loc.X > .5f);
            Assert.Equal(0, game.DruidPlayer.GobInfo.Loc.Y, 1);
        }

        [Fact]
        public void AfterATriggerCastThePadPlayersManaComesBack()
        {
            CursedGame game = Play.StartWith("Tutorial");
            Druid druid = game.DruidPlayer;
            // The right trigger is held fully with the right stick at (0.2, 0) for ten frames,
            // then let go. Mana is measured one frame after release and must be higher 30 frames
            // later.
            GamePad.SetState(new GamePadState(Vector2.Zero, new Vector2(.2f, 0), 0, 1));
            Play.Frames(game, 10);
            GamePad.SetState(new GamePadState(Vector2.Zero, new Vector2(.2f, 0), 0, 0));
            Play.Frames(game, 1);
            float mana = druid.DruidInfo.CurrentMana;

            Play.Frames(game, 30);

            // The cast must have left a LifeBlob from the druid beyond x 0.5, in the right stick's
            // direction.
            Assert.Contains(game.Gobs, g => g is LifeBlob && ((LifeBlob)g).Source == druid && g.GobInfo.Loc.X > .5f);
            Assert.True(druid.DruidInfo.CurrentMana > mana);
        }

        [Fact]
        public void ARightwardStrokeDismissesTheFamiliarWithTheRightButtonAndSummonsWithTheLeft()
        {
            CursedGame game = Play.StartWith("Tutorial");
            Druid druid = game.DruidPlayer;

            // A rightward right-button stroke must leave no familiar anywhere after 30 frames. A
            // rightward left-button stroke then brings one back into Gobs within a frame.
            Stroke(game, true, Vector2.UnitX);
            Play.Frames(game, 30);
            Assert.Null(druid.Familiar);
            Assert.DoesNotContain(game.Gobs, g => g is Familiar);

            Stroke(game, false, Vector2.UnitX);
            Play.Frames(game, 1);
            Assert.Contains(druid.Familiar, game.Gobs);
        }

        [Theory]
        [InlineData(-1, 0)]
        public void OnlyARightwardStrokeDismissesTheFamiliar(float x, float y)
        {
            CursedGame game = Play.StartWith("Tutorial");
            Familiar familiar = game.DruidPlayer.Familiar;

            // A leftward right-button stroke must keep the very same familiar object.
            Stroke(game, true, new Vector2(x, y));

            Assert.Same(familiar, game.DruidPlayer.Familiar);
        }

        [Fact]
        public void AFamiliarChooserClickedWithNoPlayerDoesNothing()
        {
            CursedGame game = Play.Start();
            Play.Load(game, "new");
            // The chooser sits at the camera position and is clicked there. With no player, no
            // druid may be created.
            Add<FamiliarChooser>(game, new FamiliarChooserInfo { Loc = game.Camera.Position });

            ClickAt(game, game.Camera.Position, false);

            Assert.Null(game.DruidPlayer);
        }

        [Fact]
        public void TheFamiliarGoesAfterCastLife()
        {
            CursedGame game = Play.StartWith("Tutorial");
            Vector2 life = new Vector2(2.5f, 2.5f);

            // Life is cast at (2.5, 2.5). After 45 frames the familiar must be within 1 unit of
            // it.
            ClickAt(game, life, false);
            Play.Frames(game, 45);

            Assert.True((game.DruidPlayer.Familiar.GobInfo.Loc - life).Length() < 1);
        }

        [Theory]
        [InlineData(2f, true)]
        [InlineData(0f, false)]
        public void TheFamiliarBitesOnlyADemonBroughtToLife(float energy, bool bitten)
        {
            CursedGame game = Play.StartWith("Tutorial");
            // ViewRange 0 is set on the demon. Only the demon with Energy 2 must lose health
            // within 60 frames.
            Demon demon = Add<Demon>(game, new DemonInfo { Loc = new Vector2(2.5f, -2.5f), Energy = energy, ViewRange = 0 });

            Play.Frames(game, 60);

            Assert.Equal(bitten, demon.KobInfo.CurrentHealth < demon.KobInfo.MaxHealth);
        }

        [Theory]
        [InlineData(0f, true)]
        [InlineData(3f, false)]
        public void ADemonClosesInOnADruidItSeesAndHurtsIt(float xy, bool sees)
        {
            CursedGame game = Play.StartWith("Tutorial");
            Druid druid = game.DruidPlayer;
            // In a corner, so a demon in the far corner sees neither the druid nor its familiar.
            druid.GobInfo.Loc = druid.Familiar.GobInfo.Loc = new Vector2(-3, -3);
            // A demon at (0, 0) must close to within 1.5 of the druid, move more than 0.5 from its
            // start and hurt it. One at (3, 3) must do none of these.
            Demon demon = Add<Demon>(game, new DemonInfo { Loc = new Vector2(xy, xy) });

            Play.Frames(game, 120);

            Assert.Equal(sees, (demon.GobInfo.Loc - druid.GobInfo.Loc).Length() < 1.5f);
            Assert.Equal(sees, (demon.GobInfo.Loc - new Vector2(xy, xy)).Length() > .5f);
            Assert.Equal(sees, druid.DruidInfo.CurrentHealth < druid.DruidInfo.MaxHealth);
        }

        [Fact]
        public void ACraniumRatClosesInOnADruidThatAnotherRatSees()
        {
            CursedGame game = Play.StartWith("Tutorial");
            Druid druid = game.DruidPlayer;
            druid.GobInfo.Loc = druid.Familiar.GobInfo.Loc = new Vector2(-3, -3);
            // The near rat sees the druid. The far rat at (1, 1) must end within 5 units of it.
            Add<CraniumRat>(game, new CraniumRatInfo { Loc = new Vector2(-2, -2) });
            // Out of sight of the druid, in sight of the other rat.
            CraniumRat far = Add<CraniumRat>(game, new CraniumRatInfo { Loc = new Vector2(1, 1) });

            Play.Frames(game, 60);

            Assert.True((far.GobInfo.Loc - druid.GobInfo.Loc).Length() < 5);
        }

        [Theory]
        [InlineData(0f, 1f, true, false)]
        [InlineData(5f, 1f, false, true)]
        [InlineData(0f, 0f, false, false)]
        public void AnEvilDruidCastsLifeAtThePlayerOrWoodAtItsFamiliarIfItHasMana(float playerEnergy, float mana, bool life, bool wood)
        {
            // Player energy 0 with mana 1 must bring life at the player, and energy 5 must bring
            // wood at the familiar. Mana 0 brings neither. The loop stops early once any LifeBurst
            // or Wood exists.
            CursedGame game = Play.StartWith("Tutorial");
            game.DruidPlayer.KobInfo.Energy = playerEnergy;
            Druid evil = Add<Druid>(game, new DruidInfo { Loc = new Vector2(2, 2), CurrentMana = mana });

            for (int i = 0; i < 30 && !game.Gobs.Any(g => g is LifeBurst || g is Wood); i++)
                Play.Frames(game, 1);

            Assert.Equal(life, game.Gobs.OfType<LifeBlob>().Any(b => b.Source == evil));
            Assert.Equal(wood, game.Gobs.OfType<Wood>().Any(w => w.Source == evil));
        }

        [Fact]
        public void AnEvilDruidThatSpentItsManaRestsAndCastsAgain()
        {
            CursedGame game = Play.StartWith("Tutorial");
            Druid evil = Add<Druid>(game, new DruidInfo { Loc = new Vector2(2.5f, 2.5f) });
            Play.Frames(game, 1);
            evil.DruidInfo.CurrentMana = .05f;
            bool spent = false, castAgain = false;
            float mana = evil.DruidInfo.CurrentMana;

            for (int i = 0; i < 400 && !castAgain; i++)
            {
                // Player energy is zeroed every frame, so there is always a target to cast at.
                // castAgain is computed before spent is updated, so only a drop in a later frame
                // than the one that first took mana under 0.02 counts.
                game.DruidPlayer.KobInfo.Energy = 0;
                Play.Frames(game, 1);
                castAgain = spent && evil.DruidInfo.CurrentMana < mana;
                spent |= evil.DruidInfo.CurrentMana < .02f;
                mana = evil.DruidInfo.CurrentMana;
            }

            Assert.True(castAgain);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ATriggeredSpawnAddsOneDemon(bool demonSpawn)
        {
            CursedGame game = Play.StartWith("Tutorial");
            // Either spawn kind is labelled "pit". The checks use the exact type Demon, so
            // subclasses do not count. No Demon may appear until a trigger zone with the same
            // label exists, and then exactly one.
            SpawnInfo spawn = demonSpawn ? new DemonSpawnInfo(2, 2) { InfoPreset = "" } : new SpawnInfo(2, 2);
            spawn.Label = "pit";
            Add<Spawn>(game, spawn);
            Play.Frames(game, 10);
            Assert.DoesNotContain(game.Gobs, g => g.GetType() == typeof(Demon));

            Add<TriggerZone>(game, new TriggerZoneInfo { Label = "pit" });
            Play.Frames(game, 60);

            Assert.Single(game.Gobs, g => g.GetType() == typeof(Demon));
        }

        [Theory]
        [InlineData(0, null, "Can you cast your entangling spell?")]
        [InlineData(2, "mainEntrance", "Evil spirits, all this blood...and now this!")]
        [InlineData(3, "wrongway", "RUN!")]
        public void AWarrenSaysWhatTheScriptItsInfoPicksSays(int which, string zone, string line)
        {
            CursedGame game = Play.StartWith("Tutorial");
            // All eight zones sit at (-3, -3) except the one named by zone, which shares (2, 0)
            // with the Warren. The expected line must be one of the semicolon-separated parts of
            // the single DialogMob's text.
            foreach (string label in new[] { "seemonster", "hidecloset", "level2", "doorRoom", "mainEntrance", "level3", "level3exit", "wrongway" })
                Add<TriggerZone>(game, new TriggerZoneInfo { Label = label, Loc = label == zone ? new Vector2(2, 0) : new Vector2(-3, -3) });
            Add<Warren>(game, new WarrenInfo { Which = which, Loc = new Vector2(2, 0) });

            Play.Frames(game, 5);

            Assert.Contains(line, game.Gobs.OfType<DialogMob>().Single().DialogMobInfo.Line.Text.Split(';'));
        }

        [Fact]
        public void WarrenZeroShowsEachStickerUntilItsLessonIsDone()
        {
            CursedGame game = Play.StartWith("Tutorial");
            // Without a familiar, so the summon lesson waits; then until the stroke's wood is gone.
            Stroke(game, true, Vector2.UnitX);
            Play.Frames(game, 100);
            Add<TriggerZone>(game, new TriggerZoneInfo { Label = "seemonster", Loc = new Vector2(2, 0) });
            Add<TriggerZone>(game, new TriggerZoneInfo { Label = "hidecloset", Loc = new Vector2(2, 0) });
            Add<Warren>(game, new WarrenInfo { Loc = new Vector2(2, 0) });

            // After 1000 frames only CastWood must show, and a right click at (2, 0) clears it.
            // Each following lesson shows its sticker 700 frames later: a left stroke clears
            // SummonInstructions, then AttackInstructions appears.
            Play.Frames(game, 1000);
            Assert.Equal(new[] { "CastWood" }, Stickers(game));
            ClickAt(game, new Vector2(2, 0), true);
            Play.Frames(game, 5);
            Assert.Empty(Stickers(game));

            Play.Frames(game, 700);
            Assert.Equal(new[] { "SummonInstructions" }, Stickers(game));
            Stroke(game, false, Vector2.UnitX);
            Play.Frames(game, 5);
            Assert.Empty(Stickers(game));

            Play.Frames(game, 700);
            Assert.Equal(new[] { "AttackInstructions" }, Stickers(game));
        }
    }
}
