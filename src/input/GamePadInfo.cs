using Microsoft.Xna.Framework;

namespace Cursed.input
{
    /// <summary>
    /// The left stick (Y up) and whether A went down this frame.
    /// </summary>
    public class GamePadInfo : ControlInfo
    {
        private Vector2 leftStick;
        private bool a;

        public Vector2 LeftStick
        {
            get { return leftStick; }
            set { leftStick = value; }
        }

        public bool A
        {
            get { return a; }
            set { a = value; }
        }
    }
}
