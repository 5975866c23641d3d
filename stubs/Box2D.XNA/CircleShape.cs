// Stand-in for Box2D.XNA's CircleShape, holding only what the game uses.

using Microsoft.Xna.Framework;

namespace Box2D.XNA
{
    /// <summary>
    /// A disc of radius _radius centred on _p in the body's frame.
    /// </summary>
    public class CircleShape : Shape
    {
        public float _radius;
        public Vector2 _p;

        public CircleShape()
        {
        }

        internal Vector2 WorldCenter(Vector2 position, float angle)
        {
            return position + Rotate(_p, angle);
        }

        internal override AABB ComputeAABB(Vector2 position, float angle)
        {
            Vector2 c = WorldCenter(position, angle);
            Vector2 extent = new Vector2(_radius, _radius);
            AABB aabb = new AABB();
            aabb.lowerBound = c - extent;
            aabb.upperBound = c + extent;
            return aabb;
        }
    }
}
