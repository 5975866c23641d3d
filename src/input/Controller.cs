/*
 * A controller is a stack of controllable targets. Target is the most recently pushed one, or null
 * when the stack is empty; subclasses implement act and cleanup.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Cursed.input
{
    public abstract class Controller : Stack<IControllable>
    {
        public abstract void act(GameTime time);
        public abstract void cleanup();

        public IControllable Target
        {
            get
            {
                if (this.Count == 0)
                    return null;
                else
                    return this.Peek();
            }
        }
    }
}
