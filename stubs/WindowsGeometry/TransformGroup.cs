// Stand-in for WPF's System.Windows.Media.TransformGroup (PresentationCore), holding only what the
// game calls.

namespace System.Windows.Media
{
    /// <summary>
    /// Applies its children in order (the first added applies first); with no children it is the
    /// identity.
    /// </summary>
    public sealed class TransformGroup : Transform
    {
        private TransformCollection children = new TransformCollection();

        public TransformGroup()
        {
        }

        public TransformCollection Children
        {
            get { return children; }
        }

        internal override Affine Value
        {
            get
            {
                Affine value = Affine.Identity;
                foreach (Transform child in children.items)
                {
                    value = value.Then(child.Value);
                }
                return value;
            }
        }
    }
}
