/*
 * Drives the game through the Play helper and checks its collision, sight and activity rules.
 * Level starts a game, loads "new", hands the given gob infos plus a ground floor and a player
 * druid to IncomingLoadGobInfos, and runs two frames before the test begins. Tests then hold keys
 * with Play.Keys, step more frames and assert on the druid's location, each gob's TouchedGobs and
 * SeenMobs, the game's bounds and tile queries, and whether far mobs are Active. The last test
 * builds Rect shapes with no game at all.
 */
using System.Collections.Generic;
using System.Linq;
using Cursed.geom;
using Cursed.gob;
using Cursed.gob.mob;
using Cursed.gob.mob.kob;
using Cursed.gob.tile;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Cursed.Tests
{
    public class CollisionTests
    {
        /// <summary>Loads these gobs on a floor from (-3,-2) to (8,2), with the player druid at the origin.</summary>
        static CursedGame Level(params GobInfo[] infos)
        {
            CursedGame game = Play.Start();
            Play.Load(game, "new");
            List<GobInfo> all = new List<GobInfo>(infos);
            // Twelve columns by five rows make 60 ground tiles, so a gob placed within x -3..8 and
            // y -2..2 has a tile under it; (7,7), (20,0) and (40,0) lie off the floor.
            for (int x = -3; x <= 8; x++)
                for (int y = -2; y <= 2; y++)
                    all.Add(new GroundInfo(x, y));
            all.Add(new DruidInfo { IsPlayer = true });
            game.IncomingLoadGobInfos = all;
            Play.Frames(game, 2);
            return game;
        }

        static ObstructionInfo Rock(float x, float y)
        {
            return new ObstructionInfo { Loc = new Vector2(x, y), Label = "rock" };
        }

        [Fact]
        public void PlayerWalksWithWasdUntilAWallStopsIt()
        {
            CursedGame game = Level(new WallInfo(4, 0));
            Druid druid = game.DruidPlayer;

            Play.Keys(Keys.D);
            Play.Frames(game, 40);
            // Forty frames are enough to reach the wall, and the range pins where the druid stops:
            // between 2.95 and 3.01, just short of the wall tile at x = 4.
            Assert.InRange(druid.GobInfo.Loc.X, 2.95f, 3.01f);

            Play.Keys(Keys.W, Keys.A);
            Play.Frames(game, 10);
            // W and A together move the druid back left and up at once: X falls below 2.8 while Y
            // rises past 0.2, so W increases Y.
            Assert.True(druid.GobInfo.Loc.X < 2.8f && druid.GobInfo.Loc.Y > 0.2f, druid.GobInfo.Loc.ToString());
        }

        [Fact]
        public void MobsThatMeetTouchEachOtherUntilTheyPart()
        {
            CursedGame game = Level(Rock(2, 0));
            Druid druid = game.DruidPlayer;
            Gob rock = game.GetFirstLabeledGob("rock");
            Assert.DoesNotContain(rock, druid.TouchedGobs);

            Play.Keys(Keys.D);
            Play.Frames(game, 20);
            // Touch is recorded on both sides, with each gob listing the other.
            Assert.Contains(rock, druid.TouchedGobs);
            Assert.Contains(druid, rock.TouchedGobs);

            Play.Keys(Keys.A);
            Play.Frames(game, 10);
            // Ten frames walking left are enough to part them, and both lists drop the other.
            Assert.DoesNotContain(rock, druid.TouchedGobs);
            Assert.DoesNotContain(druid, rock.TouchedGobs);
        }

        [Fact]
        public void AGobWithAViewRangeSeesTheMobsWithinIt()
        {
            CursedGame game = Level(Rock(7, 7), new ObstructionInfo { Loc = new Vector2(8, 8) });
            Play.Frames(game, 5);

            // The rock at (7,7) is seen and the unlabeled obstruction at (8,8) is not, so the edge
            // of the druid's view lies between those two points; the druid does not count itself
            // as seen.
            Assert.DoesNotContain(game.DruidPlayer, game.DruidPlayer.SeenMobs);
            Assert.Equal(new[] { new Vector2(7, 7) },
                game.DruidPlayer.SeenMobs.OfType<Obstruction>().Select(m => m.GobInfo.Loc));
        }

        [Fact]
        public void PairsTheFilterRejectsMakeNoContact()
        {
            CursedGame game = Level(new TriggerZoneInfo { Loc = new Vector2(2, 0) });
            Druid druid = game.DruidPlayer;

            Play.Keys(Keys.D);
            Play.Frames(game, 20);
            Assert.Contains(druid.TouchedGobs, g => g is TriggerZone);

            Play.Frames(game, 20);
            // Twenty more frames carry the druid past x = 3.5, through the zone at x = 2, so the
            // zone is touched but does not block.
            Assert.True(druid.GobInfo.Loc.X > 3.5f, druid.GobInfo.Loc.ToString());
            Assert.NotEmpty(game.Gobs.OfType<LifeBar>());
            // Life bars exist in the game, but they touch nothing and the druid never touches
            // them.
            Assert.All(game.Gobs.OfType<LifeBar>(), bar => Assert.Empty(bar.TouchedGobs));
            Assert.DoesNotContain(druid.TouchedGobs, g => g is LifeBar);
        }

        [Fact]
        public void BoundsQueriesReturnWhatLiesThere()
        {
            CursedGame game = Level(new WallInfo(4, 0), Rock(2, 1));
            Gob rock = game.GetFirstLabeledGob("rock");
            Bounds around = new Bounds(new Vector2(2, 1), 0.4f, 0.4f);

            ICollection<Gob> gobs = game.GobsInBounds(around);
            // A count of two means only the rock and the ground tile under it at (2,1) fall in
            // this box, not the wall or any neighbouring tile.
            Assert.Equal(2, gobs.Count);
            Assert.Contains(rock, gobs);
            Assert.Contains(gobs, g => g is Ground && ((Ground)g).X == 2 && ((Ground)g).Y == 1);
            // Mob queries leave out tiles, so only the rock remains.
            Assert.Equal(new Gob[] { rock }, game.MobsInBounds(around));
            // The wall tile is placed over the floor, so (4,0) holds both; the names are sorted so
            // the assertion does not depend on the order TilesAt returns them in, and (20,0) lies
            // off the floor.
            Assert.Equal(new[] { "Ground", "Wall" }, game.TilesAt(4, 0).Select(t => t.GetType().Name).OrderBy(n => n));
            Assert.Empty(game.TilesAt(20, 0));
        }

        [Fact]
        public void FarGobsGoInactiveAndComeBackWhenTheCameraNears()
        {
            CursedGame game = Level(Rock(40, 0));
            Mob rock = (Mob)game.GetFirstLabeledGob("rock");
            // At x = 40 the rock starts inactive and has no CollisionInfo.
            Assert.False(rock.Active);
            Assert.Null(rock.CollisionInfo);

            game.Camera.PushFocus(rock);
            // Pushing the rock as camera focus and stepping 62 frames makes it active and findable
            // by a bounds query; popping it and stepping again reverses both.
            Play.Frames(game, 62);
            Assert.True(rock.Active);
            Assert.Contains(rock, game.MobsInBounds(new Bounds(new Vector2(40, 0), 1, 1)));

            game.Camera.PopFocus(rock);
            Play.Frames(game, 62);
            Assert.False(rock.Active);
            Assert.Null(rock.CollisionInfo);
            Assert.DoesNotContain(rock, game.MobsInBounds(new Bounds(new Vector2(40, 0), 1, 1)));
        }

        [Fact]
        public void AShapelessMobNeverEntersTheCollider()
        {
            CursedGame game = Level(new MobInfo { Label = "ghost" });
            Gob ghost = game.GetFirstLabeledGob("ghost");

            Assert.False(ghost.Active);
            // A MobInfo given no shape stays inactive and gets no CollisionInfo.
            Assert.Null(ghost.CollisionInfo);
        }

        [Fact]
        public void AScaledBoxTouchesAcrossItsWholeScaledWidth()
        {
            CursedGame game = Level(new TriggerZoneInfo { Loc = new Vector2(1.2f, 0), Scale = 2 });
            Play.Frames(game, 2);

            // The zone's centre is at x = 1.2 and the druid is at the origin; the test expects
            // Scale = 2 to widen the zone's box far enough to reach the druid.
            Assert.Contains(game.DruidPlayer, game.Gobs.OfType<TriggerZone>().Single().TouchedGobs);
        }

        [Fact]
        public void ARectTurnedByRadiansIsBoundedByItsTurnedCorners()
        {
            Rect bar = new Rect(Vector2.Zero, 2, 0.2f);
            // A 2 by 0.2 rect moved to (5,0) and turned a quarter turn (π/2 radians) at scale 1
            // gets a bounding box of 0.2 wide and 2 high, checked to three decimal places.
            bar.setTransform(new Vector2(5, 0), (float)System.Math.PI / 2, 1);

            Assert.Equal(0.2f, bar.Bounds.Width, 3);
            Assert.Equal(2f, bar.Bounds.Height, 3);

            Rect turned = new Rect(Vector2.Zero, 2, 0.2f);
            // Setting Rotation alone gives the same turned bounds as setTransform.
            turned.Rotation = (float)System.Math.PI / 2;
            Assert.Equal(2f, turned.Bounds.Height, 3);
        }
    }
}
