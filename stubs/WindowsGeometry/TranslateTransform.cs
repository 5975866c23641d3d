// Stand-in for WPF's System.Windows.Media.TranslateTransform (PresentationCore), holding only what
// the game calls.

namespace System.Windows.Media
{
    /// <summary>
    /// Moves by an offset.
    /// </summary>
    public sealed class TranslateTransform : Transform
    {
        private double offsetX;
        private double offsetY;

        public TranslateTransform(double offsetX, double offsetY)
        {
            this.offsetX = offsetX;
            this.offsetY = offsetY;
        }

        internal override Affine Value
        {
            get { return new Affine(1, 0, 0, 1, offsetX, offsetY); }
        }
    }
}
