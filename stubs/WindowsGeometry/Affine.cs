// Part of the stand-in for WPF's System.Windows.Media transforms: the affine map behind them
// (internal, so it clashes with no XNA name).

namespace System.Windows.Media
{
    /// <summary>
    /// x' = A*x + C*y + E, y' = B*x + D*y + F (WPF's M11, M12, M21, M22, OffsetX, OffsetY).
    /// </summary>
    internal struct Affine
    {
        public double A, B, C, D, E, F;

        public Affine(double a, double b, double c, double d, double e, double f)
        {
            A = a; B = b; C = c; D = d; E = e; F = f;
        }

        public static Affine Identity
        {
            get { return new Affine(1, 0, 0, 1, 0, 0); }
        }

        public double Determinant
        {
            get { return A * D - B * C; }
        }

        public Point Apply(Point p)
        {
            return new Point(A * p.X + C * p.Y + E, B * p.X + D * p.Y + F);
        }

        /// <summary>
        /// This map followed by next.
        /// </summary>
        public Affine Then(Affine next)
        {
            return new Affine(next.A * A + next.C * B, next.B * A + next.D * B,
                              next.A * C + next.C * D, next.B * C + next.D * D,
                              next.A * E + next.C * F + next.E, next.B * E + next.D * F + next.F);
        }

        /// <summary>
        /// The inverse map; the caller makes sure the determinant is not zero.
        /// </summary>
        public Affine Inverse()
        {
            double det = Determinant;
            double a = D / det, b = -B / det, c = -C / det, d = A / det;
            return new Affine(a, b, c, d, -(a * E + c * F), -(b * E + d * F));
        }

        /// <summary>
        /// Whether the map keeps circles circles (a rotation and uniform scale, maybe mirrored).
        /// </summary>
        public bool IsSimilarity
        {
            get
            {
                double lenX = A * A + B * B, lenY = C * C + D * D;
                double tolerance = 1e-9 * (lenX + lenY);
                return Math.Abs(A * C + B * D) <= tolerance && Math.Abs(lenX - lenY) <= tolerance;
            }
        }
    }
}
