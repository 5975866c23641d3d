// Stand-in for WPF's System.Windows.Media.TransformCollection (PresentationCore), holding only what
// the game calls.

using System.Collections.Generic;

namespace System.Windows.Media
{
    /// <summary>
    /// The children of a TransformGroup, in the order they apply.
    /// </summary>
    public sealed class TransformCollection
    {
        internal readonly List<Transform> items = new List<Transform>();

        public void Add(Transform value)
        {
            items.Add(value);
        }
    }
}
