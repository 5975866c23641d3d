using Microsoft.Xna.Framework;
using Cursed.geom;
using Cursed.view.renders;

namespace Cursed.gob.mob {
    public class StickerInfo : MobInfo {
        public override Gob Create(CursedGame g) {
            return new Sticker(g, this);
        }
    }

    /// <summary>
    /// A hint picture an AI shows for a while: drawn from its Preset, lying still; nothing touches
    /// it and saved levels leave it out.
    /// </summary>
    public class Sticker : Mob {
        public Sticker(CursedGame game, StickerInfo info) : base(game, info) {
            IsEffect = true;
            Transcendent = true;
            Transient = true;
        }

        public override void Load() {
            base.Load();
            // Gobs without a shape are never drawn; the sticker's covers its picture.
            Bounds bounds = ((SpriteRenderInfo)renderInfo).Bounds;
            shape = new Rect(Vector2.Zero, bounds.Width, bounds.Height);
        }
    }
}
