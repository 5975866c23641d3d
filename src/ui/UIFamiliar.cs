/*
 * Cursor-driven mob. On Load it spawns a wand gob and registers a gamepad controller that drives
 * this mob, and each mouse cursor input moves the wand to the pointer.
 */
using Microsoft.Xna.Framework;
using Cursed.gob;
using Cursed.view;
using Cursed.view.renders;
using Cursed.gob.mob;
using Cursed.input;

namespace Cursed.ui {
    public class UIFamiliar : Mob {
        private GamePadController gamePadController;
        private Wand wand;

        public UIFamiliar(CursedGame game, UIFamiliarInfo info) : base(game, info) { }

        public override void Load() {
            // HasHands is cleared before base.Load, so no arm renders are created.
            HasHands = false;
            base.Load();
            shape = new Cursed.geom.Circle(Vector2.Zero, .5f);
            WandInfo wandInfo = new WandInfo();
            wand = (Wand)wandInfo.Create(CursedGame);
            CursedGame.AddGob(wand);
            
            gamePadController = new GamePadController(CursedGame.Camera, CursedGame.Window);
            gamePadController.Push(this);
            CursedGame.AddController(gamePadController);
        }

        public override void Unload() {
            // Removing the controller registered in Load detaches this mob from gamepad input
            // before the base cleanup runs.
            CursedGame.RemoveController(gamePadController);
            base.Unload();
        }

        public override void control(ControlInfo info) {
            if(info is MouseCursorInfo) {
                MouseCursorInfo mci = (MouseCursorInfo)info;
                wand.GobInfo.Loc = mci.Mouse;
            }
            // Every input, cursor or not, still goes through Mob.control.
            base.control(info);
        }
    }
}
