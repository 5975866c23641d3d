// Stand-in for WPF's System.Windows.Point (WindowsBase), holding only what the game calls.

namespace System.Windows
{
    /// <summary>
    /// A point in double precision.
    /// </summary>
    public struct Point
    {
        private double x;
        private double y;

        public Point(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        public double X
        {
            get { return x; }
        }

        public double Y
        {
            get { return y; }
        }
    }
}
