using Microsoft.Xna.Framework;

namespace Cursed.geom
{
    /// <summary>
    /// A collision shape that can be placed in the world and tested against other shapes.
    /// </summary>
    public interface IShape
    {
        /// <summary>
        /// Whether this shape and the other one overlap.
        /// </summary>
        bool intersects(IShape other);

        /// <summary>
        /// The vector separating this shape from the other one.
        /// </summary>
        Vector2 intersectionNormal(IShape other);

        /// <summary>
        /// The box bounding the shape as currently placed.
        /// </summary>
        Bounds Bounds { get; }

        void setTransform(Vector2 translation, float rotation, float scale);

        Vector2 Center { get; }

        float Rotation { get; }
    }
}
