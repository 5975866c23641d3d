/*
 * Steers a mover toward a target gob across the tile grid, using a search that grows outward from
 * the target. The first From call, and any call after the target's rounded tile changes, rebuilds
 * the blocked-cell grids from the game's tiles and seeds the fringe with the target's tile.
 * Otherwise the fringe, costs and directions from earlier calls are kept and the search resumes
 * where it stopped. Each step expands the cell that sorts first by cost plus straight distance to
 * the mover's start. Each reached cell stores a unit step toward the cell it came from, and From
 * blends the steps stored around its start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Cursed.gob;
using Cursed.gob.mob;
using Cursed.gob.tile;

namespace Cursed.input.ai
{
    //This is the path finding algorithm behind the ai;
    //you are completely free to make AI objects that don't use it, or to alter it as needed.

    //This actually finds the next step an object should take to get to it's target.

    public struct TC
    {
        private int x, y;

        public TC(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public TC(Vector2 loc)
        {
            // Rounds to the nearest tile: 2.5 gives 3, 1.49 gives 1 and -0.5 gives 0.
            x = (int)Math.Floor(loc.X + 0.5f);
            y = (int)Math.Floor(loc.Y + 0.5f);
        }

        public Vector2 Vector2
        {
            get { return new Vector2(x,  y); }
            set
            {
                x = (int)Math.Floor(value.X + 0.5f);
                y = (int)Math.Floor(value.Y + 0.5f);
            }
        }

        public int X
        {
            get { return x; }
            set { x = value; }
        }

        public int Y
        {
            get { return y; }
            set { y = value; }
        }

        public bool Equals(TC second)
        {
            return x == second.x && y == second.y;
        }

        /// <summary>
        /// The eight surrounding tiles: three at y+1, three at y-1, then left and right.
        /// </summary>
        public List<TC> Neighbors
        {
            get
            {
                List<TC> ans = new List<TC>();
                ans.Add(new TC(x-1, y+1));
                ans.Add(new TC(x, y+1));
                ans.Add(new TC(x+1, y+1));
                ans.Add(new TC(x-1, y-1));
                ans.Add(new TC(x, y-1));
                ans.Add(new TC(x+1, y-1));
                ans.Add(new TC(x-1, y));
                ans.Add(new TC(x+1, y));
                return ans;
            }
        }

        public override string ToString()
        {
            return "TC(" + x + "," + y + ")";
        }
    }

    public class FindMe : IComparer<TC>
    {
        private Gob me;
        /// <summary>
        /// Mover size in tiles. A value above 1 widens the blocked grid.
        /// </summary>
        private int width;
        private bool flying;
        private bool aquaphobic;

        private int minX;
        private int minY;
        private bool[,] walls;
        private bool[,] closedDoors;
        private bool[,] visited;
        private float[,] costs;
        /// <summary>
        /// Per-cell unit step toward the neighbor one move closer to the goal. It is zero at the
        /// goal and in cells not yet reached since the last rebuild.
        /// </summary>
        private Vector2[,] directions;

        private TC goal;
        private List<TC> fringe;

        private Vector2 start;

        public FindMe(Gob me, int width, bool flying, bool aquaphobic)
        {
            this.me = me;
            this.width = width;
            this.flying = flying;
            this.aquaphobic = aquaphobic;
            // Starts with an unreachable goal so that the first From call always rebuilds.
            goal = new TC(int.MaxValue, int.MaxValue);
        }

        private void updateWalls()
        {
            CursedGame.TheGame.Profiler.Start("FindMe.updateWalls");
            CursedGame game = me.CursedGame;

            minX = int.MaxValue;
            minY = int.MaxValue;
            int maxX = -int.MaxValue;
            int maxY = -int.MaxValue;
            // The grids span the bounding box of all tile coordinates. minX and minY are the
            // offset from a tile coordinate to an array index.
            foreach (Tile tile in game.Tiles)
            {
                minX = Math.Min(minX, tile.TileInfo.X);
                minY = Math.Min(minY, tile.TileInfo.Y);
                maxX = Math.Max(maxX, tile.TileInfo.X);
                maxY = Math.Max(maxY, tile.TileInfo.Y);
            }
            int gridWidth = maxX - minX + 1;
            int gridHeight = maxY - minY + 1;

            walls = new bool[gridWidth, gridHeight];
            closedDoors = new bool[gridWidth, gridHeight];
            visited = new bool[gridWidth, gridHeight];
            costs = new float[gridWidth, gridHeight];
            directions = new Vector2[gridWidth, gridHeight];

            foreach (Tile tile in game.Tiles)
            {
                int xTC = tile.TileInfo.X - minX;
                int yTC = tile.TileInfo.Y - minY;
                // Water blocks aquaphobic movers, and deep water blocks any mover that cannot fly.
                if (tile is AquaWall)
                {
                    if (aquaphobic || (((AquaWall)tile).Water.WaterInfo.Deep && !flying))
                        walls[xTC, yTC] = true;
                }
                // Ordinary walls block every mover except fliers over short walls. Doors are
                // handled only below.
                if (tile is Wall && !(tile is Door) && !(tile is AquaWall))
                    if (!flying || !((Wall)tile).WallInfo.IsShort)
                        walls[xTC, yTC] = true;
                if (tile is Door && !((Door)tile).DoorInfo.Open)
                {
                    closedDoors[xTC, yTC] = true;
                    walls[xTC, yTC] = true;
                }
            }

            // For wide movers, a cell is also blocked when, for some ring distance i below width,
            // walls lie on both opposite sides of the square of that size around it. Example: with
            // width 2, walls directly above and below a cell block it. Wall reads the old grid
            // here, because walls is replaced only after the loop, and cells beyond the grid count
            // as walls.
            if (this.width > 1)
            {
                bool[,] wider = new bool[gridWidth, gridHeight];
                for (int x = 0; x < gridWidth; x++)
                    for (int y = 0; y < gridHeight; y++)
                    {
                        TC tc = new TC(x + minX, y + minY);
                        wider[tc.X - minX, tc.Y - minY] = Wall(tc);

                        for (int i = 1; i < this.width && !wider[tc.X - minX, tc.Y - minY]; ++i)
                        {
                            bool up = false;
                            for (int j = -i; j <= i; ++j)
                                up |= Wall(new TC(x + minX + j, y + minY + i));
                            bool down = false;
                            for (int j = -i; j <= i; ++j)
                                down |= Wall(new TC(x + minX + j, y + minY - i));
                            bool left = false;
                            for (int j = -i; j <= i; ++j)
                                left |= Wall(new TC(x + minX - i, y + minY + j));
                            bool right = false;
                            for (int j = -i; j <= i; ++j)
                                right |= Wall(new TC(x + minX + i, y + minY + j));
                            if ((up && down) || (left && right))
                                wider[tc.X - minX, tc.Y - minY] = true;
                        }
                    }
                walls = wider;
            }

            // Restarts the search from the goal at cost zero. The goal is marked visited, so its
            // neighbors never add it back.
            goal = new TC(me.GobInfo.Loc);
            fringe = new List<TC>();
            fringe.Add(goal);
            Visit(goal);
            SetCost(goal, 0);
            SetDirection(goal, Vector2.Zero);
            CursedGame.TheGame.Profiler.Stop("FindMe.updateWalls");
        }

        /// <summary>
        /// The accessors below share one range check against the grid size. Outside the grid, a
        /// cell counts as visited and walled with infinite cost and no closed door. The setters do
        /// nothing there, and Direction points straight at the goal.
        /// </summary>
        private bool Visited(TC tc)
        {
            if (tc.X < minX || tc.Y < minY || tc.X >= minX + visited.GetLength(0) || tc.Y >= minY + visited.GetLength(1))
                return true;
            return visited[tc.X - minX, tc.Y - minY];
        }

        private bool Wall(TC tc)
        {
            if (tc.X < minX || tc.Y < minY || tc.X >= minX + visited.GetLength(0) || tc.Y >= minY + visited.GetLength(1))
                return true;
            if (walls[tc.X - minX, tc.Y - minY])
                return true;
            return false;
        }

        private bool ClosedDoor(TC tc)
        {
            if (tc.X < minX || tc.Y < minY || tc.X >= minX + visited.GetLength(0) || tc.Y >= minY + visited.GetLength(1))
                return false;
            if (closedDoors[tc.X - minX, tc.Y - minY])
                return true;
            return false;
        }

        private void Visit(TC tc)
        {
            if (tc.X < minX || tc.Y < minY || tc.X >= minX + visited.GetLength(0) || tc.Y >= minY + visited.GetLength(1))
                return;
            visited[tc.X - minX, tc.Y - minY] = true;
        }

        private Vector2 Direction(TC tc)
        {
            if (tc.X < minX || tc.Y < minY || tc.X >= minX + visited.GetLength(0) || tc.Y >= minY + visited.GetLength(1))
                return goal.Vector2 - tc.Vector2;
            return directions[tc.X - minX, tc.Y - minY];
        }

        private float Cost(TC tc)
        {
            if (tc.X < minX || tc.Y < minY || tc.X >= minX + visited.GetLength(0) || tc.Y >= minY + visited.GetLength(1))
                return float.PositiveInfinity;
            return costs[tc.X - minX, tc.Y - minY];
        }

        private void SetDirection(TC tc, Vector2 dir)
        {
            if (tc.X < minX || tc.Y < minY || tc.X >= minX + visited.GetLength(0) || tc.Y >= minY + visited.GetLength(1))
                return;
            directions[tc.X - minX, tc.Y - minY] = dir;
        }

        private void SetCost(TC tc, float cost)
        {
            if (tc.X < minX || tc.Y < minY || tc.X >= minX + visited.GetLength(0) || tc.Y >= minY + visited.GetLength(1))
                return;
            costs[tc.X - minX, tc.Y - minY] = cost;
        }

        private bool Pop()
        {
            CursedGame.TheGame.Profiler.Start("FindMe.Pop");
            // Takes the first fringe entry, which is the cheapest because From sorts the fringe
            // just before calling.
            TC current = fringe[0];
            float cost = Cost(current);
            fringe.RemoveAt(0);
            Visit(current);
            // A walled cell, such as a goal inside a wall, is not expanded.
            if (Wall(current))
            {
                CursedGame.TheGame.Profiler.Stop("FindMe.Pop");
                return true;
            }
            foreach (TC next in current.Neighbors)
            {
                // step points from the neighbor back to current, toward the goal, and its
                // normalized form becomes the neighbor's stored direction.
                Vector2 step = current.Vector2 - next.Vector2;

                // Diagonal moves are refused when either orthogonal cell beside the corner is
                // walled, so paths do not cut corners.
                if (step.X != 0 && step.Y != 0)
                {
                    // verify no wall on crossing step
                    if (Wall(new TC(current.X, next.Y)) || Wall(new TC(next.X, current.Y)))
                        continue;
                }
                // A straight move costs 1 and a diagonal move costs about 1.414.
                float distance = step.Length();
                step.Normalize();
                float newCost = cost + distance;
                if (!Wall(next) && (!Visited(next) || Cost(next) > newCost))
                {
                    // update cost, direction and mark to be visited
                    Visit(next);
                    SetDirection(next, step);
                    SetCost(next, newCost);
                    fringe.Add(next);
                }
            }
            CursedGame.TheGame.Profiler.Stop("FindMe.Pop");
            return true;
        }

        public Vector2 From(Vector2 start, float range)
        {
            CursedGame.TheGame.Profiler.Start("FindMe.From");
            this.start = start;
            // Rebuilds only when the target's rounded tile has moved. Otherwise the earlier search
            // state is extended.
            if (!goal.Equals(new TC(me.GobInfo.Loc)))
                updateWalls();
            List<TC> starts = new List<TC>();
            // Collects the four integer tiles around start. For a start on whole numbers, some of
            // them coincide.
            starts.Add(new TC((int)Math.Floor(start.X), (int)Math.Floor(start.Y)));
            starts.Add(new TC((int)Math.Ceiling(start.X), (int)Math.Floor(start.Y)));
            starts.Add(new TC((int)Math.Floor(start.X), (int)Math.Ceiling(start.Y)));
            starts.Add(new TC((int)Math.Ceiling(start.X), (int)Math.Ceiling(start.Y)));
            int i = 0;
            CursedGame.TheGame.Profiler.Start("FindMe.From pops");
            // Stops once all four start tiles are reached, the fringe is empty, or
            // Const.MaxPathPops expansions have run in this call.
            while (fringe.Count > 0 && i < Const.MaxPathPops)
            {
                bool hit = true;
                foreach (TC tc in starts)
                {
                    hit &= Visited(tc);
                }
                if (hit)
                    break;
                CursedGame.TheGame.Profiler.Start("FindMe.From fringe sort");
                // Re-sorts the whole fringe before each expansion, using Compare.
                fringe.Sort(this);
                CursedGame.TheGame.Profiler.Stop("FindMe.From fringe sort");
                Pop();
                ++i;
            }
            CursedGame.TheGame.Profiler.Stop("FindMe.From pops");
            Vector2 dir = Vector2.Zero;
            foreach (TC tc in starts)
            {
                Vector2 newDir = Direction(tc);
                // Weights each corner's step by 1 minus its distance to start, and a corner 1 or
                // more away gets weight zero. Example: start (2.25,3) gives tile (2,3) twice at
                // weight 0.75 and tile (3,3) twice at weight 0.25.
                float weight = 1 - Math.Min(1, (tc.Vector2 - start).Length());
                dir += newDir * weight;
            }
            // With no usable steps, falls back to the straight line toward the target. The result
            // is normalized unless start is already on the target.
            if (dir == Vector2.Zero)
                dir = me.GobInfo.Loc - start;
            if (dir != Vector2.Zero)
                dir.Normalize();
            CursedGame.TheGame.Profiler.Stop("FindMe.From");
            return dir;
        }

        private float H(Vector2 loc)
        {
            return (loc - start).Length();
        }

        /// <summary>
        /// Orders fringe cells for Sort by cost so far plus straight distance to start. Cells
        /// outside the grid have infinite cost and sort last.
        /// </summary>
        public int Compare(TC x, TC y)
        {
            float costX = Cost(x) + H(x.Vector2);
            float costY = Cost(y) + H(y.Vector2);
            if (costX < costY) return -1;
            if (costY < costX) return 1;
            return 0;
        }
    }
}
