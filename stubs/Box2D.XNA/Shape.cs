// Stand-in for Box2D.XNA's Shape, holding only what the game uses.

using System;
using Microsoft.Xna.Framework;

namespace Box2D.XNA
{
    /// <summary>
    /// A fixture's shape in its body's frame.
    /// </summary>
    public abstract class Shape
    {
        /// <summary>
        /// The world box of the shape on a body at position, turned by angle (radians).
        /// </summary>
        internal abstract AABB ComputeAABB(Vector2 position, float angle);

        internal static Vector2 Rotate(Vector2 v, float angle)
        {
            float cos = MathF.Cos(angle), sin = MathF.Sin(angle);
            return new Vector2(cos * v.X - sin * v.Y, sin * v.X + cos * v.Y);
        }
    }
}
