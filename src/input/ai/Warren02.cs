/*
 * Extends the Warren script for a second area with three independent one-shot dialogs, each fired
 * on the first frame Warren touches the trigger zone labelled "level2", "doorRoom" or
 * "mainEntrance". It overrides act entirely, so none of the base tutorial stages run; only say,
 * chaseDruid and the shared game and warren fields are reused. The zones are checked in a fixed
 * order each frame, and since say replaces the current dialog, a later zone touched in the same
 * frame cuts off an earlier one's dialog.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Cursed.gob.mob.kob;
using Cursed.gob;
using Cursed.geom;
using Cursed.gob.mob;
using Cursed.gob.tile;
using Microsoft.Xna.Framework.Graphics;
namespace Cursed.input.ai {
    public class Warren02 : Warren0 {

        /// <summary>
        /// Set once and never reset, so each dialog plays at most once per controller.
        /// </summary>
        private bool level2;
        private bool doorRoom;
        private bool mainEntrance;

        public Warren02(Warren warren) : base(warren) {
            level2 = false;
            doorRoom = false;
            mainEntrance = false;
        }

        public override void act(GameTime time) {
            if (game.DruidPlayer == null) return;

            // The flags are not chained, so the zones can fire in any order; each lookup repeats
            // every frame until its zone is touched, and each cast needs that labelled gob to be a
            // TriggerZone.
            if (!level2) {
                TriggerZone tz = (TriggerZone)game.GetFirstLabeledGob("level2");
                if (tz.TouchedGobs.Contains(warren)) {
                    level2 = true;
                    string dialog = "The main entrance is just east of here";
                    dialog += ";Did you see that? I could have sworn I saw something";
                    say(dialog, 3);
                }
            }

            if (!doorRoom) {
                TriggerZone tz = (TriggerZone)game.GetFirstLabeledGob("doorRoom");
                if (tz.TouchedGobs.Contains(warren)) {
                    doorRoom = true;
                    string dialog = "The switch is on the other side";
                    dialog += ";Send your familiar around to open it, we can let it once we are on the other side";
                    say(dialog, 3);
                }
            }

            if (!mainEntrance) {
                TriggerZone tz = (TriggerZone)game.GetFirstLabeledGob("mainEntrance");
                if (tz.TouchedGobs.Contains(warren)) {
                    mainEntrance = true;
                    string dialog = "The Door is blocked!";
                    dialog += ";What is going on around here!?...";
                    dialog += ";Evil spirits, all this blood...and now this!";
                    dialog += ";It must have been one of the elders...";
                    dialog += ";But why?";
                    dialog += ";It could have been any of them...";
                    dialog += ";Dear Spritis, it could have been all of them!";
                    dialog += ";We need to get out of here and find them!";
                    dialog += ";There are caves that run under the academy";
                    dialog += ";We can use them to get out";
                    dialog += ";Come on, there an entrance to the south";
                    say(dialog, 3);
                }
            }
            // Unlike the base script, following never pauses, since no stage returns early.
            chaseDruid();
        }
    }
}
