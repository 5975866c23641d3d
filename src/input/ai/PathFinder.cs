/*
 * Steers a mob toward Destination over a grid of whole-number cells by learning cell scores
 * through repeated greedy trial runs. Each GetDirection call runs the configured number of
 * trajectories of up to Depth steps from the start; each step moves to the lowest-scoring of the
 * nine surrounding cells, sometimes to a random one, and resets the cell it left to the best
 * neighbour's score plus the step length. Unvisited cells score as straight-line distance plus an
 * obstruction cost. The score table and danger points are cleared every ForgetThreshold calls,
 * dropping learned scores.
 */
using System;
using System.Collections.Generic;
using Cursed.gob.mob;
using Cursed.gob;
using Cursed.gob.tile;
using Cursed.geom;
using Microsoft.Xna.Framework;

namespace Cursed.input.ai
{
    public class PathFinder
    {

      

        /// <summary>
        /// Grid cell; rounding by Floor(v + 0.5) sends 2.5 to 3 and -2.5 to -2. Dictionary lookups
        /// use the default field-by-field struct equality, since only an Equals(TCoord) overload is
        /// declared.
        /// </summary>
        private struct TCoord
        {

           
            public TCoord(int x, int y)
            {
                this.x = x;
                this.y = y;
            }

            public TCoord(Vector2 loc)
            {
                x = (int)Math.Floor(loc.X + 0.5f);
                y = (int)Math.Floor(loc.Y + 0.5f);
            }

            public int x;
            public int y;

            public Vector2 Vector2
            {
                get { return new Vector2(x,y); }
                set { 
                    this.x = (int) Math.Floor(value.X + 0.5f);
                    this.y = (int)Math.Floor(value.Y + 0.5f);
                
                }
            }

            public bool Equals(TCoord second)
            {
                return x == second.x && y == second.y;
            }

        }

        private CursedGame game;
        /// <summary>
        /// Chance per step of taking a random neighbour instead of the best one.
        /// </summary>
        private float epsilon;

        private bool active;
        private Vector2 destination;

        /// <summary>
        /// Maximum number of steps per trial trajectory.
        /// </summary>
        private int depth;

        private Dictionary<TCoord, float> scoreTable;

        private int forgetThreshold;
        private int ticks;

        private int cycles;

        private HashSet<Vector2> dangerPoints;


        #region basic getter/setters

        public PathFinder(CursedGame game, int cycles)
            : this(game)
        {

            this.cycles = cycles;

        }

        public PathFinder(CursedGame game)
        {

            this.game = game;

            cycles = 1;
            
            epsilon = 0.1f;
            
            active = false;
            destination = Vector2.Zero;
            
            depth = 15;
            
            forgetThreshold = 100;
            ticks = 0;

            scoreTable = new Dictionary<TCoord, float>();

            dangerPoints = new HashSet<Vector2>();
        
        }




        public Vector2 Destination
        {
            get { return destination; }
            set { destination = value; }
        }

        private TCoord DestinationTC
        {
            get { return new TCoord(destination); }
        }

        public int Depth
        {
            get { return depth; }
            set { depth = value; }
        }

        public int ForgetThreshold
        {
            get { return forgetThreshold; }
            set { forgetThreshold = value; }
        }

        protected void forget()
        {
            scoreTable.Clear();
            dangerPoints.Clear();
        }

        #endregion

        #region AR-TD

        private bool isPassable(TCoord tc)
        {

            foreach (Tile tile in game.TilesAt(tc.x, tc.y))
            {
                if (!tile.Transcendent && !(tile is Door)) return false;
            }

            return true;
        }

        public void AddDanger(Vector2 loc)
        {
            
            dangerPoints.Add(loc);
        }

        public void ClearDanger()
        {
            dangerPoints.Clear();
        }

        /// <summary>
        /// Each danger point adds 100 divided by one more than its squared distance, so a point on
        /// the cell adds 100 and one at distance 3 adds 10.
        /// </summary>
        private float getDanger(TCoord tc)
        {

            float weight = 0;

            foreach (Vector2 danger in dangerPoints)
            {
                float len = (tc.Vector2 - danger).LengthSquared() + 1;


                weight += 100 / len;

            }

            return weight;

        }

