/*
 * Plays a dialog scene once its target is triggered. act latches activation from the target gob's
 * Triggered flag and then counts seconds from that point. It spawns a DialogMob for each line
 * whose StartTime has passed and removes the line so it spawns only once.
 */
using System.Collections.Generic;
using Cursed.gob;
using Microsoft.Xna.Framework;
using Cursed.gob.mob;
using Cursed.view.renders;

namespace Cursed.input
{
    class DialogController : Controller
    {
        CursedGame game;
        List<Line> dialog;
        float elapsedTime;
        bool activated = false;

        public DialogController(CursedGame game, int scene)
        {
            this.game = game;
            this.dialog = Dialog.getScene(scene);
            this.elapsedTime = 0;
        }

        public override void act(GameTime time)
        {
            // Target must be a Gob, since it is cast here.
            if (!activated && ((Gob)Target).GobInfo.Triggered)
            {
                activated = true;
            }
            if (activated)
            {
                elapsedTime += (float)time.ElapsedGameTime.TotalSeconds;
                // Lines are removed after the loop because removing from dialog inside its foreach
                // would invalidate the enumerator. Example: a line at StartTime 2 spawns on the
                // first act at least 2 s after the trigger.
                List<Line> dialogueToBeRemoved = new List<Line>();
                foreach (Line line in dialog)
                {
                    if (line.StartTime <= elapsedTime)
                    {
                        dialogueToBeRemoved.Add(line);
                        DialogMobInfo dmi = new DialogMobInfo();
                        dmi.Label = line.Label;
                        dmi.Line = line;
                        game.AddGob(new DialogMob(game, dmi));
                    }
                }
                foreach (Line line in dialogueToBeRemoved)
                {
                    dialog.Remove(line);
                }
            }
        }

        public override void cleanup()
        {
        }
    }
}
