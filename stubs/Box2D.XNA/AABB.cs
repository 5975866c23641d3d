// Stand-in for Box2D.XNA's AABB, holding only what the game uses.

using Microsoft.Xna.Framework;

namespace Box2D.XNA
{
    /// <summary>
    /// An axis-aligned box from its least to its greatest corner.
    /// </summary>
    public struct AABB
    {
        public Vector2 lowerBound;
        public Vector2 upperBound;

        /// <summary>
        /// Inclusive overlap: boxes that touch overlap.
        /// </summary>
        internal static bool Overlap(ref AABB a, ref AABB b)
        {
            return a.lowerBound.X <= b.upperBound.X && b.lowerBound.X <= a.upperBound.X
                && a.lowerBound.Y <= b.upperBound.Y && b.lowerBound.Y <= a.upperBound.Y;
        }
    }
}
