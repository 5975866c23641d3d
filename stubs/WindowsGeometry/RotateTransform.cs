// Stand-in for WPF's System.Windows.Media.RotateTransform (PresentationCore), holding only what the
// game calls.

namespace System.Windows.Media
{
    /// <summary>
    /// Rotates about the origin by an angle in degrees, counter-clockwise with y pointing up.
    /// </summary>
    public sealed class RotateTransform : Transform
    {
        private double angle;

        public RotateTransform(double angle)
        {
            this.angle = angle;
        }

        internal override Affine Value
        {
            get
            {
                double radians = angle * Math.PI / 180.0;
                double cos = Math.Cos(radians), sin = Math.Sin(radians);
                return new Affine(cos, sin, -sin, cos, 0, 0);
            }
        }
    }
}
