/*
 * Sends an EscapeControlInfo to the target only on the frame Escape changes from up to down, so
 * holding the key does not repeat it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Cursed.input
{
    public class EscControl : Controller
    {
        bool escapeDown;

        public EscControl()
        {
            escapeDown = false;
        }

        public override void act(GameTime time)
        {
            bool isDown = Keyboard.GetState()[Keys.Escape] == KeyState.Down;
            if (isDown && !escapeDown && Target != null)
            {
                Target.control(new EscapeControlInfo());
            }
            // The key state is updated even when there is no target, so an earlier press is not
            // replayed later.
            escapeDown = isDown;
        }

        public override void cleanup()
        {
        }
    }
}
