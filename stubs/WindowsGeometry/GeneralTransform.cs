// Stand-in for WPF's System.Windows.Media.GeneralTransform (PresentationCore), holding only what
// the game calls.

namespace System.Windows.Media
{
    /// <summary>
    /// Transform(Point) lives here, as in WPF: a member named Transform cannot be declared inside
    /// class Transform.
    /// </summary>
    public abstract class GeneralTransform
    {
        public Point Transform(Point point)
        {
            return Map(point);
        }

        internal abstract Point Map(Point point);
    }
}
