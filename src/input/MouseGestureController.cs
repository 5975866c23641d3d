using Microsoft.Xna.Framework;
using Cursed.view;
using Cursed.input.util;

namespace Cursed.input
{
    /// <summary>
    /// Builds trails as MouseTrailController does, but sends only a GestureInfo when a trail
    /// finishes. The cursor and the trail itself are left to the mouse and trail controllers, so
    /// a stroke is not cast twice.
    /// </summary>
    public class MouseGestureController : MouseTrailController
    {
        public MouseGestureController(ICamera camera, GameWindow window) : base(camera, window)
        {
        }

        public override void act(GameTime time)
        {
            updateTrail();

            if (trailInfo.Finished)
            {
                GestureInfo gestureInfo = new GestureInfo();
                gestureInfo.Gesture = new WGesture(trailInfo.Trail);
                gestureInfo.Type = trailInfo.Type;
                if (Target != null) Target.control(gestureInfo);

                trailInfo = new MouseTrailInfo();
            }
        }
    }
}
