using Cursed.input.util;

namespace Cursed.input
{
    /// <summary>
    /// A finished mouse stroke read as a gesture, with the button it was made with.
    /// </summary>
    public class GestureInfo : ControlInfo
    {
        private WGesture gesture;
        private MouseType type;

        public WGesture Gesture
        {
            get { return gesture; }
            set { gesture = value; }
        }

        public MouseType Type
        {
            get { return type; }
            set { type = value; }
        }
    }
}
