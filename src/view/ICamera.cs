using Microsoft.Xna.Framework;

namespace Cursed.view
{
    /// <summary>
    /// A camera looking down on the level and following the focus on top of its stack.
    /// </summary>
    public interface ICamera
    {
        Vector2 Position { get; }

        Vector3 Position3 { get; }

        float ViewWidth { get; }

        float ViewHeight { get; }

        float ScreenSize { get; }

        float Zoom { get; set; }

        Matrix View { get; }

        Matrix Projection { get; }

        /// <summary>
        /// The box the camera sees, padded on every side.
        /// </summary>
        Cursed.geom.Bounds Bounds { get; }

        void PushFocus(IFocus focus);

        /// <summary>
        /// Removes focus only if it is on top, and says whether it did.
        /// </summary>
        bool PopFocus(IFocus focus);

        /// <summary>
        /// Moves the camera onto the focus at once.
        /// </summary>
        void SnapFocus();
    }
}
