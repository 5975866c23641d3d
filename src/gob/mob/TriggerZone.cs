/*
 * Defines trigger zones: rectangular mobs, drawn only while the editor is active. Each frame, if a
 * qualifying gob touches a zone, the zone marks itself and every gob sharing its label as
 * triggered. TriggerZoneInfo's four flags choose which gobs qualify; by default the player druid
 * and other druids do, and the label is "door". DialogTriggerZone accepts only familiars. At
 * construction it registers a DialogController for its scene with itself pushed as that
 * controller's target.
 */
using Cursed.geom;
using Cursed.gob.mob.kob;
using Cursed.input;
using Cursed.view;
using Cursed.view.renders;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace Cursed.gob.mob
{
    public class TriggerZoneInfo: MobInfo
    {
        float width, height;
        bool byPlayer, byDruid, byFamiliar, byMonster;

        public TriggerZoneInfo()
        {
            width = 1;
            height = 1;
            // Default label, so a zone that is not relabelled sets Triggered on gobs labelled
            // "door".
            Label = "door";
            Depth = Const.TriggerZoneDepth;
            byPlayer = true;
            byDruid = true;
            byFamiliar = false;
            byMonster = false;
        }

        public override Gob Create(CursedGame game)
        {
            return new TriggerZone(game, this);
        }

        public bool ByPlayer { get { return byPlayer; } set { byPlayer = value; } }
        public bool ByDruid { get { return byDruid; } set { byDruid = value; } }
        public bool ByFamiliar { get { return byFamiliar; } set { byFamiliar = value; } }
        public bool ByMonster { get { return byMonster; } set { byMonster = value; } }

        /// <summary>
        /// Size of the zone's Rect, built in Load; the default is 1 by 1.
        /// </summary>
        public float Width { get { return width; } set { width = value; } }
        public float Height { get { return height; } set { height = value; } }

    }

    public class DialogTriggerZoneInfo : TriggerZoneInfo
    {
        int scene;
        public int Scene { get { return scene; } set { scene = value; } }
        public override Gob Create(CursedGame game)
        {
            return new DialogTriggerZone(game, this);
        }
    }


    public class TriggerZone : Mob
    {
        public TriggerZone(CursedGame game, TriggerZoneInfo info)
            :base(game, info)
        {
            Transcendent = true;
        }

        public override void Load()
        {
            // Built in Load rather than the constructor, so size changes made to the info before
            // Load take effect.
            shape = new Rect(Vector2.Zero, TriggerZoneInfo.Width, TriggerZoneInfo.Height);
            renderInfo = new SpriteRenderInfo(shape.Bounds);
            renderInfo.Texture = CursedGame.textureLib.GetTexture("square");
            // Translucent yellow (red .8, green .8, blue 0, alpha .4), seen only through the
            // editor-gated Draw.
            renderInfo.Mask = new Microsoft.Xna.Framework.Graphics.Color(.8f, .8f, 0, 0.4f);
            addRender(this.CursedGame.getRender(Render.RenderType.SpriteRender), renderInfo);
            
        }

        protected virtual bool canTrigger(Gob gob)
        {
            // The player druid is matched by reference. ByDruid excludes that reference, so the
            // two flags cover disjoint druids. A Kob counts as a monster only when Mean is true.
            if (TriggerZoneInfo.ByPlayer && gob == CursedGame.DruidPlayer) return true;
            else if (TriggerZoneInfo.ByDruid && gob is Druid && gob != CursedGame.DruidPlayer) return true;
            else if (TriggerZoneInfo.ByFamiliar && gob is Familiar) return true;
            else if (TriggerZoneInfo.ByMonster && gob is Kob && ((Kob)gob).Mean) return true;
            else return false;
        }

        public override void Update(GameTime gameTime)
        {
            // Reset every frame, so the zone's own flag is true only while a qualifying gob is
            // touching. The labelled gobs below are only ever set true here, never cleared.
            GobInfo.Triggered = false;
            foreach (Gob gob in this.TouchedGobs)
            {
                if (canTrigger(gob))
                {
                    this.GobInfo.Triggered = true;
                    // One qualifying gob is enough, so the rest are not checked.
                    break;
                }
            }
            if (this.GobInfo.Triggered)
            {
                ICollection<Gob> gobs = CursedGame.GetLabeledGobs(GobInfo.Label);
                foreach (Gob g in gobs)
                {
                    g.GobInfo.Triggered = true;
                }
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// Empty override, so the base PostUpdate never runs for zones.
        /// </summary>
        public override void PostUpdate()
        {

        }

        public TriggerZoneInfo TriggerZoneInfo { get { return (TriggerZoneInfo)info; } }

        public override void Draw(GameTime gameTime)
        {
            // Zones are invisible outside the editor.
            if(Cursed.editor.Editor.active)
                base.Draw(gameTime);
        }
    }

    public class DialogTriggerZone : TriggerZone, input.IControllable
    {
        public DialogTriggerZone(CursedGame game, DialogTriggerZoneInfo info)
            : base(game, info)
        {
            // The controller is created and registered as soon as the zone is constructed, for the
            // scene in the info.
            DialogController dc = new DialogController(game, info.Scene);
            game.AddController(dc);
            dc.Push(this);
        }

        public override void control(input.ControlInfo cInfo)
        {
        }

        protected override bool canTrigger(Gob gob)
        {
            // Both conditions must hold. Since ByFamiliar defaults to false, a dialog zone fires
            // only if ByFamiliar is set true.
            if (!(gob is Familiar)) return false;
            return base.canTrigger(gob);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }
    }
}
