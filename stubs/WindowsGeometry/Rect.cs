// Stand-in for WPF's System.Windows.Rect (WindowsBase), holding only what the game calls.

namespace System.Windows
{
    /// <summary>
    /// An axis-aligned rectangle given by its corner of least X and Y and its size. The empty
    /// rectangle has X = Y = +infinity and Width = Height = -infinity, as in WPF.
    /// </summary>
    public struct Rect
    {
        private double x;
        private double y;
        private double width;
        private double height;

        public Rect(double x, double y, double width, double height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// The rectangle holding nothing, returned by Geometry.Bounds when there is no area.
        /// </summary>
        internal static Rect Empty
        {
            get { return new Rect(double.PositiveInfinity, double.PositiveInfinity, double.NegativeInfinity, double.NegativeInfinity); }
        }

        internal bool IsEmpty
        {
            get { return width < 0; }
        }

        public double X
        {
            get { return x; }
        }

        public double Y
        {
            get { return y; }
        }

        public double Width
        {
            get { return width; }
        }

        public double Height
        {
            get { return height; }
        }
    }
}
