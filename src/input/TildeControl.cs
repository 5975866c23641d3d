/*
 * Two keyboard controllers. Each polls once per act and sends a control info to its target on the
 * key's down edge. TildeControl needs left Shift held with the tilde key; SpaceControl uses the
 * space bar.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Cursed.input
{
    public class TildeControl: Controller
    {
        bool tildeDown;

        public TildeControl()
        {
            tildeDown = false;
        }

        public override void act(GameTime time)
        {
            // Both keys must be down. Releasing Shift while still holding tilde counts as a
            // release, so pressing Shift again sends another event.
            bool tilde = ((Keyboard.GetState()[Keys.OemTilde] == KeyState.Down && Keyboard.GetState().IsKeyDown(Keys.LeftShift)));
            if (tilde && !tildeDown)
            {
                // Trigger tilde event
                if (Target != null) Target.control(new TildeControlInfo());
            }
            // Remembering the last state means holding the key sends only one event.
            tildeDown = tilde;
        }

        public override void cleanup()
        {
        }
    }

    public class SpaceControl : Controller
    {
        bool spaceDown;

        public SpaceControl()
        {
            spaceDown = false;
        }

        public override void act(GameTime time)
        {
            bool space = Keyboard.GetState()[Keys.Space] == KeyState.Down;
            if (space && !spaceDown)
            {
                // With no target the press is lost, but the state is still recorded, so it does
                // not fire later.
                if (Target != null) Target.control(new SpaceControlInfo());
            }
            spaceDown = space;
        }

        public override void cleanup()
        {
        }
    }
}
