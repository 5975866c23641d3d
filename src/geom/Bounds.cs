using System;

using Microsoft.Xna.Framework;

namespace Cursed.geom
{
    /// <summary>
    /// An axis-aligned box. Instances are never changed, so they may be shared.
    /// </summary>
    public class Bounds
    {
        /// <summary>
        /// The empty box: it intersects and contains nothing, and is the identity for Union.
        /// </summary>
        public static readonly Bounds Nothing = new Bounds(float.PositiveInfinity, float.PositiveInfinity,
                                                           float.NegativeInfinity, float.NegativeInfinity);

        private readonly float minX;
        private readonly float minY;
        private readonly float maxX;
        private readonly float maxY;

        /// <summary>
        /// The box is built around center. For example, center (2,3) with size 4x2 gives the box
        /// x 0..4, y 2..4.
        /// </summary>
        public Bounds(Vector2 center, float width, float height)
            : this(center.X - width / 2, center.Y - height / 2, center.X + width / 2, center.Y + height / 2)
        { }

        public Bounds(float minX, float minY, float maxX, float maxY)
        {
            this.minX = minX;
            this.minY = minY;
            this.maxX = maxX;
            this.maxY = maxY;
        }

        /// <summary>
        /// An empty rect (negative width) gives the same box as Nothing.
        /// </summary>
        public Bounds(System.Windows.Rect rect)
            : this((float)rect.X, (float)rect.Y, (float)(rect.X + rect.Width), (float)(rect.Y + rect.Height))
        {
            if (rect.Width < 0 || rect.Height < 0)
            {
                minX = minY = float.PositiveInfinity;
                maxX = maxY = float.NegativeInfinity;
            }
        }

        public float MinX
        {
            get { return minX; }
        }

        public float MinY
        {
            get { return minY; }
        }

        public float MaxX
        {
            get { return maxX; }
        }

        public float MaxY
        {
            get { return maxY; }
        }

        public float Width
        {
            get { return maxX - minX; }
        }

        public float Height
        {
            get { return maxY - minY; }
        }

        public Vector2 Center
        {
            get { return new Vector2((minX + maxX) / 2, (minY + maxY) / 2); }
        }

        /// <summary>
        /// Boxes that only touch at an edge or corner intersect.
        /// </summary>
        public bool Intersects(Bounds other)
        {
            return minX <= other.maxX && other.minX <= maxX
                && minY <= other.maxY && other.minY <= maxY;
        }

        public bool Contains(Vector2 p)
        {
            return minX <= p.X && p.X <= maxX && minY <= p.Y && p.Y <= maxY;
        }

        /// <summary>
        /// The smallest box holding both boxes.
        /// </summary>
        public static Bounds Union(Bounds a, Bounds b)
        {
            return new Bounds(Math.Min(a.minX, b.minX), Math.Min(a.minY, b.minY),
                              Math.Max(a.maxX, b.maxX), Math.Max(a.maxY, b.maxY));
        }
    }
}
