/*
 * Steers a controlled game object toward a destination tile by tile, using a learned table of
 * cost-to-go estimates in the style of real-time dynamic programming. On each active tick, act
 * reads the target's location and asks getDirection for a unit vector. getDirection first
 * simulates a trajectory of up to Depth steps, each of which updates the table. It then takes one
 * more step from the start. Estimates combine straight-line distance with penalties for walls and
 * mobs, and the table is wiped periodically.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Cursed.input;
using Cursed.gob.tile;
using Cursed.gob;
using Cursed.geom;
using Cursed.gob.mob;

namespace Cursed.input.ai {
    public class PathControl : Controller {

        private CursedGame game;
        /// <summary>
        /// Probability, 0.1 by default, that a step explores a random neighbouring tile instead of
        /// the best one.
        /// </summary>
        private float epsilon;
        private bool active;

        private Vector2 destination;
        public Vector2 Destination {
            get { return destination; } set { destination = value; }
        }
        private TCoord DestinationTC {
            get { return new TCoord(destination); }
        }
        /// <summary>
        /// Maximum number of simulated steps per getDirection call.
        /// </summary>
        private int depth;
        public int Depth {
            get { return depth; } set { depth = value; }
        }

        /// <summary>
        /// Cost-to-go estimates keyed by tile. They are filled lazily by getScore, revised by
        /// ARTDPStep and emptied by forget.
        /// </summary>
        private Dictionary<TCoord, float> scoreTable;
        private int forgetThreshold;
        public int ForgetThreshold {
            get { return forgetThreshold; } set { forgetThreshold = value; }
        }
        /// <summary>
        /// Counts getDirection calls so the table can be cleared every forgetThreshold calls.
        /// </summary>
        private int ticks;
        protected void forget() {
            scoreTable.Clear();
        }
        
        public PathControl(CursedGame game) {
            this.game = game;
            epsilon = 0.1f;
            active = false;

            destination = Vector2.Zero;
            depth = 15;
            forgetThreshold = 100;
            ticks = 0;

            scoreTable = new Dictionary<TCoord, float>();
        }

        public bool Active { get { return active; } set { active = value; } }

        private bool isPassable(TCoord tc) {
            foreach (Tile t in game.TilesAt(tc.x, tc.y)) {
                if (!t.Transcendent && !(t is Door))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// A blocking tile, meaning one that is neither transcendent nor a door, makes the cost
        /// infinite. Otherwise each non-transcendent mob other than the druid player adds 5, and a
        /// stuck one adds 105 in total.
        /// </summary>
        private float obstruction(TCoord tc) {
            foreach (Tile t in game.TilesAt(tc.x, tc.y)) {
                if (!t.Transcendent && !(t is Door))
                    return float.PositiveInfinity;
            }

            float sum = 0;
            foreach (Mob g in game.MobsInBounds(new Bounds(tc.Vector2, 1.0f, 1.0f))) {
                if (g.Transcendent || g == game.DruidPlayer) continue;
                if (g.MobInfo.Stuck) sum += 100;
                sum += 5;
            }

            return sum;
        }

        /// <summary>
        /// The destination always scores 0. Other tiles score their Euclidean distance to
        /// Destination plus their obstruction, and that score is cached on first use.
        /// </summary>
        private float getScore(TCoord tc) {
            if (tc.Equals(DestinationTC))
                return 0;

            if (scoreTable.ContainsKey(tc)) return scoreTable[tc];

            float obst = 0;
            if (!DestinationTC.Equals(tc))
                obst = obstruction(tc);
                
            return scoreTable[tc] = (tc.Vector2 - Destination).Length() + obst;
        }

        /// <summary>
        /// Scans the 3x3 block including tc and keeps the first lowest score in x-then-y order. For
        /// example, from (0,0) toward (3,0), (1,0) scores 2 and (1,1) scores about 2.24, so (1,0)
        /// wins.
        /// </summary>
        private TCoord ARTDPStep(TCoord tc) {
            if (tc.Equals(DestinationTC))
                return tc;
            
            float minScore = float.PositiveInfinity;
            TCoord ret = tc;
            for (int x = tc.x - 1; x <= tc.x + 1; x++) {
                for (int y = tc.y - 1; y <= tc.y + 1; y++) {
                    TCoord other = new TCoord(x, y);
                    float score = getScore(other);
                    if (score < minScore) {
                        minScore = score;
                        ret = other;
                    }
                }
            }

            // Tiles already known as infinite stay so. If staying put is best, tc becomes a dead
            // end at infinity. Otherwise its estimate becomes the best neighbour's score plus the
            // step length, so 2+1=3 in the example.
            if (getScore(tc) != float.PositiveInfinity) {
                if (ret.Equals(tc))
                    scoreTable[tc] = float.PositiveInfinity;
                else
                    scoreTable[tc] = minScore + (tc.Vector2 - ret.Vector2).Length();
            }

            TCoord passOn = ret;
            if (CursedGame.Random.NextDouble() < epsilon) {
                passOn.x = tc.x + CursedGame.Random.Next(-1, 2);
                passOn.y = tc.y + CursedGame.Random.Next(-1, 2);
            }
            
            // A random pick that lands on tc itself falls back to the best neighbour.
            if (passOn.Equals(tc))
                passOn = ret;

            return passOn;
        }

        /// <summary>
        /// Runs the simulation only for its side effect of refining scoreTable along the likely
        /// route.
        /// </summary>
        protected void runTrajectory(Vector2 start) {
            TCoord tc = new TCoord(start);
            int d = Depth;
            while (d != 0 && !tc.Equals(DestinationTC)) {
                tc = ARTDPStep(tc);
                d--;
            }
        }

        protected Vector2 getDirection(Vector2 start) {
            ticks++;
            if (ticks % forgetThreshold == 0)
                forget();

            game.Profiler.Start("PathControl.getDirection");
            runTrajectory(start);
            // This step reads the table as just refined, so the chosen move reflects the whole
            // simulated trajectory.
            TCoord next = ARTDPStep(new TCoord(start));
            
            Vector2 dir = next.Vector2 - start;
            // Once the next tile is the goal, aim at the exact destination point rather than its
            // tile centre.
            if (next.Equals(DestinationTC))
                dir = Destination - start;
            // Normalizing a zero vector would divide by zero, so a zero direction is returned
            // unchanged.
            if (dir != Vector2.Zero)
                dir.Normalize();
            
            game.Profiler.Stop("PathControl.getDirection");
            return dir;
        }

        public override void act(GameTime time) {
            if (!active) return;
            // Only a Gob has a location to path from.
            if (Target == null || !(Target is Gob)) return;
             
            Gob g = (Gob)Target;

            DirectionControlInfo dci = new DirectionControlInfo();
            dci.Direction = getDirection(g.GobInfo.Loc);
            Target.control(dci);
        }
        public override void cleanup() { }

        private struct TCoord {
            public int x, y;
            public TCoord(int x, int y) {
                this.x = x;
                this.y = y;
            }
            public TCoord(Vector2 loc) {
                // Rounds to the nearest tile, with halves going upward: 2.5 becomes 3 and -2.5
                // becomes -2.
                this.x = (int)Math.Floor(loc.X + 0.5f);
                this.y = (int)Math.Floor(loc.Y + 0.5f);
            }
            public Vector2 Vector2 {
                get { return new Vector2(x, y); }
                set { 
                    x = (int)Math.Floor(value.X + 0.5f);
                    y = (int)Math.Floor(value.Y + 0.5f);
                }
            }
            public bool Equals(TCoord second) {
                return (x == second.x) && (y == second.y);
            }
        }
    }
}
