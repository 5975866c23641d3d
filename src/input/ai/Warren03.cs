/*
 * Drives Warren's level-3 remarks. Each act call checks three trigger zones. The first time Warren
 * touches a zone he says its line set, and then the method chases the druid. The three flags act
 * as one-shot latches, so each remark happens at most once per Warren03 instance, and once a flag
 * is set its zone is no longer looked up.
 */
namespace Cursed.input.ai
{
    using Cursed.gob;
    using Cursed.gob.mob;
    using Cursed.gob.mob.kob;
    using Microsoft.Xna.Framework;

    public class Warren03 : Warren0
    {
        private bool level3;

        private bool level3exit;

        private bool wrongway;

        public Warren03(Warren warren)
            : base(warren)
        {
            this.level3 = false;
            this.level3exit = false;
            this.wrongway = false;
        }

        public override void act(GameTime time)
        {
            #region level3

            // Without a druid player the method returns before the chase as well, so Warren does
            // nothing this frame.
            if (this.game.DruidPlayer == null)
            {
                return;
            }

            TriggerZone zone;
            string sayString;
            if (!this.level3)
            {
                // The cast requires the gob labeled "level3" to be a TriggerZone, or it throws
                // InvalidCastException.
                zone = (TriggerZone)this.game.GetFirstLabeledGob("level3");
                if (zone.TouchedGobs.Contains(warren))
                {
                    this.level3 = true;
                    sayString = "I haven't been down here in ages";
                    // The pieces are joined with semicolons into one string before being passed to
                    // say.
                    sayString += ";I'm not even sure which way is out...";
                    this.say(sayString, 3f);
                }
            }

            if (!this.level3exit)
            {
                zone = (TriggerZone)this.game.GetFirstLabeledGob("level3exit");
                if (zone.TouchedGobs.Contains(warren))
                {
                    this.level3exit = true;
                    sayString = "Theres the exit!";
                    sayString += ";Come on lets go!";
                    this.say(sayString, 3f);
                }
            }

            if (!this.wrongway)
            {
                zone = (TriggerZone)this.game.GetFirstLabeledGob("wrongway");
                if (zone.TouchedGobs.Contains(warren))
                {
                    this.wrongway = true;
                    sayString = "Not this way!";
                    sayString += ";Definetly not this way!";
                    sayString += ";RUN!";
                    // This warning passes 1f to say, where the other two remarks pass 3f.
                    this.say(sayString, 1f);
                }
            }

            #endregion level3
            this.chaseDruid();
        }
    }
}
