/*
 * Sprite render info fixed to one frame of a w by h sheet, either given directly or picked through
 * CursedGame.Random with w and h as the bounds.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Cursed.geom;

namespace Cursed.view.renders
{
    public class PatchRenderInfo : SpriteRenderInfo
    {
        public PatchRenderInfo(Bounds bounds, int x, int y, int w, int h) : base(bounds)
        {
            SetDrawnFrame(x, y, w, h);
        }

        public PatchRenderInfo(Bounds bounds, int w, int h) : base(bounds)
        {
            SetDrawnFrame(CursedGame.Random.Next(w), CursedGame.Random.Next(h), w, h);
        }
    }
}
