using System;
using System.Windows;

using Microsoft.Xna.Framework;
using System.Windows.Media;

namespace Cursed.geom
{
    /// <summary>
    /// A geometric circle shape based on System.Windows.Media.EllipseGeometry
    /// </summary>
    public class Circle : GeometryShape
    {
        private Vector2 center;
        private float radius;

        public Circle(Vector2 center, float radius)
            : base(new EllipseGeometry(new System.Windows.Point(center.X, center.Y), radius, radius))
        {
            this.center = center;
            this.radius = radius;
        }

        /// <summary>
        /// Radius is the untransformed radius, so Scale has no effect on it.
        /// </summary>
        public float Radius
        {
            get { return radius; }
        }

        public override Vector2 Center
        {
            get
            {
                // The center of the raw circle is passed through the current Transform so that
                // it follows translation, rotation and scale.
                System.Windows.Point c = this.Transform.Transform(new System.Windows.Point(center.X, center.Y));
                return new Vector2((float)c.X, (float)c.Y);
            }
        }

        /// <summary>
        /// The radius as placed in the world: the distance from Center to a point of the rim passed
        /// through the current Transform. For example, radius 0.5 with scale 2 gives 1.
        /// </summary>
        private float WorldRadius
        {
            get
            {
                System.Windows.Point rim = this.Transform.Transform(new System.Windows.Point(center.X + radius, center.Y));
                return (new Vector2((float)rim.X, (float)rim.Y) - Center).Length();
            }
        }

        /// <summary>
        /// As for Rect, the vector points from this shape toward the other one and its length is
        /// the gap between them, so when they overlap it points back from the other shape and its
        /// length is the depth of the overlap.
        /// </summary>
        public override Vector2 intersectionNormal(IShape other)
        {
            if (other is Circle)
            {
                Vector2 diff = other.Center - Center;
                // The gap along the line of the centers. For example, centers 3 apart with radii 1
                // and 1 give length 1. If the centers coincide, this divides by zero.
                return diff * ((diff.Length() - WorldRadius - ((Circle)other).WorldRadius) / diff.Length());
            }
            // The other shape's vector toward this circle, turned around.
            return other.intersectionNormal(this) * -1;
        }

        /// <summary>
        /// Circles and rects are tested here; a Rect hands circles to this method, so they must
        /// not be handed back. Touching counts as intersecting.
        /// </summary>
        public override bool intersects(IShape other)
        {
            if (other is Circle)
            {
                return (other.Center - Center).Length() <= WorldRadius + ((Circle)other).WorldRadius;
            }
            else if (other is Rect)
            {
                Rect rect = (Rect)other;
                // The center is taken into the rect's frame, clamped to its half extents to get
                // the closest point of the rect, and compared with the radius.
                Vector2 d = Center - rect.Center;
                float halfWidth = 0.5f * rect.Bounds.Width;
                float halfHeight = 0.5f * rect.Bounds.Height;
                if (rect.Rotation != 0f)
                {
                    // Turned back by the rect's rotation (radians, counter-clockwise). Its
                    // bounding box is then wider than the rect, so the half extents come from
                    // the rect itself.
                    float cos = (float)Math.Cos(rect.Rotation);
                    float sin = (float)Math.Sin(rect.Rotation);
                    d = new Vector2(cos * d.X + sin * d.Y, cos * d.Y - sin * d.X);
                    halfWidth = 0.5f * rect.Width * rect.Scale;
                    halfHeight = 0.5f * rect.Height * rect.Scale;
                }
                Vector2 closest = new Vector2(Math.Max(-halfWidth, Math.Min(halfWidth, d.X)),
                                              Math.Max(-halfHeight, Math.Min(halfHeight, d.Y)));
                return (d - closest).Length() <= WorldRadius;
            }
            return base.intersects(other);
        }
    }
}
