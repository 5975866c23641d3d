/*
 * Draws the player's wand and a mana gauge at its centre. A non-Mean wand gets a circle sprite and
 * owns a WandCore. Every frame it moves the core onto its own location, feeds it the druid
 * player's mana fraction, and updates and draws it itself; the core turns that fraction into its
 * scale. A Mean wand loads no sprite and no core, so the core branches are skipped for it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Cursed.gob.mob;
using Cursed.geom;
using Cursed.view.renders;

namespace Cursed.gob.mob
{
    public class WandInfo : MobInfo
    {
        public WandInfo()
            : base()
        {
            this.Depth = Const.WandDepth; // wand needs to be above player and trail
        }

        public override Gob Create(CursedGame game)
        {
            return new Wand(game, this);
        }
    }

    public class Wand : Mob
    {
        #region Members

        private Cursed.input.MouseType mouseType;
        private gob.mob.kob.Druid owner;
        private bool strong; // are we ice palacing
        private WandCore core;

        public bool Mean; // for if a wand is a villan wand

        #endregion

        #region Mutators
        public Wand(CursedGame game, WandInfo info)
            : base(game, info)
        {
            this.Transient = true;
            this.Transcendent = true;
            this.strong = false;
        }

        public Cursed.gob.mob.kob.Druid Owner
        {
            get
            {
                return this.owner;
            }
            set
            {
                this.owner = value;
            }
        }

        #endregion

        public override void Load()
        {
            this.shape = new Circle(Vector2.Zero, 0.3f);
            SpriteRenderInfo info = new SpriteRenderInfo(this.shape.Bounds);

            // Only non-Mean wands get a render and a core; a Mean wand stays invisible here.
            if (!this.Mean)
            {
                info.Texture = CursedGame.textureLib.GetTexture("circle");
                this.renderInfo = info;
                this.renderInfo.Mask = new Color(1f, 1f, 1f, 1f);
                addRender(CursedGame.getRender(Render.RenderType.SpriteRender), info);

                WandCoreInfo wc = new WandCoreInfo();
                // Reloading replaces the core and takes any earlier one out of the game first, so
                // the old core does not linger.
                if (this.core != null)
                    this.CursedGame.RemoveGob(this.core);
                this.core = new WandCore(this.CursedGame, wc);
                this.core.Load();
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (this.core != null)
            {
                // The core has no motion of its own; it is snapped to the wand's location before
                // its own Update runs below.
                core.MobInfo.Loc = this.MobInfo.Loc;
                
                if (this.CursedGame.DruidPlayer != null)
                    core.Val = this.CursedGame.DruidPlayer.DruidInfo.CurrentMana / this.CursedGame.DruidPlayer.DruidInfo.MaxMana;                
            }

            // Any trail renders attached to the wand are handed the wand's sprite render info each
            // frame.
            foreach (RenderPair pair in renders)
            {
                if (pair.info is TrailRenderInfo)
                {
                    (pair.info as TrailRenderInfo).Update(this.renderInfo as SpriteRenderInfo);
                }
            }

            // The core is updated and drawn through the wand, after the location and Val above are
            // set.
            if (this.core != null)
                this.core.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            if (this.core != null)
                this.core.Draw(gameTime);
        }

        public WandInfo WandInfo
        {
            get
            {
                return this.info as WandInfo;
            }
        }

        public Cursed.input.MouseType MouseType
        {
            get
            {
                return this.mouseType;
            }
            set
            {
                this.mouseType = value;
            }
        }

        public bool Strong
        {
            get
            {
                return this.strong;
            }
            set
            {
                this.strong = value;
            }
        }

        public override void Unload()
        {
            // The core goes out together with the wand.
            this.CursedGame.RemoveGob(this.core);
            base.Unload();
        }
    }

    public class WandCoreInfo : MobInfo
    {
        public WandCoreInfo()
            : base()
        {
        }
    }

    public class WandCore : Mob
    {
        private float val; // * scale to get the scale
        private float baseScale; // scale to give values of the above
        public WandCore(CursedGame game, WandCoreInfo info)
            : base(game, info)
        {
            this.Transient = true;
            this.Transcendent = true;
            // baseScale is captured once from the info at construction, so Update can rescale from
            // it without compounding. Val 1 keeps the initial size.
            this.baseScale = info.Scale;
            this.val = 1;
        }

        public override void Load()
        {
            this.shape = new Circle(Vector2.Zero, 0.3f);
            SpriteRenderInfo info = new SpriteRenderInfo(this.shape.Bounds);
            info.Texture = CursedGame.textureLib.GetTexture("WandCenter");
            info.Mask = new Color(51, 112, 129);
            this.renderInfo = info;
            addRender(CursedGame.getRender(Render.RenderType.SpriteRender), info);
        }

        public override void Update(GameTime gameTime)
        {
            // Scale is recomputed from baseScale every frame; for example, baseScale 0.4 and Val
            // 0.5 give 0.2. A value written through the Scale setter is overwritten on the next
            // Update.
            this.MobInfo.Scale = this.baseScale * this.val;
            
            base.Update(gameTime);
        }

        public float Scale
        {
            get
            {
                return this.MobInfo.Scale;
            }
            set
            {
                this.MobInfo.Scale = value;
            }
        }

        public float Val
        {
            get
            {
                return this.val;
            }
            set
            {
                this.val = value;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }

        public override void Unload()
        {
            base.Unload();
        }
    }
}
