/*
 * A demon bound to a druid master. It takes its Mean value from the master when one is set,
 * ignores all damage, and cannot touch its master or the master's wood. It plays sounds on summon
 * and dismiss, and it registers two controllers that Unload removes before base.Unload runs.
 */
using Cursed.input;
using Cursed.input.ai;
using Cursed.sound;
using Microsoft.Xna.Framework;

namespace Cursed.gob.mob.kob {
    public class Familiar : Demon {

		protected Druid master;
        protected GreedyFamiliarControl familiarControl;
		protected WoodChopper woodChopper;

		public Familiar(CursedGame game, FamiliarInfo info) : base(game, info) {
			Transient = true;
			// This writes SpinAttack onto the info object passed in, so that shared object keeps
			// the flag after construction.
			info.SpinAttack = true;
		}

		public override bool Mean {
			get {
				if (Master != null) return Master.Mean;
				return mean;
			}
		}

		public override void Load() {
			base.Load();
            SoundIDs.FamiliarSummon(CursedGame).play();
		}

		protected override void addControllers() {
			familiarControl = new GreedyFamiliarControl(this);
			CursedGame.AddController(familiarControl);

			woodChopper = new WoodChopper();
			woodChopper.Push(this);
			CursedGame.AddController(woodChopper);
		}

		public override void Unload() {
            SoundIDs.FamiliarDismiss(CursedGame).play();
            CursedGame.RemoveController(familiarControl);
			CursedGame.RemoveController(woodChopper);
			base.Unload();
		}

        public override void takeDamage(float damage, Gob source) {
            //invulnerable
        }

		public override bool CanTouch(Gob other) {
			if (other == Master ||
				other is Wood && ((Wood)other).Source == Master)
				return false;


			// Warrens are excluded only when the master is the druid player; any other master
			// falls through to base.CanTouch.
			if (Master == CursedGame.DruidPlayer &&
				other is Warren) return false;

			return base.CanTouch(other);
		}

		public Druid Master {
			get {
				return master;
			}
			set {
				master = value;
			}
		}

		public FamiliarInfo FamiliarInfo {
			get{
				return (FamiliarInfo) info;
			}
		}

		public override void updateColor() {
            //do nothing; we don't want that just yet.
		}

    }
}
