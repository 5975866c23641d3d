/*
 * Makes its mob strike touching Wood: each act sends the target a BasicAttackInfo with a unit
 * direction toward every Wood it can touch.
 */
using System;
using Cursed.gob.mob;

namespace Cursed.input.ai
{
    public class WoodChopper : Controller
    {

        public override void act(Microsoft.Xna.Framework.GameTime time)
        {
            // Target must be a Mob, or the cast throws.
            Mob m = (Mob)Target;

            foreach (Cursed.gob.Gob gob in m.TouchedGobs)
            {

                if (gob is Wood && m.CanTouch(gob))
                {
                    Microsoft.Xna.Framework.Vector2 direction = gob.GobInfo.Loc - m.GobInfo.Loc;
                    direction.Normalize();
                    BasicAttackInfo info = new BasicAttackInfo();
                    info.Direction = direction;
                    if (Target != null)
                    {
                        Target.control(info);
                    }
                }

            }

        }

        public override void cleanup()
        {
            
        }

    }
}
