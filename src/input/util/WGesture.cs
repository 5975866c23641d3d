using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Cursed.input.util
{
    /// <summary>
    /// a "wiki" gesture
    /// </summary>
    public class WGesture
    {

        /// <summary>
        /// directions supported
        /// </summary>
        public enum Direction { Up, Right, Down, Left };

        /// <summary>
        /// keeps track of components of this gesture that are considered to be "directions"
        /// </summary>
        List<Direction> directions;

        /// <summary>
        /// initializes from a trail of points
        /// </summary>
        /// <param name="trail"></param>
        public WGesture(List<Vector2> trail)
        {
            directions = new List<Direction>();

            // convert trail to its direction representation
            for (int i = 0; i < trail.Count - 1; i++)
            {
                directions.Add(getDir(trail[i + 1] - trail[i]));
            }

            // minimize the cost function (eliminate noise in directions)
            for (int passes = 0; passes < 2 && directions.Count > 1; passes++)
            {
                List<int> toRemove = new List<int>();
                // Indices are gathered from high to low so that each RemoveAt leaves the indices
                // still waiting unchanged.
                for (int i = directions.Count - 1; i > 0; i--)
                {
                    // if two consecutive directions are not the same, mark the more recent one for removal,
                    // the oldest one is removed at the end of the for loop
                    if (directions[i] != directions[i - 1]) toRemove.Add(i);

                }
                // Index 0 is added last, so removing it never moves the higher indices that are
                // removed before it.
                toRemove.Add(0);

                // remove all of the components that were marked
                foreach (int idx in toRemove) directions.RemoveAt(idx);
            }

            // there can be a trailing end of the same direction that can be reduced
            List<int> toRemove2 = new List<int>();
            // Merges runs of the same direction into one, e.g. U,U,R,R becomes U,R.
            for (int i = directions.Count - 1; i > 0; i--)
            {
                if (directions[i] == directions[i - 1]) toRemove2.Add(i);
            }
            foreach (int idx in toRemove2) directions.RemoveAt(idx);
        }

        /// <summary>
        /// indexer
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public Direction this[int index]
        {
            get { return directions[index]; }
        }

        /// <summary>
        /// direction count
        /// </summary>
        public int Count
        {
            get { return directions.Count; }
        }

        /// <summary>
        /// tests if this guesture matches another one
        /// </summary>
        /// <param name="directions"></param>
        /// <returns></returns>
        public bool Matches(List<Direction> directions)
        {
            if (Count != directions.Count) return false;
            for (int i = 0; i < Count; i++)
                if (this[i] != directions[i]) return false;
            return true;
        }

        /// <summary>
        /// formats information about this gesture
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string s = "{";
            foreach (Direction d in directions)
            {
                if (d == Direction.Up) s += "U";
                if (d == Direction.Down) s += "D";
                if (d == Direction.Right) s += "R";
                if (d == Direction.Left) s += "L";
            }
            s += "}";
            return s;
        }

        /// <summary>
        /// converts a Vector2 to the closest of the supported directions
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        private Direction getDir(Vector2 d)
        {
            // On a tie in magnitude, including a zero vector, the horizontal branch wins, and zero
            // gives Left.
            if (Math.Abs(d.Y) > Math.Abs(d.X))
            {
                // Positive Y counts as Up, so the trail's Y axis must point upward or gestures
                // come out flipped.
                if (d.Y > 0) return Direction.Up;
                else return Direction.Down;
            }
            else
            {
                if (d.X > 0) return Direction.Right;
                else return Direction.Left;
            }
        }
    }
}
