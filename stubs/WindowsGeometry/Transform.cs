// Stand-in for WPF's System.Windows.Media.Transform (PresentationCore), holding only what the game
// calls.

namespace System.Windows.Media
{
    /// <summary>
    /// An affine transform of the plane.
    /// </summary>
    public abstract class Transform : GeneralTransform
    {
        internal abstract Affine Value
        {
            get;
        }

        internal override Point Map(Point point)
        {
            return Value.Apply(point);
        }
    }
}
