// Stand-in for WPF's System.Windows.Media.IntersectionDetail (PresentationCore).

namespace System.Windows.Media
{
    public enum IntersectionDetail
    {
        NotCalculated,
        Empty,
        FullyInside,
        FullyContains,
        Intersects
    }
}
