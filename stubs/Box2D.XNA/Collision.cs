// Part of the stand-in for Box2D.XNA: the narrow phase between two fixtures (boxes and circles).

using System;
using Microsoft.Xna.Framework;

namespace Box2D.XNA
{
    internal static class Collision
    {
        /// <summary>
        /// How deep fixture b sinks into fixture a (negative when they are apart), and the unit
        /// normal pointing from a to b along which to separate them.
        /// </summary>
        internal static float Depth(Fixture a, Fixture b, out Vector2 normal)
        {
            if (a.shape is CircleShape && b.shape is CircleShape)
            {
                CircleShape ca = (CircleShape)a.shape, cb = (CircleShape)b.shape;
                Vector2 d = cb.WorldCenter(b.body.position, b.body.angle) - ca.WorldCenter(a.body.position, a.body.angle);
                float distance = d.Length();
                normal = distance > 0 ? d / distance : new Vector2(1, 0);
                return ca._radius + cb._radius - distance;
            }
            if (a.shape is PolygonShape && b.shape is PolygonShape)
            {
                return BoxBox(a, b, out normal);
            }
            if (a.shape is PolygonShape)
            {
                return BoxCircle(a, b, out normal);
            }
            float depth = BoxCircle(b, a, out normal);
            normal = normal * -1f;
            return depth;
        }

        /// <summary>
        /// Separating axes of two turned boxes: the axis of least overlap gives depth and normal.
        /// </summary>
        private static float BoxBox(Fixture a, Fixture b, out Vector2 normal)
        {
            PolygonShape pa = (PolygonShape)a.shape, pb = (PolygonShape)b.shape;
            Vector2 ca, ua, va, cb, ub, vb;
            pa.Place(a.body.position, a.body.angle, out ca, out ua, out va);
            pb.Place(b.body.position, b.body.angle, out cb, out ub, out vb);
            Vector2 d = cb - ca;
            Vector2[] axes = new[] { ua, va, ub, vb };
            float depth = float.MaxValue;
            normal = ua;
            foreach (Vector2 axis in axes)
            {
                float ra = pa.halfWidth * MathF.Abs(Vector2.Dot(ua, axis)) + pa.halfHeight * MathF.Abs(Vector2.Dot(va, axis));
                float rb = pb.halfWidth * MathF.Abs(Vector2.Dot(ub, axis)) + pb.halfHeight * MathF.Abs(Vector2.Dot(vb, axis));
                float distance = Vector2.Dot(d, axis);
                float overlap = ra + rb - MathF.Abs(distance);
                if (overlap < depth)
                {
                    depth = overlap;
                    normal = distance < 0 ? axis * -1f : axis;
                }
            }
            return depth;
        }

        /// <summary>
        /// A box (a) against a circle (b): from the point of the box nearest the circle's center,
        /// or, with the center inside the box, through the nearest side.
        /// </summary>
        private static float BoxCircle(Fixture a, Fixture b, out Vector2 normal)
        {
            PolygonShape box = (PolygonShape)a.shape;
            CircleShape circle = (CircleShape)b.shape;
            Vector2 c, u, v;
            box.Place(a.body.position, a.body.angle, out c, out u, out v);
            Vector2 p = circle.WorldCenter(b.body.position, b.body.angle) - c;
            float x = Vector2.Dot(p, u), y = Vector2.Dot(p, v);
            float nearX = Math.Clamp(x, -box.halfWidth, box.halfWidth);
            float nearY = Math.Clamp(y, -box.halfHeight, box.halfHeight);
            if (nearX == x && nearY == y)
            {
                float gapX = box.halfWidth - MathF.Abs(x), gapY = box.halfHeight - MathF.Abs(y);
                if (gapX < gapY)
                {
                    normal = x < 0 ? u * -1f : u;
                    return circle._radius + gapX;
                }
                normal = y < 0 ? v * -1f : v;
                return circle._radius + gapY;
            }
            Vector2 local = new Vector2(x - nearX, y - nearY);
            float distance = local.Length();
            normal = u * (local.X / distance) + v * (local.Y / distance);
            return circle._radius - distance;
        }
    }
}
