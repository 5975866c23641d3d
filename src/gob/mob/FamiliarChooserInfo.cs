/*
 * Holds the settings for one familiar chooser button: the action code it triggers, its offset from
 * the druid, and its frame preset and depth. Create builds the FamiliarChooser that reads these
 * settings.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Cursed.gob.mob {
    public class FamiliarChooserInfo : MobInfo {

		private int whichFamiliar;
		private Vector2 offset;

        public FamiliarChooserInfo() {
			whichFamiliar = 0;
			offset = new Vector2(0, 1.5f);
			Preset = "SummonFrame";
            Depth = Const.ChooserDepth;
        }

        public override Gob Create(CursedGame game) {
            return new FamiliarChooser(game, this);
        }

		public int WhichFamiliar {
			get { return whichFamiliar; }
			set { whichFamiliar = value; }
		}

		public Vector2 Offset {
			get { return offset; }
			set { offset = value;  }
		}
    }
}
