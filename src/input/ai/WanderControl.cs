/*
 * Makes a target wander. The controller keeps a random unit direction and a countdown of up to 5
 * seconds. Each act subtracts the frame time; when the countdown runs out it picks a new direction
 * and duration. The current direction goes to the target on every act.
 */
using System;
using Microsoft.Xna.Framework;

namespace Cursed.input.ai
{
    public class WanderControl : Controller
    {
        CursedGame game;
        Vector2 direction;
        float timeWalking;
        public WanderControl(CursedGame game)
        {
            this.game = game;
            // Initial walking time is uniform in [0, 5) seconds.
            timeWalking = (float)CursedGame.Random.NextDouble() * 5;
            chooseDirection();
        }

        void chooseDirection() {
            // Each component lies in [-0.5, 0.5) before normalising to unit length.
            direction = new Vector2((float)CursedGame.Random.NextDouble() - .5f, (float)CursedGame.Random.NextDouble() - .5f);
            direction.Normalize();
        }

        public override void act(GameTime time)
        {
            // Update timer
            // Go a random direction
            timeWalking -= time.ElapsedGameTime.Milliseconds * .001f;
            if (timeWalking < 0)
            {
                timeWalking = (float)CursedGame.Random.NextDouble() * 5;
                chooseDirection();
            }
            // The timer keeps running with no target, but no direction is sent.
            if (Target != null)
            {
                DirectionControlInfo info = new DirectionControlInfo();
                info.Direction = direction;
                Target.control(info);
            }
        }

        public override void cleanup()
        {
        }
    }
}