        /// <summary>
        /// Infinite when a solid tile, one neither transcendent nor a door, lies in the cell or in
        /// the cell at y - 1. Otherwise each non-transcendent mob other than the druid player in
        /// the 1 by 1 bounds adds 5, or 105 when stuck, so two mobs with one stuck cost 110.
        /// </summary>
        private float obstruction(TCoord tc)
        {



            foreach (Tile tile in game.TilesAt(tc.x, tc.y))
            {

                if (!tile.Transcendent && !(tile is Door)) return float.PositiveInfinity;
            }

            foreach (Tile tile in game.TilesAt(tc.x, tc.y - 1))
            {
                if (!tile.Transcendent && !(tile is Door)) return float.PositiveInfinity;
            }

            float occupy = 0;

            foreach (Mob mob in game.MobsInBounds(
                new Bounds(tc.Vector2, 1, 1)))
            {

                if (mob.Transcendent || mob == game.DruidPlayer) continue;

                if (mob.MobInfo.Stuck) occupy += 100;

                occupy += 5;

            }

            return occupy;

        }

        /// <summary>
        /// The destination always scores 0; any other cell is computed once as distance to
        /// Destination plus obstruction, then served from the cache until forget clears it or a
        /// step overwrites it.
        /// </summary>
        private float getScore(TCoord tc)
        {




            if (tc.Equals(DestinationTC)) return 0;

            if (scoreTable.ContainsKey(tc)) return scoreTable[tc];


            float obstruction = 0;

            if (!DestinationTC.Equals(tc)) obstruction += this.obstruction(tc);

            return scoreTable[tc] = (tc.Vector2 - Destination).Length() + obstruction;

        }

        /// <summary>
        /// Among the 3 by 3 block including tc itself, the first cell with the strictly lowest
        /// score wins, scanning x then y.
        /// </summary>
        private TCoord ARTDPStep(TCoord tc)
        {

            if (tc.Equals(DestinationTC)) return tc;

            float min = float.PositiveInfinity;
            TCoord target = tc;

            for (int i = tc.x - 1; i <= tc.x + 1; i++)
                for (int j = tc.y - 1; j <= tc.y + 1; j++)
                {

                    TCoord next = new TCoord(i, j);

                   

                    float score = getScore(next);

                    if(score<min)
                    {
                        min = score;
                        target = next;

                    }






                }

            
            // A finite cell learns from its best neighbour: a diagonal neighbour scoring 4 sets it
            // to about 5.41. If no neighbour beats staying put it becomes infinite, so later
            // trajectories avoid the dead end.
            if (getScore(tc) != float.PositiveInfinity)
            {
                if (target.Equals(tc)) scoreTable[tc] = float.PositiveInfinity;
                else
                    scoreTable[tc] = min + (tc.Vector2 - target.Vector2).Length();

            }

            TCoord result = target;

            // With probability epsilon an offset of -1, 0 or 1 is drawn per axis; an offset
            // landing back on tc reverts to the best cell, so the step moves unless tc itself was
            // best.
            if (CursedGame.Random.NextDouble() < epsilon)
            {
                result.x = tc.x + CursedGame.Random.Next(-1, 2);
                result.y = tc.y + CursedGame.Random.Next(-1, 2);
            }

            if (result.Equals(tc)) result = target;

            return result;


        }


        /// <summary>
        /// Walks from start until the destination or Depth steps, only to update scores; the cells
        /// visited are not kept.
        /// </summary>
        protected void runTrajectory(Vector2 start)
        {
            TCoord loc = new TCoord(start);
            int d = Depth;

            while (d != 0 && !loc.Equals(DestinationTC))
            {
                loc = ARTDPStep(loc);
                d--;
            }


        }


        
        /// <summary>
        /// Every forgetThreshold-th call, the 100th, 200th and so on by default, clears learned
        /// scores before the trials. When the chosen step is the destination cell or stays in
        /// place, it aims at the exact Destination instead of a cell centre; a zero vector is
        /// returned unnormalized when start equals that target.
        /// </summary>
        public Vector2 GetDirection(Vector2 start)
        {


            ticks++;

            if (ticks % forgetThreshold == 0) forget();

            for (int i = 0; i < cycles; i++) runTrajectory(start);

            TCoord loc = new TCoord(start);
            TCoord next = ARTDPStep(loc);
            Vector2 dir = next.Vector2 - start;

            if (next.Equals(DestinationTC)  || next.Equals(loc)) dir = Destination - start;
            if (dir != Vector2.Zero) dir.Normalize();


            return dir;
        }

        #endregion

    }
}
