using System;
using System.Linq;
using System.Windows.Media;

using Microsoft.Xna.Framework;
using System.Windows;

namespace Cursed.geom
{
    /// <summary>
    /// A geometric shape that uses another, more complex geometry library find it's intersections.
    /// In our case, we have chosen to use System.Windows.Media.Geometry.
    /// This class implementes basic transformation methods through it's own methods and
    /// through System.Windows.Media.Transform.
    /// </summary>
    public abstract class GeometryShape : IShape
    {
        private Geometry geom;
        private Vector2 translation;
        private float rotation;
        private float scale = 1;

        /// <summary>
        /// Gets the vector separating this IShape object from another one.
        /// </summary>
        /// <param name="other">The other IShape object</param>
        /// <returns>the separating vector</returns>
        public abstract Vector2 intersectionNormal(IShape other);

        /// <summary>
        /// Gets the center of the shape.
        /// </summary>
        public abstract Vector2 Center
        {
            get;
        }

        /// <summary>
        /// Translation and rotation begin at zero and scale at one, so setting one of them leaves
        /// the others at identity.
        /// </summary>
        protected GeometryShape(Geometry geom)
        {
            this.geom = geom;
        }

        /// <summary>
        /// Gets or sets the geometry object of this Shape. Useful for intersections with other
        /// GeometryShape instances.
        /// </summary>
        public Geometry Geometry
        {
            get { return geom; }
            set { geom = value; }
        }

        /// <summary>
        /// Gets or sets the base transformation of this cell. Transform should be further composed
        /// with System.Windows.Media.Transform (and its subclasses) transformations. Useful
        /// to rotate, shear, translate and so forth the object.
        /// </summary>
        public Transform Transform
        {
            get { return geom.Transform; }
            set { geom.Transform = value; }
        }

        /// <summary>
        /// Gets or sets a translation that will be used to transform the GeometryShape
        /// before intersecting them with other IShape instances.
        /// </summary>
        public Vector2 Translation
        {
            get { return translation; }
            set
            {
                translation = value;
                setTransform(translation, rotation, scale);
            }
        }

        /// <summary>
        /// Gets or sets a rotation that will be used to transform the GeometryShape
        /// before intersecting them with other IShape instances.
        /// </summary>
        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; setTransform(translation, rotation, scale); }
        }

        /// <summary>
        /// Gets or sets a scale that will be used to transform the GeometryShape
        /// before intersecting them with other IShape instances.
        /// </summary>
        public float Scale
        {
            get { return scale; }
            set { scale = value; setTransform(translation, rotation, scale); }
        }

        /// <summary>
        /// The Intersection between this IShape object and another one
        /// </summary>
        /// <param name="other">The second IShape object</param>
        /// <returns>whether or not these collide</returns>
        public virtual bool intersects(IShape other)
        {
            // Only GeometryShape can be intersected. Any other IShape throws.
            if (!(other is GeometryShape))
            {
                throw new NotImplementedException("GeometryShape instances can only intersect other GeometryShape instances");
            }

            // The cheap check on the transformed bounding boxes runs before the costly geometry
            // fill test.
            if (this.Bounds.Intersects(other.Bounds))
            {
                Geometry otherGeom = ((GeometryShape)other).Geometry;
                if (Geometry.FillContainsWithDetail(otherGeom) != IntersectionDetail.Empty)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the box bounding the shape.
        /// </summary>
        public Bounds Bounds
        {
            // The bounds come from the geometry with its current Transform applied.
            get { return new Bounds(geom.Bounds); }
        }

        /// <summary>
        /// Sets the transform of this geometry shape to the given parameters. The current Transformation, if any, will
        /// be overriden.
        /// </summary>
        /// <param name="translation"></param>
        /// <param name="rotation"></param>
        /// <param name="scale"></param>
        public virtual void setTransform(Vector2 translation, float rotation, float scale)
        {
            this.translation = translation;
            this.rotation = rotation;
            this.scale = scale;

            TransformGroup group = new TransformGroup();
            // The order is scale, then rotate, then translate. Components at their identity value
            // are skipped.
            if (scale != 1) group.Children.Add(new ScaleTransform(scale, scale));
            // Rotation is in radians and RotateTransform takes degrees, so a rotation of π means
            // half a turn. For example, π/2 gives 90°.
            if (rotation != 0) group.Children.Add(new RotateTransform(rotation * 180 / Math.PI));
            if (translation != Vector2.Zero) group.Children.Add(new TranslateTransform(translation.X, translation.Y));

            geom.Transform = group;
        }
    }
}
