using Microsoft.Xna.Framework;
using Cursed.gob.mob;
using Cursed.gob.mob.kob;

namespace Cursed.input.ai
{
    /// <summary>
    /// Steers a demon along the path to a druid of the other side that it sees, and stops it when
    /// it sees none. Attacking on touch is DruidAttacker's job.
    /// </summary>
    public class DruidSeeker : Controller
    {
        Demon demon;

        public DruidSeeker(Demon demon)
        {
            this.demon = demon;
        }

        public override void act(GameTime time)
        {
            DirectionControlInfo dci = new DirectionControlInfo();
            dci.Direction = Vector2.Zero;

            foreach (Mob mob in demon.SeenMobs)
            {
                if (mob is Druid && ((Druid)mob).Mean != demon.Mean)
                {
                    dci.Direction = mob.FindMe(demon).From(demon.GobInfo.Loc, demon.GobInfo.ViewRange);
                    break;
                }
            }

            if (Target != null) Target.control(dci);
        }

        public override void cleanup()
        {
        }
    }
}
