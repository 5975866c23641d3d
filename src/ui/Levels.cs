/*
 * Builds levels as flat lists of gob settings placed in tile coordinates. InfoTest0 is a walled 9
 * by 9 room. InfoTest1 is a longer course of rooms, halls and tunnels, with doors tied to foot
 * switches by shared labels, plus demons, rats and a boss. StartScreen holds only a UI familiar.
 * Both test levels include a UINewGameTileInfo whose Level is StartScreen.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using Cursed.gob;
using Cursed.gob.mob.kob;
using Cursed.gob.tile;

namespace Cursed.ui
{
    public class Levels
    {
        #region Tutorial/Testing Levels
        /// <summary>
        /// Builds Test0, returns its GobInfos.
        /// </summary>
        /// <returns></returns>
        public static List<GobInfo> InfoTest0()
        {
            var infos = new List<GobInfo>();

            var druid = new DruidInfo();
            druid.Loc = new Vector2(3, 3);
            druid.IsPlayer = false;
            infos.Add(druid);

            // Ground covers x and y from -4 to 4, and each column adds walls at y -5 and y 5. For
            // x = 0 that gives ground from (-4,-4) to (-4,4) plus walls at (-4,-5) and (-4,5).
            for (int x = 0; x < 9; x++)
            {
                for (int y = 0; y < 9; y++)
                {
                    infos.Add(new GroundInfo(x - 4, y - 4));
                }
                infos.Add(new WallInfo(x - 4, -4 - 1));
                infos.Add(new WallInfo(x - 4, 4 + 1));
            }

            // y runs from -1 to 9, so y - 4 spans -5 to 5 and the side walls at x -5 and 5 also
            // fill the four corners.
            for (int y = -1; y < 9 + 1; y++)
            {
                infos.Add(new WallInfo(-4 - 1, y - 4));
                infos.Add(new WallInfo(4 + 1, y - 4));
            }

            // The door and its switch sit in adjacent cells near the (-4,-4) corner. The exit tile
            // on that corner leads back to the start screen.
            infos.Add(new DoorInfo(-3, -3));
            infos.Add(new FootSwitchInfo(-3, -2));
            UINewGameTileInfo exitTile = new UINewGameTileInfo(-4, -4);
            exitTile.Level = "StartScreen";
            infos.Add(exitTile);

            return infos;
        }

        /// <summary>
        /// Builds Test1, returns its GobInfos.
        /// </summary>
        /// <returns></returns>
        public static List<GobInfo> InfoTest1()
        {
            var infos = new List<GobInfo>();

            // add entrance
            EntranceInfo entrance = new EntranceInfo(0, -2);
            entrance.Label = "start";
            infos.Add(entrance);

            // start area
            for (int x = -3; x <= 3; x++)
            {
                for (int y = -3; y <= 3; y++)
                {
                    infos.Add(new GroundInfo(x, y));
                }
            }
            // The sides are walled at x -4 and 4. The row at y 4 stays open from x -2 to 2, and
            // the first hall's walls at x -2 and 2 close the edges of that gap.
            for (int y = -3; y <= 3; y++)
            {
                infos.Add(new WallInfo(-4, y));
                infos.Add(new WallInfo(4, y));
            }
            for (int x = -4; x <= 4; x++)
            {
                infos.Add(new WallInfo(x, -4));
                if (x < -2 || x > 2)
                    infos.Add(new WallInfo(x, 4));
            }

            // first shooting hall
            for (int y = 4; y < 4 + 6; y++)
            {
                infos.Add(new WallInfo(-2, y));
                infos.Add(new WallInfo(2, y));
                for (int x = -1; x <= 1; x++)
                {
                    infos.Add(new GroundInfo(x, y));
                }
            }
            // From y 10 to 12 the hall widens to x 2 and has no east wall, so it opens into the
            // second hall.
            for (int y = 10; y < 10 + 3; y++)
            {
                infos.Add(new WallInfo(-2, y));
                for (int x = -1; x <= 2; x++)
                {
                    infos.Add(new GroundInfo(x, y));
                }
            }
            // Row y 13 is wall except at x 0, which is ground under door1.
            for (int x = -2; x <= 2; x++)
            {
                if(x == 0) infos.Add(new GroundInfo(x, 13));
                else infos.Add(new WallInfo(x, 13));
            }

            // second shooting hall
            for (int y = 9; y <= 13; y++)
            {
                // Column x 2 is ground throughout. Column x 3 is wall except at y 11, the cell of
                // door2 leading into the chase area.
                for (int x = 2; x < 4; x++)
                {
                    if(y == 11 || x == 2) infos.Add(new GroundInfo(x, y));
                    else infos.Add(new WallInfo(x, y));
                }
            }

            infos.Add(new WallInfo(4, 13));

            // access tunnel to third shooting hall
            for (int y = 14; y <= 16; y++)
                for (int x = -1; x <= 1; x++)
                    infos.Add(new GroundInfo(x, y));
            for (int y = 14; y <= 17; y++)
            {
                infos.Add(new WallInfo(-2, y));
                infos.Add(new WallInfo(2, y));
            }
            // Closes the tunnel at y 17, below the small demons placed at y 16.
            for (int x = -2; x <= 2; x++)
                infos.Add(new WallInfo(x, 17));

            //// chase area
            // central area
            for (int x = 3; x <= 12; x++)
                for (int y = 10; y <= 12; y++)
                    infos.Add(new GroundInfo(x, y));
            // south area

            for (int x = 6; x <= 12; x++)
                for (int y = 13; y <= 18; y++)
                    infos.Add(new GroundInfo(x, y));

            for (int x = 3; x <= 13; x++)
                infos.Add(new WallInfo(x, 9));

            // south wall
            for (int y = 10; y <= 19; y++)
            {
                // y 13 is skipped on this east wall to leave room for door3 at (13,13).
                if(y != 13) infos.Add(new WallInfo(13, y));
            }
            for (int x = 6; x <= 12; x++)
            {
                infos.Add(new WallInfo(x, 19));
            }
            for (int y = 13; y <= 19; y++)
            {
                infos.Add(new WallInfo(5, y));
            }

            //// second zigzag tunnel

            // first horizontal


            for (int x = 14; x <= 24; x++)
            {
                for (int y = 7; y < 22; y++)
                    infos.Add(new GroundInfo(x, y));
                infos.Add(new WallInfo(x, 6));
                infos.Add(new WallInfo(x, 22));
            }
            // x 13 and x 25 stay open from y 12 to 14. The earlier east wall still covers (13,12)
            // and (13,14), so from the chase area the only opening is door3.
            for (int y = 6; y <= 22; y++)
            {
                if (y < 12 || y > 14)
                {
                    infos.Add(new WallInfo(25, y));
                    infos.Add(new WallInfo(13, y));
                }
            }
            // A corridor three cells wide running from x 25 to 34, capped by the wall at x 35.
            for (int x = 25; x < 35; x++)
            {
                infos.Add(new WallInfo(x, 11));
                infos.Add(new WallInfo(x, 15));
                for (int y = 12; y <= 14; y++)
                {
                    infos.Add(new GroundInfo(x, y));
                }
            }
            for (int y = 11; y <= 15; y++)
                infos.Add(new WallInfo(35, y));

            // Two 3 by 2 wall blocks stand inside the room, at y 10–11 and at y 15–16.
            for (int x = 18; x <= 20; x++)
            {
                for (int y = 15; y <= 16; y++)
                {
                    infos.Add(new WallInfo(x, y));
                }
                for (int y = 10; y <= 11; y++)
                {
                    infos.Add(new WallInfo(x, y));
                }
            }

            // door to frog area
            FootSwitchInfo footSwitch = new FootSwitchInfo(0, 14);
            footSwitch.Label = "door1";
            infos.Add(footSwitch);
            DoorInfo door = new DoorInfo(0, 13);
            door.Label = "door1";
            infos.Add(door);

            // door to chase area
            door = new DoorInfo(3, 11);
            door.Label = "door2";
            infos.Add(door);
            footSwitch = new FootSwitchInfo(-1, 11);
            footSwitch.Label = "door2";
            infos.Add(footSwitch);
            footSwitch = new FootSwitchInfo(4, 11);
            footSwitch.Label = "door2";
            infos.Add(footSwitch);
            // final door
            door = new DoorInfo(13, 13);
            door.Label = "door3";
            infos.Add(door);
            // door3's cell also gets ground, since no other loop places ground at (13,13).
            infos.Add(new GroundInfo(13, 13));
            footSwitch = new FootSwitchInfo(12, 13);
            footSwitch.Label = "door3";
            infos.Add(footSwitch);

            ////demons
            var demon = new DemonInfo();
            demon.Loc = new Vector2(0, 16 - 8);
            infos.Add(demon);
            demon = new DemonInfo();
            demon.Transparency = 0.2f;
            demon.Scale = 0.5f;
            demon.Loc = new Vector2(-1, 16);
            infos.Add(demon);
            demon = new DemonInfo();
            demon.Transparency = 0.1f;
            demon.Scale = 0.5f;
            demon.Loc = new Vector2(1, 16);
            infos.Add(demon);
            demon = new DemonInfo();
            demon.Transparency = 0.1f;
            demon.Scale = 0.5f;
            demon.Loc = new Vector2(0, 16);
            infos.Add(demon);
            for (int x = 6; x <= 12; x++)
            {
                for (int y = 15; y <= 17; y++)
                {
                    demon = new CraniumRatInfo();
                    demon.Loc = new Vector2(x, y);
                    infos.Add(demon);
                }
            }

            // boss
            demon = new DemonInfo();
            demon.MaxHealth = 5;
            demon.CurrentHealth = 5;
            demon.Scale = 2;
            demon.Thrust = 8;
            demon.StrengthFactor = 2;
            demon.ViewRange = 12;
            demon.LungeDuration = 1;
            demon.LungeFactor = 4;
            demon.Loc = new Vector2(33, 13);
            infos.Add(demon);

            UINewGameTileInfo exitTile = new UINewGameTileInfo(33, 13);
            exitTile.Level = "StartScreen";
            infos.Add(exitTile);
            //// end
            return infos;
        }

        /// <summary>
        /// Contains only the UI familiar at the origin, with no tiles.
        /// </summary>
        public static List<GobInfo> StartScreen()
        {
            var infos = new List<GobInfo>();

            var familiar = new UIFamiliarInfo();
            familiar.Loc = new Vector2(0, 0);
            infos.Add(familiar);

            return infos;
        }
        #endregion
    }
}
