/*
 * Default movement, depth, view range and appearance for a flying familiar; Create builds a
 * Familiar that uses this info.
 */
using Microsoft.Xna.Framework;
using Cursed.gob.mob.kob;


namespace Cursed.gob.mob.kob {
    public class FamiliarInfo : DemonInfo {

        public FamiliarInfo() {
			Thrust = 1.2f;
			Drag = 0.25f;
			Depth = Const.FamiliarDepth;
			Mass = 0.1f;
			LungeDuration = 1f;
			ViewRange = 10.0f;
			Label = "familiar";
			Preset = "Familiar0";
			Flying = true;
        }

		public override Gob Create(CursedGame game) {
			return new Familiar(game, this);
		}
    }
}
