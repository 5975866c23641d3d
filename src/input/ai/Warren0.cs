/*
 * Scripts the companion Warren through a tutorial of dialog and on-screen instruction stickers.
 * The boolean flags form a chain (asked for wood, saw wood, saw the monster, taught casting,
 * summoned the familiar, taught life), each stage gated on the one before and advanced by what
 * Warren sees or which labelled trigger zone he touches. Nearly every act ends by steering Warren
 * toward the druid player through chaseDruid. say replaces the previous dialog, so at most one
 * dialog from this controller exists at a time, and each sticker is added only once
 * lastDlog.Loaded is false.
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
    public class Warren0 : Controller {

        protected CursedGame game;
        protected Warren warren;

        private bool askedWood;
        private bool seenWood;

        private bool seenMonster;

        private bool taughtCasting;

        private bool summonedFamiliar;

        private bool taughtLife;

        private bool castLife;

        /// <summary>
        /// Each sticker is created at most once, guarded by its null check; only the wood and
        /// summon stickers are later removed.
        /// </summary>
        private Sticker castWoodSticker;
        private Sticker summonSticker;
        private Sticker castLifeSticker;

        private DialogMob lastDlog;

        public Warren0(Warren warren) {
            game = warren.CursedGame;
            this.warren = warren;
            Push(warren);

            askedWood = false;
            lastDlog = null;
            castWoodSticker = null;
            castLifeSticker = null;
            seenWood = false;
            seenMonster = false;
            taughtCasting = false;
            summonedFamiliar = false;
            taughtLife = false;
            castLife = false;
        }

        /// <summary>
        /// Removes the previous dialog gob before adding the new one, so a new line cuts off
        /// whatever Warren was still saying; on the first call lastDlog is still null.
        /// </summary>
        protected void say(string message, float timing) {
            game.RemoveGob(lastDlog);
            DialogMobInfo info = new DialogMobInfo();
            info.Label = "Warren";
            info.Line = new Line("Warren", 0, timing, message);
            game.AddGob(lastDlog = info.Create(game) as DialogMob);
        }

        /// <summary>
        /// Scales the direction by the distance to the druid: beyond 3 it is full speed, from 2 to
        /// 3 a quarter, from 1.5 to 2 zero, and at 1.5 or less a quarter speed backwards, so Warren
        /// settles about 1.5 to 2 units away. At distance 2.5, for example, the direction is
        /// multiplied by 0.25.
        /// </summary>
        protected void chaseDruid() {

            Vector2 druidLoc = game.DruidPlayer.GobInfo.Loc;
            Vector2 warrenLoc = warren.GobInfo.Loc;
            Vector2 direction = game.DruidPlayer.FindMe(warren).From(warren.GobInfo.Loc, warren.GobInfo.ViewRange);
            double dist = (druidLoc - warrenLoc).Length();
            if (dist <= 3 && dist > 2) direction *= 0.25f;
            if (dist <= 2 && dist > 1.5) direction *= 0f;
            if (dist <= 1.5) direction *= -0.25f;

            DirectionControlInfo dci = new DirectionControlInfo();
            dci.Direction = direction;
            warren.control(dci);
        }

        public override void act(GameTime time) {

            // Nothing runs, not even following, until a druid player exists.
            if(game.DruidPlayer == null) return;

            if (!askedWood) {
                

                // Warren stays stuck, so the collider does not copy physics results back into him,
                // until a Wood is seen.
                warren.MobInfo.Stuck = true;

                string message = "Oh good you're alive!;";
                message += "I'm glad to see you're alright...;";
                message += "...Last thing I remember is getting this nasty bump on my head.;";
                message += "Some initiation ceremony, huh?;";
                message += "I'm not sure what happened, but it seems to have affected your initiation...;";
                message += "Can you cast your entangling spell?";
                say(message, 5);
                askedWood = true;

            }

            if (!seenWood) {
                // The sticker is placed at an offset of (0, -1) from Warren's location once the
                // opening dialog is no longer loaded.
                if (askedWood && !lastDlog.Loaded && castWoodSticker == null) {
                    StickerInfo si = new StickerInfo();
                    si.Preset = "CastWood";
                    si.Depth = -0.1f;
                    si.Loc = warren.GobInfo.Loc - new Vector2(0, 1);
                    game.AddGob(castWoodSticker = si.Create(game) as Sticker);
                }
                // Any Wood among the mobs Warren sees ends this stage; the return skips chaseDruid
                // for this one frame.
                foreach (Mob mob in warren.SeenMobs) {
                    if (mob is Wood) {
                        seenWood = true;
                        game.RemoveGob(castWoodSticker);

                        string dialog = "Thats strange...I...";
                        dialog += ";Wait, What was that?";
                        dialog += ";Let's get out of here!";
                        dialog += ";I'll follow you...";
                        say(dialog, 2);
                        warren.MobInfo.Stuck = false;
                        return;
                    }
                }
            }

           

            if (seenWood && !seenMonster) {
                // The cast requires the gob labelled "seemonster" to be a TriggerZone; it is
                // looked up on every frame until Warren touches it.
                TriggerZone tz = (TriggerZone)game.GetFirstLabeledGob("seemonster");
                if (tz.TouchedGobs.Contains(warren)) {
                    seenMonster = true;
                    string dialog = "Oh spirits, what is that?!";
                    dialog += ";Quick, Down the hallway to the left!";
                    dialog += ";See if you can slow it down with your spell...";

                    say(dialog, 2);
                }
            }

            if (seenMonster && !taughtCasting) {
                TriggerZone tz = (TriggerZone)game.GetFirstLabeledGob("hidecloset");
                if (tz.TouchedGobs.Contains(warren)) {
                    taughtCasting = true;
                    string dialog = "Those were evil spirits! Real evil spirits!";
                    dialog += ";Why didn't you summon your familiar?";
                    dialog += ";Don't look at me, you know I don't have one.";
                    dialog += ";What do you mean you don't remember!?";
                    dialog += ";You've been training your whole life for this!";
                    dialog += ";That blast must have boggled your mind.";
                    dialog += ";Here let me show you...";

                    say(dialog, 3);
                }
            }

            if (taughtCasting && !summonedFamiliar) {
                // Unlike the wood sticker, this one sits at a fixed world location rather than
                // near Warren.
                if (!lastDlog.Loaded && summonSticker == null) {
                    StickerInfo si = new StickerInfo();
                    si.Preset = "SummonInstructions";
                    si.Depth = -0.1f;
                    si.Loc = new Vector2(-15, 3);
                    game.AddGob(summonSticker = si.Create(game) as Sticker);
                }
                // Any Familiar among the mobs Warren sees ends the stage and removes the summon
                // sticker.
                foreach (Mob mob in warren.SeenMobs) {
                    if (mob is Familiar) {
                        game.RemoveGob(summonSticker);
                        summonedFamiliar = true;
                    }
                }
            }

            // Runs once, on the same frame the familiar is first seen.
            if (summonedFamiliar && !taughtLife) {
                taughtLife = true;

                string dialog = "There you go.";
                dialog += ";Ok listen closely, you can't kill those spirits.";
                dialog += "; They're already dead, so to speak.";
                dialog += ";You need to first bring it to the living plane to kill it.";
                dialog += ";Use your life spell to bring them this plane...";
                dialog += ";And your familiar will take care of the rest.";
                dialog += ";Now come on, lets get out of here.";

                say(dialog, 3);
            }

            // taughtLife stays true from here on, so this check runs every frame; the null check
            // keeps it to a single sticker.
            if (taughtLife) {
                if (!lastDlog.Loaded && castLifeSticker == null) {
                    StickerInfo si = new StickerInfo();
                    si.Preset = "AttackInstructions";
                    si.Depth = -0.1f;
                    si.Loc = new Vector2(-15, 3);
                    game.AddGob(castLifeSticker = si.Create(game) as Sticker);
                }
            }


            chaseDruid();
        }

        public override void cleanup() {

        }
    }
}
