using System;
using Microsoft.Xna.Framework;
using Cursed.gob.mob;
using Cursed.gob.mob.kob;

namespace Cursed.input.ai
{
    /// <summary>
    /// Controls a non-player druid: attacks the player druid while it has no energy, otherwise
    /// defends against the player's familiar, and rests when its mana is too low to cast.
    /// </summary>
    public class EvilDruidControl : Controller
    {
        Druid druid;
        MouseCursorInfo mci;
        bool resting;

        public EvilDruidControl(Druid druid)
        {
            this.druid = druid;
            this.mci = new MouseCursorInfo();
            Push(druid);

            resting = false;
        }

        public override void act(GameTime time)
        {
            Druid playerDruid = null;
            Familiar playerFam = null;
            // Hysteresis: once mana is too low for a cast the druid rests until it regains half its
            // maximum, so it does not flicker between resting and casting.
            if (druid.DruidInfo.CurrentMana < .02f)
                resting = true;
            if (druid.DruidInfo.CurrentMana >= druid.DruidInfo.MaxMana * 0.5f)
                resting = false;

            foreach (Mob m in druid.SeenMobs)
            {
                if (m is Druid)
                {
                    Druid d = (Druid)m;
                    if (d.DruidInfo.IsPlayer)
                        playerDruid = d;
                }
                if (m is Familiar)
                {
                    Familiar f = (Familiar)m;
                    if(f.Master.DruidInfo.IsPlayer)
                        playerFam = f;
                }
            }

            // With no player druid in sight the druid does nothing this frame, not even finishing
            // a trail.
            if (playerDruid == null) return;

            mci.Type = MouseType.None;
            if (playerDruid.KobInfo.Energy < 1 && !resting)
            {
                mci.Clicked = true;
                // Each frame the cursor moves 10% of the way toward the target, so the aim trails
                // smoothly rather than snapping.
                mci.Mouse = 0.1f * playerDruid.GobInfo.Loc + 0.9f * mci.Mouse;
                mci.Type = MouseType.Offensive;
                druid.control(mci);
            }
            else if( playerFam != null && !resting)
            {
                mci.Clicked = true;
                // Aims at the midpoint between the familiar and this druid.
                Vector2 loc = playerFam.GobInfo.Loc * 0.5f + druid.GobInfo.Loc * 0.5f;
                mci.Mouse = 0.1f * loc + 0.9f * mci.Mouse;
                mci.Type = MouseType.Defensive;
                druid.control(mci);
            }
            else
            {
                MouseTrailInfo info = new MouseTrailInfo();
                info.Finished = true;
                druid.control(info);
            }
        }

        public override void cleanup()
        {
        }
    }
}
