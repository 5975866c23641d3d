using Microsoft.Xna.Framework;

namespace Cursed.view
{
    /// <summary>
    /// Something the camera can follow.
    /// </summary>
    public interface IFocus
    {
        Vector2 Loc { get; }
    }
}
