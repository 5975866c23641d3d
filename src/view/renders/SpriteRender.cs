using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Cursed.view.renders
{
    /// <summary>
    /// Draws a SpriteRenderInfo's quad through the shared effect, with its texture, mask and
    /// transform.
    /// </summary>
    public class SpriteRender : Render
    {
        /// <summary>
        /// ShaderIndex of the effect's plain sprite branch. The branches live in
        /// effects/BasicEffect, which is not in the repository; TrailRender uses 3 for trails.
        /// </summary>
        const int SpriteShaderIndex = 0;

        /// <summary>
        /// The texture last set on the effect, so a run of sprites with one texture sets it once.
        /// </summary>
        protected Texture2D lastTexture;
        protected VertexDeclaration vd;

        public SpriteRender(GraphicsDevice gd, Effect effect)
            : base(effect, gd)
        {
            vd = new VertexDeclaration(gd, VertexPositionColorTexture.VertexElements);
        }

        public override void Begin(RenderInfo info)
        {
            // The effect is shared, so other renders may have changed the shader index and the
            // texture since this render last ran.
            effect.Parameters["ShaderIndex"].SetValue(SpriteShaderIndex);
            lastTexture = null;
            effect.Begin();
        }

        public override void End()
        {
            effect.End();
        }

        public override void Draw(GameTime gt, RenderInfo info)
        {
            SpriteRenderInfo sri = (SpriteRenderInfo)info;
            if (lastTexture != info.Texture)
            {
                lastTexture = info.Texture;
                effect.Parameters["BasicTexture"].SetValue(info.Texture);
            }
            effect.Parameters["World"].SetValue(info.Transform);
            // Mobs change Mask without calling SetVertices, so the quad is rebuilt on each draw.
            sri.SetVertices();
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Begin();
                gd.VertexDeclaration = vd;
                gd.DrawUserPrimitives(PrimitiveType.TriangleStrip, sri.Vertices, 0, 2);
                pass.End();
            }
        }
    }
}
