// Stand-in for WPF's System.Windows.Media.EllipseGeometry (PresentationCore), holding only what
// the game calls.

namespace System.Windows.Media
{
    /// <summary>
    /// A filled ellipse with axes along X and Y before the Transform applies.
    /// </summary>
    public sealed class EllipseGeometry : Geometry
    {
        // Points of the polygon standing for the ellipse where no exact test is made.
        private const int OutlinePoints = 64;

        private Point center;
        private double radiusX;
        private double radiusY;

        public EllipseGeometry(Point center, double radiusX, double radiusY)
        {
            this.center = center;
            this.radiusX = radiusX;
            this.radiusY = radiusY;
        }

        /// <summary>
        /// The half extents of a transformed ellipse are the lengths of the rows of its unit map.
        /// </summary>
        public override Rect Bounds
        {
            get
            {
                Affine m = Unit();
                double halfX = Math.Sqrt(m.A * m.A + m.C * m.C);
                double halfY = Math.Sqrt(m.B * m.B + m.D * m.D);
                return new Rect(m.E - halfX, m.F - halfY, 2 * halfX, 2 * halfY);
            }
        }

        internal override Point[] Outline()
        {
            Affine m = Unit();
            Point[] points = new Point[OutlinePoints];
            for (int i = 0; i < OutlinePoints; ++i)
            {
                double angle = 2 * Math.PI * i / OutlinePoints;
                points[i] = m.Apply(new Point(Math.Cos(angle), Math.Sin(angle)));
            }
            return points;
        }

        internal override bool Ellipse(out Affine unit)
        {
            unit = Unit();
            return unit.Determinant != 0;
        }

        private Affine Unit()
        {
            return new Affine(radiusX, 0, 0, radiusY, center.X, center.Y).Then(Transform.Value);
        }
    }
}
