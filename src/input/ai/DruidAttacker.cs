/*
 * Each act issues one basic attack toward every Druid the demon is touching, using the unit vector
 * from the demon to that druid as the attack direction. With no Target the attack is built but not
 * sent.
 */
using System;
using Microsoft.Xna.Framework;
using Cursed.gob.mob.kob;
using Cursed.gob;
using Cursed.geom;

namespace Cursed.input.ai {
    public class DruidAttacker : Controller {

        Demon demon;

        public DruidAttacker(Demon mob) {
            demon = mob;
        }

        public override void act(GameTime time) {
            // If touching a druid, attack
            foreach (Gob gob in demon.TouchedGobs) {
                if (gob is Druid) {
                    BasicAttackInfo attack = new BasicAttackInfo();
                    Vector2 direction = gob.GobInfo.Loc - demon.GobInfo.Loc;
                    direction.Normalize();
                    attack.Direction = direction;
                    if (Target != null) {
                        Target.control(attack);
                    }
                }
            }
        }

        public override void cleanup() {

        }
    }
}
