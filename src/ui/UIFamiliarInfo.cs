using Cursed.gob;
using Cursed.gob.mob;

namespace Cursed.ui {
    /// <summary>
    /// The familiar of the start screen; it flies, as the start screen has no ground.
    /// </summary>
    public class UIFamiliarInfo : MobInfo {
        public UIFamiliarInfo() {
            Preset = "Familiar0";
            Flying = true;
        }

        public override Gob Create(CursedGame g) {
            return new UIFamiliar(g, this);
        }
    }
}
