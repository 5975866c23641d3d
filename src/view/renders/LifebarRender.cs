using Cursed.geom;
using Microsoft.Xna.Framework.Graphics;

namespace Cursed.view.renders
{
    /// <summary>
    /// Draws a mob's life bar; LifebarRenderInfo shapes the quad.
    /// </summary>
    public class LifebarRender : SpriteRender
    {
        public LifebarRender(GraphicsDevice gd, Effect effect)
            : base(gd, effect)
        {
        }
    }

    /// <summary>
    /// A sprite cut from the left to Percent of its width, texture included, with the mask's
    /// alpha scaled by Visibility.
    /// </summary>
    public class LifebarRenderInfo : SpriteRenderInfo
    {
        private float visibility;
        private float percent = 1;

        public LifebarRenderInfo(Bounds bounds)
            : base(bounds)
        {
        }

        /// <summary>
        /// 1 right after a hit, falling to 0.
        /// </summary>
        public float Visibility
        {
            get
            {
                return this.visibility;
            }
            set
            {
                this.visibility = value;
            }
        }

        /// <summary>
        /// Filled fraction, 0 to 1.
        /// </summary>
        public float Percent
        {
            get
            {
                return this.percent;
            }
            set
            {
                this.percent = value;
            }
        }

        public override void SetVertices()
        {
            base.SetVertices();
            // Vertices 1 and 3 are the right edge; it moves left to Percent of the width.
            for (int i = 1; i < 4; i += 2)
            {
                vertices[i].Position.X = Bounds.MinX + Bounds.Width * percent;
                vertices[i].TextureCoordinate.X = vertices[i - 1].TextureCoordinate.X
                    + (vertices[i].TextureCoordinate.X - vertices[i - 1].TextureCoordinate.X) * percent;
            }
            for (int i = 0; i < 4; i++)
                vertices[i].Color.A = (byte)(Mask.A * visibility);
        }
    }
}
