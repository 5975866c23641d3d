/*
 * A fog patch that shies away from the druid player. Each Update computes a drawing offset
 * pointing from the player to the fog, largest when the player is close. updateRenderTransform
 * adds that offset to the fog's location only when building the render transform, so the fog's
 * stored location never moves.
 */
using System;
using Microsoft.Xna.Framework;
using Cursed.gob.mob;
using Cursed.geom;
using Cursed.view.renders;

namespace Cursed.gob.mob.effects
{
    public class FogInfo : MobInfo
    {
        public FogInfo()
        {
            this.Texture = "fogPatch";
            this.Depth = Const.FogDepth;
        }

        public override Gob Create(CursedGame game)
        {
            return new Fog(game, this);
        }
    }

    public class Fog : Mob
    {
        Vector2 offset;

        public Fog(CursedGame game, FogInfo info)
            : base(game, info)
        {
            this.IsEffect = true;
            this.Transcendent = true;
            this.Transient = true;

            this.offset = Vector2.Zero;
        }

        public override void Load()
        {
            shape = new Rect(Vector2.Zero, 2f, 2f);

            renderInfo = new PatchRenderInfo(this.Shape.Bounds, 2, 2);
            renderInfo.Texture = CursedGame.textureLib.GetTexture(this.GobInfo.Texture);

            addRender(this.CursedGame.getRender(Render.RenderType.SpriteRender), renderInfo);

            base.Load();
        }

        protected override void updateRenderTransform(RenderInfo rInfo)
        {
            // Scale, then rotate, then translate to the offset location; the offset shifts X and Y
            // only.
            rInfo.Transform = Matrix.CreateScale(this.MobInfo.Scale);
            rInfo.Transform *= Matrix.CreateRotationZ(this.MobInfo.Theta);
            Vector3 loc = this.MobInfo.Loc3;
            loc.X += this.offset.X;
            loc.Y += this.offset.Y;
            rInfo.Transform *= Matrix.CreateTranslation(loc);
        }

        public override void Update(GameTime gameTime)
        {
            kob.Druid druid = this.CursedGame.DruidPlayer;
            if (druid != null)
            {            
                this.offset = this.GobInfo.Loc - druid.GobInfo.Loc;
                float len2 = this.offset.LengthSquared();
                // Gaussian falloff: at distance 2, len2 is 4 and magnitude is 8 times e to the
                // -0.5, about 4.85. At distance 0 it peaks at 8.
                float magnitude = 8 * (float)Math.Exp(-len2 / 8.0f);
                // If the player sits exactly on the fog, offset stays zero rather than normalizing
                // to NaN.
                if (this.offset != Vector2.Zero) this.offset.Normalize();
                this.offset *= magnitude;
            }
            else
            {
                // With no player, the fog is drawn at its own location.
                this.offset = Vector2.Zero;
            }

            base.Update(gameTime);
        }
    }
}
