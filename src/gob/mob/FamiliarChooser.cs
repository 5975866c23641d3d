/*
 * A clickable button that follows the druid player and, when clicked, makes the druid summon,
 * dismiss or teleport its familiar. The button's FamiliarChooserInfo supplies the action code and
 * the offset from the druid. Load picks a sticker from that code and registers a mouse controller
 * with this object pushed onto it, and Unload removes that controller again. Update moves the
 * button each frame, and control turns a click inside its shape into the matching call on the
 * druid.
 */
using System.Timers;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Cursed.input;
using Cursed.geom;
using Cursed.sound;
using Cursed.view.renders;

namespace Cursed.gob.mob {
	public class FamiliarChooser : Mob {

		RenderInfo stickerInfo;
        MouseController mouseController;

		public FamiliarChooser(CursedGame game, FamiliarChooserInfo info) : base(game, info) {
            Transcendent = true;
			Inert = false;
            Transient = true;
            IsEffect = false;
		}

		public override void Load() {
			// The hit area is set before base.Load runs, and control tests clicks against it.
			shape = new Circle(Vector2.Zero, 0.5f);
			base.Load();
			stickerInfo = null;

			// Codes -2 and -1 get the teleport and dismiss stickers, and codes 0 and 1 get
			// familiar stickers. Any other code leaves stickerInfo null, so no sticker render is
			// added.
			switch (FamiliarChooserInfo.WhichFamiliar) {
                case -2:
                    stickerInfo = view.RenderPresets.GetPreset("FamiliarTeleport");
					break;
                case -1:
                    stickerInfo = view.RenderPresets.GetPreset("FamiliarDismiss");
                    break;
                case 0:
				stickerInfo = view.RenderPresets.GetPreset("Familiar0");
				break;
				case 1:
				stickerInfo = view.RenderPresets.GetPreset("Familiar1");
				break;
			}

			if (stickerInfo != null) renders.Add(new RenderPair(stickerInfo.Render, stickerInfo));
            // The controller is registered here and removed in Unload, so each Load should be
            // paired with one Unload.
            mouseController = new MouseController(CursedGame.Camera, CursedGame.Window);
            mouseController.Push(this);
            CursedGame.AddController(mouseController);
		}

        public override void Unload()
        {
            CursedGame.RemoveController(mouseController);
            base.Unload();
        }

        public override void Update(GameTime gameTime) {
			// With no druid player the button stays where it last was. Otherwise it sits at the
			// druid's location plus Offset, which defaults to 1.5 along Y.
			if (CursedGame.DruidPlayer != null)
				GobInfo.Loc = CursedGame.DruidPlayer.GobInfo.Loc + FamiliarChooserInfo.Offset;
			updateRenderTransform(stickerInfo);
			base.Update(gameTime);
		}

		public override void control(ControlInfo cInfo) {
            if (cInfo is MouseCursorInfo) {
                MouseCursorInfo mouseInfo = (MouseCursorInfo)cInfo;
                if (mouseInfo.Clicked && CursedGame.DruidPlayer != null) {
                    // A click counts only if a 0.1 circle at the mouse point overlaps this
                    // button's shape. Code 0 or higher summons that familiar index, -1 dismisses
                    // and -2 teleports.
                    if (Shape.intersects(new Circle(mouseInfo.Mouse, 0.1f))) {
                        if (FamiliarChooserInfo.WhichFamiliar >= 0)
                        {
                            CursedGame.DruidPlayer.SummonFamiliar(FamiliarChooserInfo.WhichFamiliar);
                        }
                        else if (FamiliarChooserInfo.WhichFamiliar == -1)
                        {
                            CursedGame.DruidPlayer.DismissFamiliar();
                        }
                        else if (FamiliarChooserInfo.WhichFamiliar == -2)
                        {
                            CursedGame.DruidPlayer.TeleportFamiliar();
                        }
                    }
                }
            }
			// base.control runs for every input, whether or not it was a click.
			base.control(cInfo);
		}

		public FamiliarChooserInfo FamiliarChooserInfo {
			get { return (FamiliarChooserInfo)info; }
		}
	}
}
