// Stand-in for WPF's System.Windows.Media.Geometry (PresentationCore), holding only what the game
// calls.

namespace System.Windows.Media
{
    /// <summary>
    /// A filled shape under a Transform (the identity until one is set). Bounds and the overlap test
    /// both see the transformed shape.
    /// </summary>
    public abstract class Geometry
    {
        private Transform transform = new TransformGroup();

        public Transform Transform
        {
            get { return transform; }
            set { transform = value; }
        }

        /// <summary>
        /// The axis-aligned box of the transformed shape; Rect.Empty when there is no shape.
        /// </summary>
        public abstract Rect Bounds
        {
            get;
        }

        /// <summary>
        /// Empty when the two transformed filled shapes do not overlap, Intersects when they do
        /// (touching counts).
        /// </summary>
        public IntersectionDetail FillContainsWithDetail(Geometry geometry)
        {
            return Overlap(this, geometry) ? IntersectionDetail.Intersects : IntersectionDetail.Empty;
        }

        /// <summary>
        /// The transformed outline as a convex polygon (no points when there is no shape).
        /// </summary>
        internal abstract Point[] Outline();

        /// <summary>
        /// Gives the map taking the unit circle onto the transformed shape when the shape is an
        /// ellipse and the map can be inverted.
        /// </summary>
        internal virtual bool Ellipse(out Affine unit)
        {
            unit = Affine.Identity;
            return false;
        }

        private static bool Overlap(Geometry g, Geometry h)
        {
            Affine unit;
            if (g.Ellipse(out unit))
                return EllipseOverlap(unit, h);
            if (h.Ellipse(out unit))
                return EllipseOverlap(unit, g);
            return PolygonOverlap(g.Outline(), h.Outline());
        }

        /// <summary>
        /// Maps everything so the ellipse becomes the unit circle at the origin, then tests the
        /// other shape against that circle: exactly when it stays a circle, else by its outline.
        /// </summary>
        private static bool EllipseOverlap(Affine unit, Geometry other)
        {
            Affine inverse = unit.Inverse();
            Affine otherUnit;
            if (other.Ellipse(out otherUnit))
            {
                Affine m = otherUnit.Then(inverse);
                if (m.IsSimilarity)
                {
                    double radius = Math.Sqrt(Math.Abs(m.Determinant));
                    return Math.Sqrt(m.E * m.E + m.F * m.F) <= 1 + radius;
                }
            }
            Point[] polygon = other.Outline();
            for (int i = 0; i < polygon.Length; ++i)
                polygon[i] = inverse.Apply(polygon[i]);
            return UnitCircleOverlap(polygon);
        }

        /// <summary>
        /// Whether a convex polygon meets the unit disc at the origin: the origin is inside it, or
        /// one of its edges comes within distance 1.
        /// </summary>
        private static bool UnitCircleOverlap(Point[] polygon)
        {
            int n = polygon.Length;
            if (n == 0)
                return false;
            bool positive = false, negative = false;
            for (int i = 0; i < n; ++i)
            {
                Point p = polygon[i], q = polygon[(i + 1) % n];
                double cross = (q.X - p.X) * (-p.Y) - (q.Y - p.Y) * (-p.X);
                if (cross > 0) positive = true;
                if (cross < 0) negative = true;

                double dx = q.X - p.X, dy = q.Y - p.Y;
                double lengthSquared = dx * dx + dy * dy;
                double t = lengthSquared > 0 ? Math.Clamp(-(p.X * dx + p.Y * dy) / lengthSquared, 0, 1) : 0;
                double cx = p.X + t * dx, cy = p.Y + t * dy;
                if (cx * cx + cy * cy <= 1)
                    return true;
            }
            return positive != negative;
        }

        /// <summary>
        /// Separating axis test of two convex polygons: the edge normals of both, plus the line
        /// between their centroids (which settles shapes flattened to a segment or a point).
        /// </summary>
        private static bool PolygonOverlap(Point[] a, Point[] b)
        {
            if (a.Length == 0 || b.Length == 0)
                return false;
            if (Separated(a, b, Centroid(b).X - Centroid(a).X, Centroid(b).Y - Centroid(a).Y))
                return false;
            Point[][] polygons = new[] { a, b };
            foreach (Point[] polygon in polygons)
            {
                for (int i = 0; i < polygon.Length; ++i)
                {
                    Point p = polygon[i], q = polygon[(i + 1) % polygon.Length];
                    if (Separated(a, b, p.Y - q.Y, q.X - p.X))
                        return false;
                }
            }
            return true;
        }

        private static bool Separated(Point[] a, Point[] b, double axisX, double axisY)
        {
            if (axisX == 0 && axisY == 0)
                return false;
            double minA, maxA, minB, maxB;
            Project(a, axisX, axisY, out minA, out maxA);
            Project(b, axisX, axisY, out minB, out maxB);
            return maxA < minB || maxB < minA;
        }

        private static void Project(Point[] polygon, double axisX, double axisY, out double min, out double max)
        {
            min = double.PositiveInfinity;
            max = double.NegativeInfinity;
            foreach (Point p in polygon)
            {
                double d = p.X * axisX + p.Y * axisY;
                min = Math.Min(min, d);
                max = Math.Max(max, d);
            }
        }

        private static Point Centroid(Point[] polygon)
        {
            double x = 0, y = 0;
            foreach (Point p in polygon)
            {
                x += p.X;
                y += p.Y;
            }
            return new Point(x / polygon.Length, y / polygon.Length);
        }

        /// <summary>
        /// The box around some points; Rect.Empty when there are none.
        /// </summary>
        internal static Rect BoxAround(Point[] points)
        {
            if (points.Length == 0)
                return Rect.Empty;
            double minX = double.PositiveInfinity, minY = double.PositiveInfinity;
            double maxX = double.NegativeInfinity, maxY = double.NegativeInfinity;
            foreach (Point p in points)
            {
                minX = Math.Min(minX, p.X);
                minY = Math.Min(minY, p.Y);
                maxX = Math.Max(maxX, p.X);
                maxY = Math.Max(maxY, p.Y);
            }
            return new Rect(minX, minY, maxX - minX, maxY - minY);
        }
    }
}
