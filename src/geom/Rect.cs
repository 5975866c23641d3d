/*
 * Implements a rectangle shape built from a center and a size, with a shortcut intersection test
 * for unrotated rectangles and its own separating vector against circles and other shapes. The
 * rectangle is stored as a RectangleGeometry whose corner is the center minus half the size.
 * Center passes that untransformed middle through the geometry transform, so translation, rotation
 * and scale set on the base class move it.
 */
using System;
using System.Windows;

using Microsoft.Xna.Framework;
using System.Windows.Media;

namespace Cursed.geom
{
    /// <summary>
    /// A geometric rectangle shape based on System.Windows.Media.RectangleGeometry
    /// </summary>
    public class Rect : GeometryShape
    {
        /// <summary>
        /// Example: center (4,2), width 2 and height 6 give a rectangle from (3,-1) to (5,5).
        /// </summary>
        public Rect(Vector2 center, float width, float height)
            : base(new RectangleGeometry(new System.Windows.Rect(center.X - width / 2, center.Y - height / 2, width, height)))
        { }

        /// <summary>
        /// Get/Set the Geometry object used to perform the intersections. Given that this
        /// class represents a rectangle, one could save up resources by specifying a
        /// much specialized Geometry subclass rather than the general Geometry.
        /// This is allowed by the underlying Framework library.
        /// </summary>
        public RectangleGeometry RectangleGeometry
        {
            get { return (RectangleGeometry)Geometry; }
            set { Geometry = value; }
        }

        /// <summary>
        /// Width and Height come from the untransformed rectangle, so Scale and Rotation do not
        /// change them.
        /// </summary>
        public float Width
        {
            get { return (float)((RectangleGeometry)Geometry).Rect.Width; }
        }

        public float Height
        {
            get { return (float)((RectangleGeometry)Geometry).Rect.Height; }
        }

        public override Vector2 intersectionNormal(IShape other)
        {
            if (!(other is GeometryShape))
            {
                throw new NotImplementedException("GeometryShape instances can "
                        + "only intersect other GeometryShape instances");
            }

            if (other is Circle)
            {
                Circle circ = (Circle)other;

                // Builds the corners axis-aligned around the transformed Center from the
                // untransformed half-size, so rotation is not applied to them.
                Vector2 dimX = new Vector2(Width / 2, 0);

                Vector2 dimY = new Vector2(0, Height / 2);

                Vector2[] vertices = new[] { Center - dimX - dimY,
					                         Center - dimX + dimY,
					                         Center + dimX + dimY,
					                         Center + dimX - dimY};

                // Tracks the perimeter point nearest the circle center. It starts at the
                // rectangle's center, which any closer edge point replaces.
                Vector2 pull = Center;
                for (int i = 0; i < 4; ++i)
                {
                    Vector2 start = vertices[i];
                    Vector2 end = vertices[(i + 1) % 4];

                    Vector2 differ = end - start;

                    Vector2 proj = differ;
                    proj.Normalize();

                    Vector2 circStart = circ.Center - start;

                    // Projects the circle center onto the edge line. The result is clamped to the
                    // start or end vertex when the projection falls before or past the edge.
                    float explen = Vector2.Dot(proj, circStart);

                    Vector2 closestPoint = start + proj * explen;
                    if (explen < 0)
                        closestPoint = start;
                    if (explen > differ.Length())
                        closestPoint = end;

                    if ((circ.Center - pull).Length() > (circ.Center - closestPoint).Length())
                    {
                        pull = closestPoint;
                    }
                }

                // Shortens the vector from the nearest edge point to the circle center by the
                // radius. Example: for a 2 by 2 rectangle at the origin and a circle of radius 1
                // at (3,0), the nearest point is (1,0), and ex (2,0) scaled by (2-1)/2 gives
                // (1,0).
                Vector2 ex = circ.Center - pull;
                ex = ex * ((ex.Length() - circ.Radius) / ex.Length());

                return ex;
            }
            else
            {
                Vector2 diff = other.Center - Center;
                Vector2 ex = Vector2.Zero;

                // A gap is negative on an axis where the boxes overlap. The axis with the larger
                // gap, that is the smaller overlap, is chosen, and its gap takes the sign of diff
                // on that axis. Example: with this 2 by 2 at the origin and the other 2 by 2 at
                // (1.5,0.5), gapX is -0.5 and gapY is -1.5, so the result is (-0.5,0).
                float gapX = Math.Abs(diff.X) - 0.5f * Bounds.Width - 0.5f * other.Bounds.Width;
                float gapY = Math.Abs(diff.Y) - 0.5f * Bounds.Height - 0.5f * other.Bounds.Height;

                if (gapX < gapY)
                {
                    ex.Y = gapY * Math.Abs(diff.Y) / diff.Y;
                }
                else
                {
                    ex.X = gapX * Math.Abs(diff.X) / diff.X;
                }

                return ex;
            }
        }

        public override bool intersects(IShape other)
        {
            if (Bounds.Intersects(other.Bounds))
            {
                // When their bounds overlap, two unrotated rectangles do intersect, so the
                // geometry test is skipped. Circles run their own test.
                if (other is Rect && Rotation == 0f && other.Rotation == 0f)
                    return true;
                else if (other is Circle)
                    return other.intersects(this);
                else
                    return base.intersects(other);
            }
            return false;
        }

        public override Vector2 Center
        {
            get
            {
                System.Windows.Point center = new System.Windows.Point(RectangleGeometry.Rect.X + Width * 0.5f, RectangleGeometry.Rect.Y + Height * 0.5f);
                center = this.Transform.Transform(center);
                return new Vector2((float)center.X, (float)center.Y);
            }
        }
    }
}
