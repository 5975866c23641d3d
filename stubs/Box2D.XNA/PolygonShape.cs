// Stand-in for Box2D.XNA's PolygonShape, holding only what the game uses: boxes.

using System;
using Microsoft.Xna.Framework;

namespace Box2D.XNA
{
    /// <summary>
    /// A box given by half extents, a center and an angle in the body's frame.
    /// </summary>
    public class PolygonShape : Shape
    {
        /// <summary>
        /// Set to the box center by SetAsBox. Box2D uses it for the mass; the stand-in takes the
        /// mass from SetMassData at the body origin, so it changes nothing here.
        /// </summary>
        public Vector2 _centroid;

        internal float halfWidth;
        internal float halfHeight;
        internal Vector2 center;
        internal float angle;

        public PolygonShape()
        {
        }

        public void SetAsBox(float hx, float hy, Vector2 center, float angle)
        {
            halfWidth = hx;
            halfHeight = hy;
            this.center = center;
            this.angle = angle;
            _centroid = center;
        }

        /// <summary>
        /// The world center of the box and its unit axes (along the half width, along the half
        /// height).
        /// </summary>
        internal void Place(Vector2 position, float bodyAngle, out Vector2 worldCenter, out Vector2 axisX, out Vector2 axisY)
        {
            worldCenter = position + Rotate(center, bodyAngle);
            axisX = Rotate(new Vector2(1, 0), bodyAngle + angle);
            axisY = Rotate(new Vector2(0, 1), bodyAngle + angle);
        }

        internal override AABB ComputeAABB(Vector2 position, float bodyAngle)
        {
            Vector2 c, u, v;
            Place(position, bodyAngle, out c, out u, out v);
            Vector2 extent = new Vector2(MathF.Abs(u.X) * halfWidth + MathF.Abs(v.X) * halfHeight,
                                         MathF.Abs(u.Y) * halfWidth + MathF.Abs(v.Y) * halfHeight);
            AABB aabb = new AABB();
            aabb.lowerBound = c - extent;
            aabb.upperBound = c + extent;
            return aabb;
        }
    }
}
