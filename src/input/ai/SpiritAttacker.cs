/*
 * Attacks the familiar's current goal when the goal is among the touched gobs and its energy is
 * above -1, aiming from the familiar's location toward it. The attack becomes a spin when spin
 * attacks are enabled and more than one such demon is touched.
 */
using System;
using Microsoft.Xna.Framework;
using Cursed.gob.mob;
using Cursed.gob.mob.ai;
using Cursed.gob.mob.kob;
using Cursed.gob;

namespace Cursed.input.ai
{
    class SpiritAttacker : Controller
    {
        Familiar self;

        public SpiritAttacker(Familiar dmn)
        {
            self = dmn;
        }

        public override void act(GameTime time)
        {
            foreach (Gob thing in self.TouchedGobs)
            {
                if (thing is Demon && thing.Equals(self.Goal)
                    && (thing as Demon).DemonInfo.Energy > -1 )
                {
                    BasicAttackInfo action = new BasicAttackInfo();
                    action.Direction = thing.GobInfo.Loc - self.GobInfo.Loc;
                    action.Direction.Normalize();
                    if (self.DemonInfo.SpinAttack && countMarkedDemons() > 1)
                        action.Type = BasicAttackInfo.ATTACKTYPE.SPIN;
                    if (Target != null)
                    {
                        Target.control(action);
                    }
                    // Returning here limits each call to at most one attack.
                    return;
                }

            }
        }

        /// <summary>
        /// Counts the touched demons with energy above -1, excluding the familiar itself.
        /// </summary>
        int countMarkedDemons()
        {
            int result = 0;
            foreach (Gob thing in self.TouchedGobs)
            {
                if (thing is Demon && (object)thing != (object)self && (thing as Demon).DemonInfo.Energy > -1)
                    result++;
            }
            return result;
        }

        public override void cleanup()
        {
            
        }
    }
}
