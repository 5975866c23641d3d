// Stand-in for WPF's System.Windows.Media.ScaleTransform (PresentationCore), holding only what the
// game calls.

namespace System.Windows.Media
{
    /// <summary>
    /// Scales about the origin.
    /// </summary>
    public sealed class ScaleTransform : Transform
    {
        private double scaleX;
        private double scaleY;

        public ScaleTransform(double scaleX, double scaleY)
        {
            this.scaleX = scaleX;
            this.scaleY = scaleY;
        }

        internal override Affine Value
        {
            get { return new Affine(scaleX, 0, 0, scaleY, 0, 0); }
        }
    }
}
