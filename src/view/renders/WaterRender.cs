/*
 * Renders water sprites with a gentle drift. Each WaterRenderInfo holds its own random
 * frequencies, phases, amplitudes and a clock. Draw advances the clock by real elapsed seconds,
 * offsets the world transform by two sine values from a 100-entry lookup table, and draws the quad
 * as a two-triangle strip in each effect pass.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Cursed.view.renders
{
    public class WaterRender: SpriteRender
    {
        /// <summary>
        /// Number of sine samples across one full period.
        /// </summary>
        const int tableSize = 100;
        private static float[] sinTable = createSinTable();

        private static float[] createSinTable()
        {
            float[] table = new float[tableSize];
            for (int i = 0; i < tableSize; i++)
            {
                float angle = (float)Math.PI * 2 * i / tableSize;
                table[i] = (float)Math.Sin(angle);
            }
            return table;
        }

        static float sin(float t)
        {
            t = t % ((float)Math.PI * 2);
            // Example: t = π/2 gives index 25, where the table holds sin(π/2) = 1. Arguments here
            // stay positive because a, b and w are.
            int index = (int)(tableSize * t / ((float)Math.PI * 2));
            return sinTable[index];
        }

        public WaterRender(GraphicsDevice gd, Effect effect)
            :base(gd, effect)
        {
            
        }

        public override void Draw(GameTime time, RenderInfo info)
        {
            WaterRenderInfo wInfo = (WaterRenderInfo)info;
            wInfo.w += (float)time.ElapsedRealTime.TotalSeconds;
            // lastTexture comes from the base render, so the texture parameter is set only when
            // consecutive draws use different textures.
            if (lastTexture != info.Texture)
            {
                lastTexture = info.Texture;
                this.effect.Parameters["BasicTexture"].SetValue(info.Texture);
                
            }

            // Example: with ax = 0.5 and mx = 0.15, the x offset swings ±0.15 over about 12.6 s.
            float adjustX = sin(wInfo.ax * wInfo.w + wInfo.bx) * wInfo.mx;
            float adjustY = sin(wInfo.ay * wInfo.w + wInfo.by) * wInfo.my;
            effect.Parameters["World"].SetValue(info.Transform * Matrix.CreateTranslation(adjustX, adjustY, 0));
            VertexPositionColorTexture[] vertices = wInfo.Vertices;
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Begin();
                CursedGame.TheGame.GraphicsDevice.VertexDeclaration = vd;
                // A strip of four vertices forms two triangles.
                CursedGame.TheGame.GraphicsDevice.DrawUserPrimitives(Microsoft.Xna.Framework.Graphics.PrimitiveType.TriangleStrip, vertices, 0, 2);
                pass.End();
            }
        }
    }

    public class WaterRenderInfo: SpriteRenderInfo
    {
        public float ax, bx, mx, ay, by, my, w;
        public WaterRenderInfo(geom.Bounds bounds)
            : base(bounds)
        {
            // Frequencies and phases lie in [0.5, 1) and amplitudes in [0.1, 0.2), so each tile
            // drifts differently.
            ax = (float)CursedGame.Random.NextDouble() * 0.5f + 0.5f;
            bx = (float)CursedGame.Random.NextDouble() * 0.5f + 0.5f;
            mx = (float)CursedGame.Random.NextDouble() * 0.1f + 0.1f;
            ay = (float)CursedGame.Random.NextDouble() * 0.5f + 0.5f;
            by = (float)CursedGame.Random.NextDouble() * 0.5f + 0.5f;
            my = (float)CursedGame.Random.NextDouble() * 0.1f + 0.1f;
            w = 0;
        }
    }
}
