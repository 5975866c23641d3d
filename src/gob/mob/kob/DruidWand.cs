/*
 * Defines a wand mob and its info: the info sets depth -50 and mass 1, and the mob is a small
 * circle of radius 0.05 at the origin, drawn through the sprite render with the circle texture
 * tinted blue, and flagged Transient and Transcendent.
 */
using Cursed.view.renders;
using Microsoft.Xna.Framework.Graphics;
using Cursed.geom;
using Cursed.gob;
using Cursed.view;
using Microsoft.Xna.Framework;
using Cursed.col;
using Cursed.input;

namespace Cursed.gob.mob.kob
{
    public class DruidWandInfo : MobInfo
    {

        public DruidWandInfo()
        {
            Depth = -50f;
            Mass = 1;
        }
    }

    public class DruidWand : Mob
    {

        public DruidWand(CursedGame game, DruidWandInfo info)
            : base(game, info)
        {
            shape = new Circle(Vector2.Zero, 0.05f);
            renderInfo = new SpriteRenderInfo(shape.Bounds);
            renderInfo.Mask = Color.Blue;
            renderInfo.Texture = CursedGame.textureLib.GetTexture("circle");
            addRender(CursedGame.getRender(Render.RenderType.SpriteRender), this.renderInfo);
            Transient = true;
            Transcendent = true;
        }
    }
}
