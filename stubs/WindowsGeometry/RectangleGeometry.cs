// Stand-in for WPF's System.Windows.Media.RectangleGeometry (PresentationCore), holding only what
// the game calls.

namespace System.Windows.Media
{
    /// <summary>
    /// A filled rectangle. Rect is the untransformed rectangle; Bounds has the Transform applied.
    /// </summary>
    public sealed class RectangleGeometry : Geometry
    {
        private Rect rect;

        public RectangleGeometry(Rect rect)
        {
            this.rect = rect;
        }

        public Rect Rect
        {
            get { return rect; }
        }

        public override Rect Bounds
        {
            get { return BoxAround(Outline()); }
        }

        internal override Point[] Outline()
        {
            if (rect.IsEmpty)
                return new Point[0];
            Transform t = Transform;
            return new[] { t.Transform(new Point(rect.X, rect.Y)),
                           t.Transform(new Point(rect.X + rect.Width, rect.Y)),
                           t.Transform(new Point(rect.X + rect.Width, rect.Y + rect.Height)),
                           t.Transform(new Point(rect.X, rect.Y + rect.Height)) };
        }
    }
}
