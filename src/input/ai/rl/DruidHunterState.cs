/*
 * A value-type state on a rectangular reward grid, where a demon moves and the druid and familiar
 * stand on cells. Positions are stored as integer cells. Index packs the druid and demon cells
 * into one number, and each position setter keeps it current. Next returns a copy with only the
 * demon moved one step. R scores the state, and H estimates its worth from the grid reward minus
 * the distance to the druid.
 */
using System;
using Microsoft.Xna.Framework;

namespace Cursed.input.ai.rl {
    public struct DruidHunterState : State {

        //problem size
        private int minX, minY, spanX, spanY, span;

        //state
        private int druid_x, druid_y, familiar_x, familiar_y, demon_x, demon_y;
        private int index;

        /// <summary>
        /// One generator is shared by every instance.
        /// </summary>
        private static Random rand = new Random();

        //actions
        private static Vector2 North = new Vector2( 0f, 1f);
        private static Vector2 South = new Vector2( 0f,-1f);
        private static Vector2 East =  new Vector2( 1f, 0f);
        private static Vector2 West =  new Vector2(-1f, 0f);
        private static Vector2 NorthEast = new Vector2(1f, 1f);
        private static Vector2 SouthWest = new Vector2(-1f,-1f);
        private static Vector2 SouthEast = new Vector2(1f, -1f);
        private static Vector2 NorthWest = new Vector2(-1f, 1f);

        //world
        private float[,] rewards;

        /// <summary>
        /// The grid takes its size from the rewards dimensions and starts at (minX, minY). Every
        /// actor starts at that corner, where each index part is zero, so an index of 0 is
        /// consistent.
        /// </summary>
        public DruidHunterState(int minX, int minY, float[,] rewards) {
            this.minX = minX;
            this.minY = minY;
            this.rewards = rewards;
            this.spanX = rewards.GetLength(0);
            this.spanY = rewards.GetLength(1);
            this.span = spanX * spanY;

            this.druid_x = minX;
            this.familiar_x = minX;
            this.demon_x = minX;

            this.druid_y = minY;
            this.familiar_y = minY;
            this.demon_y = minY;

            this.index = 0;
        }

        /// <summary>
        /// The druid part is the row-major offset inside the grid. Example: with spanX 4, a druid
        /// at offset (1,2) gives 1 + 4*2 = 9.
        /// </summary>
        private int druidIndexPart() {
            return (this.druid_x - minX) + spanX * (this.druid_y - minY);
        }

        /// <summary>
        /// The demon offset is scaled by span so it never overlaps the druid part. Example: spanX
        /// 4, spanY 3, span 12, and a demon at offset (2,0) gives 12*2 = 24. With the druid at 9,
        /// Index is 33.
        /// </summary>
        private int demonIndexPart() {
            return span * ((this.demon_x - minX) + spanX * (this.demon_y - minY));
        }

        private int familiarIndexPart() {
            return 0;
        }

        public Vector2 Druid {
            get {
                return new Vector2(this.druid_x,this.druid_y);
            }
            set {
                // The setter subtracts the old part, rounds to the nearest cell and adds the new
                // part, so the other actor's part is never recomputed. Rounding examples: 2.6
                // gives 3, 2.4 gives 2 and -0.5 gives 0.
                int oldPart = druidIndexPart();
                this.druid_x = (int) Math.Floor(value.X + 0.5f);
                this.druid_y = (int) Math.Floor(value.Y + 0.5f);
                index -= oldPart;
                index += druidIndexPart();
            }
        }

        public Vector2 Familiar {
            get {
                return new Vector2(this.familiar_x, this.familiar_y);
            }
            set {
                int oldPart = familiarIndexPart();
                this.familiar_x = (int) Math.Floor(value.X + 0.5f);
                this.familiar_y = (int) Math.Floor(value.Y + 0.5f);
                index -= oldPart;
                index += familiarIndexPart();
            }
        }

        public Vector2 Demon {
            get {
                return new Vector2(this.demon_x, this.demon_y);
            }
            set {
                int oldPart = demonIndexPart();
                this.demon_x = (int) Math.Floor(value.X + 0.5f);
                this.demon_y = (int) Math.Floor(value.Y + 0.5f);
                index -= oldPart;
                index += demonIndexPart();
            }
        }

        public int Index {
            get {
                return this.index;
            }
        }

        /// <summary>
        /// Floors the coordinates and shifts them by the grid origin. Any cell outside the grid
        /// yields negative infinity.
        /// </summary>
        private float rewardAt(Vector2 loc) {
            int x = (int) Math.Floor(loc.X);
            int y = (int) Math.Floor(loc.Y);

            int normLocX = x - minX;
            int normLocY = y - minY;

            if (normLocX < 0 || normLocX >= spanX ||
                normLocY < 0 || normLocY >= spanY) return float.NegativeInfinity;

            return rewards[normLocX, normLocY];
        }

        /// <summary>
        /// A diagonal action adds both unit components, and an action with no case here leaves the
        /// location unchanged.
        /// </summary>
        public Vector2 updatePosition(Vector2 loc, Action action) {
            Vector2 newLoc = loc;
            switch (action) {
                case Action.N: newLoc += North; break;
                case Action.NE: newLoc += NorthEast; break;
                case Action.E: newLoc += East; break;
                case Action.SE: newLoc += SouthEast; break;
                case Action.S: newLoc += South; break;
                case Action.SW: newLoc += SouthWest; break;
                case Action.W: newLoc += West; break;
                case Action.NW: newLoc += NorthWest; break;
            }
            return newLoc;
        }

        private Action RandomAction {
            get {
                return (Action) rand.Next(9);
            }
        }

        public override string ToString() {
            return "s{" + Druid + "," + Familiar + "," + Demon + "}";
        }

        /// <summary>
        /// Assigning this copies the struct, so the original state is untouched; both copies share
        /// the same rewards array.
        /// </summary>
        public State Next(Action action) {
            DruidHunterState newState = this;
            newState.Demon = updatePosition(Demon, action);
            return newState;
        }

        public float R(Action action) {
            float druidDemon = (Druid-Demon).LengthSquared();
            float familiarDemon = (Familiar - Demon).LengthSquared();
            float res = rewardAt(Demon);
            // Cells are integers, so a squared distance below 1 means the demon is on the druid's
            // cell, which scores 0 instead of the grid reward.
            if (druidDemon < 1) return 0f;
            return res;
        }

        public float H() {
            // Example: a grid reward of 5 at the demon, with the druid offset by (3,4), gives 5 -
            // 5 = 0.
            return rewardAt(Demon) - (Druid - Demon).Length(); 
        }
    }
}
